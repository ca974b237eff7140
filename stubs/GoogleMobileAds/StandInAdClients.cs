// Stand-in for the ad service behind the Google Mobile Ads plug-in: no network; each call prints
// one line with the ad unit id. A banner shows once loaded until it is hidden; an interstitial
// counts as loaded after LoadAd, and showing it closes it at once, as a user closing it would.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal class StandInBannerClient : IGoogleMobileAdsBannerClient
	{
		private string adUnitId;

		public void CreateBannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			Console.WriteLine ("Banner " + adUnitId + ": created at the " + position);
		}

		public void LoadAd (AdRequest request)
		{
			Console.WriteLine ("Banner " + adUnitId + ": loaded, shown");
		}

		public void ShowBannerView ()
		{
			Console.WriteLine ("Banner " + adUnitId + ": shown");
		}

		public void HideBannerView ()
		{
			Console.WriteLine ("Banner " + adUnitId + ": hidden");
		}

		public void DestroyBannerView ()
		{
			Console.WriteLine ("Banner " + adUnitId + ": destroyed");
		}
	}

	internal class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		private readonly Action closed;
		private string adUnitId;
		private bool loaded;

		public StandInInterstitialClient (Action closed)
		{
			this.closed = closed;
		}

		public void CreateInterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
			Console.WriteLine ("Interstitial " + adUnitId + ": created");
		}

		public void LoadAd (AdRequest request)
		{
			loaded = true;
			Console.WriteLine ("Interstitial " + adUnitId + ": loaded");
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void ShowInterstitial ()
		{
			Console.WriteLine ("Interstitial " + adUnitId + ": shown");
			closed ();
		}

		public void DestroyInterstitial ()
		{
			Console.WriteLine ("Interstitial " + adUnitId + ": destroyed");
		}
	}
}
