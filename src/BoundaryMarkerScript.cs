/*
 * Removes its own game object as soon as the scene starts.
 */
using UnityEngine;

public class BoundaryMarkerScript : MonoBehaviour {
	void Start () {
	    Destroy(gameObject);
	}
	
	void Update () {
	
	}
}
