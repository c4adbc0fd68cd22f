using UnityEngine;

public class HeartScript : MonoBehaviour {
	// Plays the heart's sound when a life is won.
	public void Reset() {
		GetComponent<AudioSource>().Play();
	}
}
