using UnityEngine;

public class AdManagerSceneScript : MonoBehaviour {
	void Awake()
	{
		// Ads are set up in Awake so they exist before Start leaves this scene.
		AdMobAndroid.init ("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner ("YOUR_ADMOB_BANNER_UNIT_ID", AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
		AdBuddizBinding.SetAndroidPublisherKey ("YOUR_ADBUDDIZ_PUBLISHER_KEY");
		AdBuddizBinding.CacheAds ();
		// Fills TextHandler.chars before any text sprite is made.
		ScriptableObject.CreateInstance<TextHandler>();

	}
	// Use this for initialization
	void Start () {
		// Loads the next scene in build order.
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
