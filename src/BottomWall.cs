/*
 * Scrolls a wall sprite left from its start position by an offset that wraps every 0.32 units, and
 * advances only on physics steps where the main camera has moved.
 */
using UnityEngine;

public class BottomWall : MonoBehaviour {
    private float offset = 0;
    private Vector3 startPos;

	private Camera cam;
	private Vector3 lastCamPos;

	void Start () {
	    startPos = transform.localPosition;

		cam = Camera.main;
	    lastCamPos = cam.transform.position;
	}
	
	void FixedUpdate () {
		if (cam.transform.position == lastCamPos) return;
		lastCamPos = cam.transform.position;

        transform.localPosition = startPos + Vector3.left * offset;
        offset += Time.deltaTime * 2f;
        offset = Mathf.Repeat(offset, .32f);
	}
}
