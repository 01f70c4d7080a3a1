/*
 * Static relay for banner events: OnAdvertiseEvent casts the incoming number to
 * AdvertiseBannerEvent and raises OnAdvertiseEventRecieved when a handler is subscribed. The
 * request, visibility, orientation and destroy methods have empty bodies, and isBannerVisible
 * returns false.
 */
using UnityEngine;

public class iAdManager  {

  public	delegate void HandleAdvertiseEvent (AdvertiseBannerEvent e);
  
  public static event HandleAdvertiseEvent OnAdvertiseEventRecieved;
  
  public static void RequestAdvertise(BannerOrientation o,
                                       BannerSuppoertedOrientation s)
  {}
  
  public static void SetVisible (bool v)
  {}
  

  public static void OnAdvertiseEvent (int event_id)
  {
    if(OnAdvertiseEventRecieved != null)
      OnAdvertiseEventRecieved((AdvertiseBannerEvent)event_id);
  }
  
  public static void	SetBannerOrientation (BannerOrientation or)
  {}
  
  
  public static void DestroyBanner ()
  {}
	
  
  
  public static bool isBannerVisible()
  {
    return false;
  }
  
}
