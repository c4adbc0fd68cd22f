using UnityEngine;

public class AutoDeactivateScript : MonoBehaviour {
	// Turns the pooled item off after the given seconds, freeing it for reuse; a new call restarts the wait.
	public void Deactivate(float seconds) {
		CancelInvoke("DoDeactivate");
		Invoke("DoDeactivate", seconds);
	}
	
	void DoDeactivate() {
		gameObject.SetActive(false);
	}
}
