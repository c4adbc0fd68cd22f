using UnityEngine;

public class PersistObjectScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Keeps this object across scene loads; this only takes effect on a root object.
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
