// Stand-in for the Unity Ads plugin and its test script: plays no video, counts the ads shown and answers the caller's reward.
using UnityEngine;

public class UnityAds : MonoBehaviour
{
	public string gameIdForAndroid = "";
	public string gameIdForIOS = "";
}

public class UnityAdsTest : MonoBehaviour
{
	public string adsAndroid = "";
	public string adsIos = "";
	public int AdsShown;

	/// <summary>The ad plays to its end: the caller's VideoAdsCallBack gets the reward zone (this runs as Android).</summary>
	public void ShowAds(GameObject caller)
	{
		AdsShown++;
		caller.SendMessage("VideoAdsCallBack", adsAndroid);
	}
}
