/*
 * Recolours a block prefab and moves its extra children under activator objects. Awake swaps each
 * child sprite named after a purple piece for the TextHandler.chars entry matching blockColour. It
 * then deactivates every child but the first and parents each one under a new
 * objectActivatorPrefab instance. Start applies this level's sky and cloud tints to the shared
 * scene objects.
 */
using UnityEngine;

public class BlockAppearanceScript : MonoBehaviour 
{
	public Transform objectActivatorPrefab;
	
	private Sprite[] sprites;
	public enum BlockColours {Purple, Orange, Blue, Pink, }
	public BlockColours blockColour;
	
	public Color skyTint = Color.white;
	public Color cloudsTint = Color.white;
	
	// Use this for initialization
	void Awake () 
	{	
		foreach(SpriteRenderer spriteRend in transform.GetComponentsInChildren<SpriteRenderer>(true))
		{
			switch(spriteRend.sprite.name.ToLower())
			{
			case "blk_purp_v_64":
				// Vertical pieces take four slots per colour; for example, Blue (2) at size 96
				// gives 26 + 2*4 = 34.
				spriteRend.sprite = TextHandler.chars[25 + (int)blockColour * 4];
				break;
			case "blk_purp_v_96":
				spriteRend.sprite = TextHandler.chars[26 + (int)blockColour * 4];
				break;
			case "blk_purp_v_128":
				spriteRend.sprite = TextHandler.chars[27 + (int)blockColour * 4];
				break;
			case "blk_purp_v_160":
				spriteRend.sprite = TextHandler.chars[28 + (int)blockColour * 4];
				break;
				
			case "blk_purp_h_32":
				// Horizontal pieces take six slots per colour; for example, Orange (1) at size 224
				// gives 46 + 1*6 = 52.
				spriteRend.sprite = TextHandler.chars[41 + (int)blockColour * 6];
				break;
			case "blk_purp_h_64":
				spriteRend.sprite = TextHandler.chars[42 + (int)blockColour * 6];
				break;
			case "blk_purp_h_96":
				spriteRend.sprite = TextHandler.chars[43 + (int)blockColour * 6];
				break;
			case "blk_purp_h_128":
				spriteRend.sprite = TextHandler.chars[44 + (int)blockColour * 6];
				break;
			case "blk_purp_h_160":
				spriteRend.sprite = TextHandler.chars[45 + (int)blockColour * 6];
				break;
			case "blk_purp_h_224":
				spriteRend.sprite = TextHandler.chars[46 + (int)blockColour * 6];
				break;
				
			case "blk_purp_face":
				spriteRend.sprite = TextHandler.chars[172 + (int)blockColour];
				break;				
				
			}
			
			
		}
		
		
		// Counts down to 1, so child 0 stays active and parented here.
		for(int i = transform.childCount-1;i>0;--i)
		{
			Transform child = transform.GetChild(i);
			child.gameObject.SetActive(false);
		}
		
		// Walking from the end keeps the indices valid: reparenting removes a child from this
		// transform, but the lower indices don't shift.
		for(int i = transform.childCount-1;i>0;--i)
		{
			Transform child = transform.GetChild(i);
			if(child)
			{
				Transform objActivator = (Transform) Instantiate(objectActivatorPrefab, child.transform.position, Quaternion.identity);
				child.transform.parent = objActivator;
			}
		}

	}
	
	void Start()
	{
		GameManager.instance.sky.GetComponent<SpriteRenderer>().color = skyTint;
        foreach (Transform cloud in GameManager.instance.globalVars.clouds)
        {
            cloud.GetComponent<SpriteRenderer>().color = cloudsTint;
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

}
