/// <summary>
/// Thin wrappers that pass banner hiding and refreshing straight to AdMobAndroid.
/// </summary>
public static class AdMobHandler {
	public static void HideBanner(bool hide) {
		AdMobAndroid.hideBanner(hide);
	}
	
	public static void RefreshAd() {
		AdMobAndroid.refreshAd();
	}
}
