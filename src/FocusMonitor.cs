/*
 * Remembers whether the application has been paused, so that a later resume can be recognised.
 */
using UnityEngine;

public class FocusMonitor : MonoBehaviour {
    public static bool wasSignedIn = false;
    private bool wasPaused = false;

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            wasPaused = true;

        if (!pauseStatus && wasPaused)
        {
        }
    }
}
