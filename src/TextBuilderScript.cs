using UnityEngine;

public class TextBuilderScript : MonoBehaviour {
	
	public string text = string.Empty;
	public Vector3 scale = new Vector3(1f, 1f, 1f);
	public float zValue = 10;
	public TextAlignment aligment;
	public Transform parent;
	public Color textColour = Color.white;
	
	// Use this for initialization
	void Start () {
		// The colour is static, so it also applies to all text created later until something sets
		// it again.
		TextHandler.textColour = textColour;
		TextHandler.CreateTextSprite(text, new Vector3(0, 0, zValue), scale, parent, aligment);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
