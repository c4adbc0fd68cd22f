// Stand-in for the AdBuddiz plug-in for Unity: AdBuddizBinding and AdBuddizManager's events.
using System;

public static class AdBuddizBinding {
	// Plain state for the host: an ad is ready once cached; each shown ad closes at once.
	public static string publisherKey;
	public static bool adReady;
	public static int adsShown;

	public static void Reset() { publisherKey = null; adReady = false; adsShown = 0; }

	public static void SetAndroidPublisherKey(string key) { publisherKey = key; }
	public static void CacheAds() { adReady = true; }
	public static bool IsReadyToShowAd() { return adReady; }
	public static void ShowAd() {
		if (!adReady) { AdBuddizManager.Raise("NO_MORE_AVAILABLE_ADS"); return; }
		adsShown++;
		AdBuddizManager.Raise(null);
	}
}

public static class AdBuddizManager {
	public static event Action didHideAd;
	public static event Action<string> didFailToShowAd;
	internal static void Raise(string error) {
		if (error == null) { if (didHideAd != null) didHideAd(); }
		else if (didFailToShowAd != null) didFailToShowAd(error);
	}
}
