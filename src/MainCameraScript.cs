using UnityEngine;


public class MainCameraScript : MonoBehaviour {
	
	GameObject scoreText;
	
	int score = 0;
	// Use this for initialization
	void Start () {
		
		// The trailing spaces set how many character sprites exist; later updates pad to that
		// count, so they must not be longer.
		scoreText = TextHandler.CreateTextSprite("SCORE          ");
		InvokeRepeating("Count", 0.1f, 0.1f);
		TextHandler.UpdateText(scoreText, "SCORE ");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Runs every 0.1 seconds and shows the value before it is incremented.
	/// </summary>
	void Count() {
		TextHandler.UpdateText(scoreText, "SCORE " + score.ToString());
		score++;
	}
}
