// Stand-in for the prime31 AdMob plug-in for Android: AdMobAndroid, AdMobAndroidManager, AdMobAndroidAd, AdMobAdPlacement.
using System;

public enum AdMobAndroidAd { phone320x50, tablet300x250, tablet468x60, tablet728x90, smartBanner }
public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public static class AdMobAndroid {
	// Plain state for the host.
	public static string publisherId, bannerUnitId, interstitialUnitId;
	public static bool bannerCreated, bannerHidden, interstitialReady;
	public static AdMobAndroidAd bannerType;
	public static AdMobAdPlacement bannerPlacement;
	public static int refreshes, interstitialsShown;

	public static void Reset() {
		publisherId = bannerUnitId = interstitialUnitId = null; bannerCreated = bannerHidden = interstitialReady = false;
		bannerType = AdMobAndroidAd.phone320x50; bannerPlacement = AdMobAdPlacement.TopLeft; refreshes = interstitialsShown = 0;
	}

	public static void init(string publisherId) { AdMobAndroid.publisherId = publisherId; }
	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) {
		bannerUnitId = adUnitId; bannerType = type; bannerPlacement = placement; bannerCreated = true; bannerHidden = false;
	}
	public static void destroyBanner() { bannerCreated = false; bannerHidden = false; }
	public static void hideBanner(bool shouldHide) { bannerHidden = shouldHide; }
	public static void refreshAd() { if (bannerCreated) refreshes++; }

	/// <summary>
	/// Here the received event fires inside this call, and displayInterstital raises dismissing at
	/// once; the plug-in instead fetches the ad over the network and reports each event later,
	/// dismissing only after the user closes the ad.
	/// </summary>
	public static void requestInterstital(string adUnitId) {
		interstitialUnitId = adUnitId;
		interstitialReady = true;
		AdMobAndroidManager.Received();
	}
	public static void displayInterstital() {
		if (!interstitialReady) return;
		interstitialReady = false; interstitialsShown++;
		AdMobAndroidManager.Dismissing();
	}
}

public static class AdMobAndroidManager {
	public static event Action interstitialReceivedAdEvent, interstitialDismissingScreenEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;
	internal static void Received() { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
	internal static void Dismissing() { if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent(); }
}
