/*
 * Example ad component: it re-initializes the shared ad manager on each level load, reuses a
 * single banner id, and starts interstitials on request.
 */
using UnityEngine;

public class UM_AdExample : MonoBehaviour {

	GUIStyle style;
	GUIStyle style2;


	private int bannerId1 = 0;
	private int bannerId2 = 0;



	void OnLevelWasLoaded() {
		UM_AdManager.instance.Init ();
	}


	public  void ShowBanner(TextAnchor position, GADBannerSize bannerSize = GADBannerSize.BANNER) {
		// Zero means no banner exists yet, so the first call creates one and later calls only show
		// it again.
		if(bannerId1 == 0) {
			bannerId1 =  UM_AdManager.instance.CreateAdBanner(position, bannerSize);
		} else {
			UM_AdManager.instance.ShowBanner(bannerId1);
		}
	}

	public  void HideBanner() {
		if(bannerId1 != 0) {
			UM_AdManager.instance.HideBanner(bannerId1);
		}
	}



	public  void ShowInterstitial() {
		UM_AdManager.instance.StartInterstitialAd();
	}

}
