/*
 * Declares banner orientations, supported orientation sets, anchor points and banner events. Every
 * member has an explicit nonzero value, so a default zero matches no member.
 */
using UnityEngine;

public enum BannerOrientation{
	
	LandscapeRight = 1,
	LandscapeLeft = 2,
	Portrait = 3,
	PortraitUpsideDown = 4
	
}

public enum BannerSuppoertedOrientation{
	
	Landscape = 1,
	Portrait = 2,
	/// <summary>
	/// Equals Landscape | Portrait, since 1 | 2 = 3.
	/// </summary>
	Both = 3
	
}

public enum AnchorPoint{
	
	TopLeft = 12,
	TopCenter = 13,
	TopRight = 14,
	
	MiddleLeft = 21,
	MiddleCenter = 22,
	ModdleRight = 23,
	
	BottomLeft = 33,
	BottomCenter = 34,
	BottomRight = 35
	
}

public enum AdvertiseBannerEvent{
	BannerClicked = 1,
	BannerLoaded = 2,
	BannerFailed = 3,
	BannerAdChanged = 4,
	BannerActionFinished = 5
}
