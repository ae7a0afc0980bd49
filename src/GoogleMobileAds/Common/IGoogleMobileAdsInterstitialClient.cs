/*
 * Interstitial client: create one by unit id, load a request, query IsLoaded, show and destroy it;
 * GetInterstitial returns the ad untyped.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal interface IGoogleMobileAdsInterstitialClient
	{
		object GetInterstitial();
		void CreateInterstitialAd(string adUnitId);
		void LoadAd(AdRequest request);
		bool IsLoaded();
		void ShowInterstitial();
		void DestroyInterstitial();
	}
}
