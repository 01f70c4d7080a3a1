// Plain stand-in for the AdMob plug-in: no ads are served here, so no banner is ever loaded with an ad;
// a refresh is recorded and printed.
using System.Collections.Generic;
using UnityEngine;

public class AdmobAgent
{
	static AdmobAgent _instance = new AdmobAgent();
	public static AdmobAgent instance { get { return _instance; } }

	public List<int> RefreshedBanners = new List<int>();

	public bool isBannerLoadedWithAd(int bannerID)
	{
		return false;
	}

	public void RefreshBanner(int bannerID)
	{
		RefreshedBanners.Add(bannerID);
		Debug.Log("Admob: refresh banner " + bannerID);
	}
}
