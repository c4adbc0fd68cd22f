using UnityEngine;

/// <summary>
/// Base for touchable text: a press on a collider scales it up and tints its child sprites, and
/// releasing restores them and calls OnButtonUp. Every child of a hit collider needs a
/// SpriteRenderer.
/// </summary>
public class TouchTextScript : MonoBehaviour
{
	public Camera	textCam;
	public Color	selectColour = Color.gray;
	public float	selectScale = 1.1f;
	
	private Color	cachedColour;
	private bool	touchDown;
	private Collider	collidedText;
	
	// Update is called once per frame
	void Update ()
	{
		// With the camera disabled no press or release is handled, so a press held while it is
		// disabled never gets its OnButtonUp.
		if( !textCam.enabled )
			return;

		if( Application.platform == RuntimePlatform.Android )
		{
			GetTouchInput();
		}
		else
		{
			GetMouseInput();
		}
	}
	
	void GetMouseInput()
	{
		if( Input.GetMouseButton( 0 ) )
		{
			CastRay( Input.mousePosition );
		}
		else if( touchDown )
		{
			touchDown = false;
			// Fires on release wherever the pointer is, so releasing outside the text still counts
			// as a press.
			OnButtonUp( collidedText );
		}
	}
	
	void GetTouchInput()
	{
		if( Input.touchCount > 0 )
		{
			CastRay( Input.GetTouch( 0 ).position );
		}
		else if( touchDown )
		{
			touchDown = false;
			OnButtonUp( collidedText );
		}
	}
	
	void CastRay( Vector2 pos )
	{
		// Only the first hit of a press is taken; dragging onto other text does nothing until
		// release.
		if( touchDown )
			return;

		Ray ray = textCam.ScreenPointToRay( pos );
		RaycastHit hitInfo;
		if( Physics.Raycast( ray, out hitInfo ) && !touchDown )
		{
			collidedText = hitInfo.collider;
			touchDown = true;
			DoButtonDown( collidedText );
		}
	}
	
	void DoButtonDown( Collider collider )
	{
		// Only the first child's colour is kept, so all children get that colour back on release.
		cachedColour = collider.transform.GetChild( 0 ).GetComponent<SpriteRenderer>().color;
		
		foreach( Transform child in collider.transform )
		{
			child.GetComponent<SpriteRenderer>().color = selectColour;
		}
	
		// scale child objects scripted rather than via animation just because it makes it easy to scale all the children at the same time
		// just set up the initial scales of the letters etc in the editor, this will then scale them relatively
		collider.transform.localScale *= selectScale;
	}
	
	public virtual void OnButtonUp( Collider collider )
	{
		// Dividing by the same selectScale undoes the press, e.g. 1 * 1.1 / 1.1 = 1; changing
		// selectScale during a press leaves a drift.
		collider.transform.localScale /= selectScale;
		foreach( Transform child in collider.transform )
		{
			child.GetComponent<SpriteRenderer>().color = cachedColour;
		}
	}
}
