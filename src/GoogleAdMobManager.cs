/*
 * Creates and controls the app's Google Mobile Ads: two bottom smart banners and one interstitial,
 * all requested in Start with the same test devices. The score board banner is hidden as soon as
 * it is created, while the main menu banner is left as loaded. showGameOverInterstitial counts
 * finished games in the preferences and shows the interstitial every fifth call; after the ad is
 * closed it is destroyed and a new one is loaded. tidyUp destroys all three ads before the app
 * quits.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class GoogleAdMobManager : MonoBehaviour {

    private const string MAIN_MENU_BANNER = "YOUR_MAIN_MENU_BANNER_AD_UNIT_ID";
    private const string SCORE_BOARD_BANNER = "YOUR_SCORE_BOARD_BANNER_AD_UNIT_ID";
    private const string GAME_OVER_INTERSTITIAL = "YOUR_GAME_OVER_INTERSTITIAL_AD_UNIT_ID";
    private const string TEST_DEVICE_1_ID = "YOUR_TEST_DEVICE_ID_1";
    private const string TEST_DEVICE_2_ID = "YOUR_TEST_DEVICE_ID_2";
    private const string TEST_DEVICE_3_ID = "YOUR_TEST_DEVICE_ID_3";
    private const string TEST_DEVICE_4_ID = "YOUR_TEST_DEVICE_ID_4";

    private BannerView mainMenuBanner;
    private BannerView scoreBoardBanner;
    private InterstitialAd gameOverInterstitial;
    private PreferencesManager preferencesManager;

    /// <summary>
    /// Number of showGameOverInterstitial calls for each interstitial shown.
    /// </summary>
    private int interstitialFrequency = 5;

	private void Start () {
        preferencesManager = GameObject.Find("Persistent Services").GetComponent<PreferencesManager>();

        mainMenuBanner = createBannerAd(MAIN_MENU_BANNER);
        scoreBoardBanner = createBannerAd(SCORE_BOARD_BANNER);
        gameOverInterstitial = createInterstitialAd();

        hideScoreBoardBanner();
	}
	
	private void Update ()
    {
	}

    private BannerView createBannerAd(string key)
    {
        Debug.Log("creating Ad ID: " + key);

        BannerView bannerView =
            new BannerView(key, AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = createAdRequest();
        bannerView.LoadAd(request);

        return bannerView;
    }

    private InterstitialAd createInterstitialAd()
    {
        InterstitialAd interstitial =
            new InterstitialAd(GAME_OVER_INTERSTITIAL);
        AdRequest request = createAdRequest();

        interstitial.LoadAd(request);

        // Add Event Handlers
        interstitial.AdClosed += handleInterstitialDestroy;   

        return interstitial;   
    }

    private AdRequest createAdRequest()
    {
        // Each request registers the same four test devices, so those devices receive test ads.
        AdRequest.Builder builder = new AdRequest.Builder();
        builder.AddTestDevice(TEST_DEVICE_1_ID);
        builder.AddTestDevice(TEST_DEVICE_2_ID);
        builder.AddTestDevice(TEST_DEVICE_3_ID);
        builder.AddTestDevice(TEST_DEVICE_4_ID);

        return builder.Build();
    }

    private void handleInterstitialDestroy(object sender, EventArgs args)
    {
        // Replaces the closed ad with a newly loaded one, so an ad can be ready by the next fifth
        // game.
        this.gameOverInterstitial.Destroy();
        this.gameOverInterstitial = createInterstitialAd();
    }

    public void showGameOverInterstitial()
    {
        // With frequency 5, the stored counter goes 1, 2, 3, 4 over four games, and the fifth call
        // shows the ad and stores 0.
        int currentPlaysSinceLastInterstitial = preferencesManager.getPlaysSinceLastInterstitial() + 1;

        if (currentPlaysSinceLastInterstitial == this.interstitialFrequency)
        {
            Debug.Log("Showing Game Over Interstitial");

            // If the ad has not finished loading, nothing is shown but the counter still resets,
            // so the next try comes five games later.
            if (this.gameOverInterstitial.IsLoaded())
            {
                this.gameOverInterstitial.Show();
            }

            preferencesManager.setPlaysSinceLastInterstitial(0);
        }
        else
        {
            Debug.Log("Not Showing Game Over Interstitial");
            preferencesManager.setPlaysSinceLastInterstitial(currentPlaysSinceLastInterstitial);
        }
    }

    public void hideMainMenuBanner()
    {
        Debug.Log("Hide Main Menu Banner");
        this.mainMenuBanner.Hide();
    }

    public void showMainMenuBanner()
    {
        Debug.Log("Show Main Menu Banner");
        if (this.mainMenuBanner != null)
        {
            this.mainMenuBanner.Show();
        }
    }

    public void hideScoreBoardBanner()
    {
        Debug.Log("Hide Score Board Banner");
        this.scoreBoardBanner.Hide();
    }

    public void showScoreBoardBanner()
    {
        Debug.Log("Show Score Board Banner");
        this.scoreBoardBanner.Show();
    }

    public void tidyUp()
    {
        this.mainMenuBanner.Destroy();
        this.scoreBoardBanner.Destroy();
        this.gameOverInterstitial.Destroy();
    }
}
