/*
 * Places this object at Start, once, at the viewport point given by position on menuCam; z is the
 * distance from the camera.
 */
using UnityEngine;

public class TextColumnPosition : MonoBehaviour
{
	public Camera menuCam;
	public Vector3 position;

	// Use this for initialization
	void Start ()
	{
		transform.position = menuCam.ViewportToWorldPoint( position );
	}
}
