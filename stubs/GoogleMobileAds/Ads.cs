// Stand-in for the Google Mobile Ads SDK. There is no ad network here: a banner load answers
// AdFailedToLoad and an interstitial never loads, unless a test sets AdRequest.fill.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		/// <summary>Whether requests get an ad; only a test sets it.</summary>
		public static bool fill;
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
#pragma warning disable 67 // raised only by a user's tap on a real ad
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
#pragma warning restore 67
		public bool shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			if (AdRequest.fill)
			{
				if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
			}
			else if (AdFailedToLoad != null)
			{
				AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs();
				args.Message = "No fill";
				AdFailedToLoad(this, args);
			}
		}

		public void Show()
		{
			shown = true;
		}
	}

	public class InterstitialAd
	{
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			loaded = AdRequest.fill;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (loaded)
			{
				loaded = false;
				Console.WriteLine("[interstitial ad]");
			}
		}
	}
}
