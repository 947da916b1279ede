// Stand-in for the ad plug-in: no network and no real ads. Each call is logged ("ads: ShowBanner") and the
// shared instance keeps whether a banner shows.
using UnityEngine;

public class AdsManager {
	static AdsManager shared;
	public bool bannerShown;

	public static AdsManager SharedObject() {
		if (shared == null) shared = new AdsManager();
		return shared;
	}

	public void ShowBanner() { bannerShown = true; Debug.Log("ads: ShowBanner"); }
	public void HideBanner() { bannerShown = false; Debug.Log("ads: HideBanner"); }
	public void HideAdmobInterstitial() { Debug.Log("ads: HideAdmobInterstitial"); }
}
