using UnityEngine;

public class TextSpriteData : MonoBehaviour {
	
	/// <summary>
	/// CreateTextSprite sets width to the pixel width times x scale; height is left at zero.
	/// </summary>
	public float width = 0;
	public float height  = 0;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
