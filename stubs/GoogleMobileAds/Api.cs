// Stand-in for the Google Mobile Ads plug-in's API: banner and interstitial ads that hand each
// call to an ad client, as the plug-in does on a phone. Here the client is StandInAdClients.cs.
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		/// <summary>
		/// This stub's AdSize holds no width, height or smart-banner flag, unlike the plug-in's,
		/// which carries its width and height and marks SmartBanner as smart.
		/// </summary>
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest
	{
		public readonly List<string> testDevices;

		private AdRequest (List<string> testDevices)
		{
			this.testDevices = testDevices;
		}

		public class Builder
		{
			private readonly List<string> testDevices = new List<string> ();

			public Builder AddTestDevice (string deviceId)
			{
				testDevices.Add (deviceId);
				return this;
			}

			public AdRequest Build ()
			{
				return new AdRequest (new List<string> (testDevices));
			}
		}
	}

	public class BannerView
	{
		private readonly IGoogleMobileAdsBannerClient client = new StandInBannerClient ();

		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			client.CreateBannerView (adUnitId, adSize, position);
		}

		public void LoadAd (AdRequest request)
		{
			client.LoadAd (request);
		}

		public void Show ()
		{
			client.ShowBannerView ();
		}

		public void Hide ()
		{
			client.HideBannerView ();
		}

		public void Destroy ()
		{
			client.DestroyBannerView ();
		}
	}

	public class InterstitialAd
	{
		private readonly IGoogleMobileAdsInterstitialClient client;

		public event EventHandler<EventArgs> AdClosed;

		public InterstitialAd (string adUnitId)
		{
			client = new StandInInterstitialClient (() => {
				if (AdClosed != null) {
					AdClosed (this, EventArgs.Empty);
				}
			});
			client.CreateInterstitialAd (adUnitId);
		}

		public void LoadAd (AdRequest request)
		{
			client.LoadAd (request);
		}

		public bool IsLoaded ()
		{
			return client.IsLoaded ();
		}

		public void Show ()
		{
			client.ShowInterstitial ();
		}

		public void Destroy ()
		{
			client.DestroyInterstitial ();
		}
	}
}
