using UnityEngine;

/// <summary>
/// Holds hidden blocks of a group and shows them once the main camera's right edge reaches it.
/// </summary>
public class ObjectActivatorScript : MonoBehaviour {
	void Update() {
		if(!Camera.main || Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x < transform.position.x)
			return;
		foreach(Transform child in transform)
			child.gameObject.SetActive(true);
		// Only this component goes; the GameObject holds the blocks.
		Destroy(this);
	}
}
