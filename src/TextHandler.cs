/*
 * Builds text as a parent GameObject with one SpriteRenderer child per character, choosing each
 * sprite from the static chars array by character code. CreateTextSprite lays characters out left
 * to right by sprite pixel width divided by 100, records the scaled width in TextSpriteData and
 * shifts the children for right or centre alignment. UpdateText later swaps sprites in place and
 * re-flows the spacing, using the parent's name as the record of the current text, so the
 * character count fixed at creation never changes.
 */
using UnityEngine;
using System;

public class TextHandler : ScriptableObject {
	
	public static Color textColour = Color.white;
	public static Sprite[] chars;
	public TextHandler () {}

	void Awake() {
		chars = Resources.LoadAll<Sprite>("Sprites");
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public static GameObject CreateTextSprite(string text, Transform parent = null, TextAlignment alignment = TextAlignment.Left)  {
		return CreateTextSprite(text, Vector3.zero, parent, alignment);		
	}
	
	public static GameObject CreateTextSprite(string text, Vector3 position, Transform parent = null, TextAlignment alignment = TextAlignment.Left) { 
		return CreateTextSprite(text, position, new Vector3(1,1,1), parent, alignment);				
	}

	/// <summary>
	/// Example: two 20-pixel characters go to 0 and 0.2 units, the width is 40 at scale 1, and
	/// centring moves both left by 0.2.
	/// </summary>
	public static GameObject CreateTextSprite(string text, Vector3 position, Vector3 scale, Transform parent = null, TextAlignment alignment = TextAlignment.Left) {
		GameObject parentSprite = new GameObject();
		parentSprite.name = text;
		
		TextSpriteData textSpriteData = parentSprite.AddComponent<TextSpriteData>();
		
		float width = 0;
		int count = 0;
		float pos = 0;
		foreach(char chr in text) {
			GameObject sprite = CreateCharSprite(chr, pos, ref count);
			sprite.transform.parent = parentSprite.transform;
			sprite.transform.Translate( Vector2.right * (pos / 100.0f) );

			
			pos = pos + sprite.GetComponent<SpriteRenderer>().sprite.rect.width;
			width = width + sprite.GetComponent<SpriteRenderer>().sprite.rect.width;
		}
		
		parentSprite.transform.parent      = parent;
		parentSprite.transform.localPosition     = position;
		parentSprite.transform.localScale = scale;
				
		textSpriteData.width = width * scale.x;
	
		switch(alignment) {
		case TextAlignment.Right:
			foreach( Transform child in parentSprite.transform) 
				child.Translate( Vector2.right * (-textSpriteData.width / 100.0f) );
			break;
		case TextAlignment.Center:
			foreach( Transform child in parentSprite.transform) 
				child.Translate( Vector2.right * (-textSpriteData.width / 200.0f) );
			break;
		}
		return parentSprite;
	}
	
	static GameObject CreateCharSprite(char chr, float pos, ref int count) {					
		Sprite s = getSprite(chr);		
		
		GameObject newObject = new GameObject();
		// count gives each child a distinct name prefix in creation order.
		newObject.name = ((char)count++).ToString() + chr.ToString();
		newObject.AddComponent<SpriteRenderer>().sprite = s;
		newObject.GetComponent<SpriteRenderer>().color = TextHandler.textColour;
		
		return newObject;
	}
	
	static Sprite getSprite(char chr) {
		int newChar = chr;
		// The index is the character code plus 73, so 'A' (65) selects chars[138]; a code outside
		// the array throws.
		newChar+=73;				
		Sprite s = chars[newChar];
		return s;
	}
	
	public static void UpdateText(GameObject textSprite, string newText) {
		UpdateText(textSprite, newText, ' ', true, TextAlignment.Left);
	}

	public static void UpdateText(GameObject textSprite, string newText, char padChar, bool autoPad = true, TextAlignment align = TextAlignment.Left) {

		if(autoPad) {
			switch(align) {
			case TextAlignment.Center:
				throw new System.ArgumentException("UpdateText: Centre Alignment not implemented");
			case TextAlignment.Left:
                newText = newText.PadRight(textSprite.transform.childCount, padChar);
				break;
			case TextAlignment.Right:
				newText = newText.PadLeft(textSprite.transform.childCount, padChar);
				break;
			}
		}

		// The parent's name holds the current text, so an unchanged string skips all work.
		if (textSprite.name == newText) return;

		if(textSprite.transform.childCount != newText.Length) {
			if(textSprite.transform.childCount < newText.Length) 
				Debug.LogWarning("UpdateText: old text cannot be shorter then new text");
			else
				Debug.LogWarning("UpdateText: old text cannot be longer then new text");
		}
		
		int i = 0;
		char[] chars = newText.ToCharArray();
		foreach(Transform child in textSprite.transform) {
			// After padding, newText needs at least as many characters as there are children, or
			// Substring throws; extra characters beyond the child count are ignored.
			if(textSprite.name.Substring(i, 1) != newText.Substring(i, 1))
				child.GetComponent<SpriteRenderer>().sprite = getSprite(chars[i]);
			i++;
		}
		textSprite.name = newText;
		
		// Each character is placed after the previous one by that sprite's width times the
		// parent's x scale, starting from the first child's current position so any alignment
		// offset is kept.
		for(int n = 1; n < textSprite.transform.childCount; n++) {
			
			Transform prev = textSprite.transform.GetChild(n-1);
			Transform charSprite = textSprite.transform.GetChild(n);
			
			charSprite.position = prev.position;
			charSprite.Translate ( new Vector3( prev.GetComponent<SpriteRenderer>().sprite.rect.width / 100.0f * textSprite.transform.localScale.x, 0, 0) );
		}
	}

	public static void SetColour(GameObject textSprite, Color colour) {
		foreach(SpriteRenderer sprite in textSprite.GetComponentsInChildren<SpriteRenderer>())
			sprite.color = colour;
	}
}
