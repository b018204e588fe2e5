// Stand-in for the ad services (interstitials, banner, more apps, rate us, privacy policy and the
// cross-promotion icon): each call logs what the service would show and keeps it in
// AdsInappManager.shown, where a test can read it.
using System.Collections.Generic;
using UnityEngine;

public class AdsInappManager : MonoBehaviour {
	public static List<string> shown = new List<string> ();

	public static void Show (string what) {
		Debug.Log ("Ads: " + what);
		shown.Add (what);
	}
	// None once ads are removed.
	public void showInterstitialAd () {
		if (PlayerPrefs.GetInt ("inAppPurchased") != 1)
			Show ("interstitial ad");
	}
	public void showMoreApps () { Show ("more apps"); }
	public void showRateUs () { Show ("rate us"); }
	public void ShowPrivacyPolicy () { Show ("privacy policy"); }
	public void hideBannerAd () { Show ("banner ad hidden"); }
}

public class CrossPromotion : MonoBehaviour {
	public void showCPIcon () { AdsInappManager.Show ("cross-promotion icon"); }
	public void hideCPIcon () { AdsInappManager.Show ("cross-promotion icon hidden"); }
}
