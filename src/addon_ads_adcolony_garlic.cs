/*
 * Keeps one AdColony interstitial preloaded. Init attaches handlers, configures the SDK and makes
 * the first request, and every close or expiry clears the ad and requests again. Show plays the
 * stored ad if it has not expired. Otherwise it clears showing, runs the callback at once when
 * rewardAnyway is set, and requests a new ad. The stored callback runs when a successful reward is
 * granted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdColony;

public class addon_ads_adcolony_garlic {
	// replace this with the ad zone that you setup in your adcolony account
	const string ADCOLONY_ID = "YOUR_ADCOLONY_APP_ID",
				   ADCOLONY_ZONE = "YOUR_ADCOLONY_ZONE_ID";


	public InterstitialAd Ad;
	public bool IsAdInitialized;

	/// <summary>
	/// Guards against overlapping requests: set by RequestAd and cleared by both request-result
	/// handlers.
	/// </summary>
	bool IsAdRequesting;
	bool rewardAnyway;
	Action OnRewarded;

	//	////////////////////////////////////////////////////////////////

	public void Init()
    {
        this.SetCallbacks();
        this.ConfigureAds();
        this.RequestAd();
    }

	////////////////////////////////////////////////////////////////
	// UTILITIES
	////////////////////////////////////////////////////////////////

	private void SetCallbacks() 
	{
		Ads.OnConfigurationCompleted += (List<Zone> zones_) => 
		{
			MyDebug.Log("Ads.OnConfigurationCompleted called");

			// only use interstitial ads for simplicity
			if (zones_ != null && zones_.Count > 0) 
			{
				this.IsAdInitialized = true;
			}
			else
			{
				this.IsAdInitialized = false;
			}
			MyDebug.Log(this.IsAdInitialized);
		};
		Ads.OnRequestInterstitial += (InterstitialAd ad_) => 
		{
			MyDebug.Log("Ads.OnRequestInterstitial called");

			// Clearing the flag lets the next RequestAd go through; the ad waits here until Show.
			this.IsAdRequesting = false;
			this.Ad = ad_;
		};
		Ads.OnRequestInterstitialFailed += () => 
		{
			MyDebug.Log("Ads.OnRequestInterstitialFailed called");
			// A failed request is not retried here; the next close, expiry or unready Show
			// requests again.
			this.IsAdRequesting = false;
		};
		Ads.OnOpened += (InterstitialAd ad_) => 
		{
			MyDebug.Log("Ads.OnOpened called");
		};
		Ads.OnClosed += (InterstitialAd ad_) =>
		{
			MyDebug.Log("Ads.OnClosed called, expired: " + ad_.Expired);
			addon.ins.ads.showing = false;
			this.Ad = null;
			// After a close, the ad is dropped and a fresh one requested, so the next Show usually
			// has one ready.
			this.RequestAd();
		};
		Ads.OnExpiring += (InterstitialAd ad_) => 
		{
			MyDebug.Log("Ads.OnExpiring called");
			this.Ad = null;
			this.RequestAd();
		};
		Ads.OnIAPOpportunity += (InterstitialAd ad_, string iapProductId_, AdsIAPEngagementType engagement_) => 
		{
			MyDebug.Log("Ads.OnIAPOpportunity called");
		};
		Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) => 
		{
			MyDebug.Log(string.Format("Ads.OnRewardGranted called\n\tzoneId: {0}\n\tsuccess: {1}\n\tname: {2}\n\tamount: {3}", zoneId, success, name, amount));
			// An unsuccessful reward runs nothing and shows no alert; showing is cleared either
			// way.
			if (success && this.OnRewarded != null)
			{
				this.OnRewarded();
			}
			addon.ins.ads.showing = false;
			this.OnRewarded = null;
		};
		Ads.OnCustomMessageReceived += (string type, string message) => 
		{
			MyDebug.Log(string.Format("Ads.OnCustomMessageReceived called\n\ttype: {0}\n\tmessage: {1}", type, message));
		};
	}
	
	private void ConfigureAds() 
	{
		MyDebug.Log("**** Configure ADC SDK ****");
        AppOptions appOptions = new AppOptions();
        appOptions.UserId = addon.ins.setting.GUID_ID; // should be unique to the user of your game. used to cap reward amounts to a particular user, and for reporting/parsing reasons.
        appOptions.AdOrientation = AdOrientationType.AdColonyOrientationAll; //set the orientation for full screen ad format. Default is set to all platform-supported orientations.

        string[] zoneIds = { ADCOLONY_ZONE };

		Ads.Configure(ADCOLONY_ID, appOptions, zoneIds);
	}

    private void RequestAd() 
	{
		MyDebug.Log("**** Request Ad ****");
		// A duplicate request is dropped, and the flag stays set until a result handler fires.
		if (this.IsAdRequesting)
		{
			MyDebug.Log("**** Ad is currently requesting... do no more request! ****");
			return;
		}
		this.IsAdRequesting = true;

        var adOptions = new AdOptions();
        adOptions.ShowPrePopup = false;
        adOptions.ShowPostPopup = false;

		Ads.RequestInterstitialAd(ADCOLONY_ZONE, adOptions);
	}
	
	public void Show(Action callback, bool rewardAnyway)
    {
		MyDebug.Log(string.Format("Adcolony Show : hasAds = {0}", !(this.Ad == null)));

        // The callback is stored before the check so that OnRewardGranted can run it after ShowAd.
        this.OnRewarded = callback;
        this.rewardAnyway = rewardAnyway;

        // An expired ad is treated like no ad and goes to the fallback branch.
        if (this.Ad != null && !this.Ad.Expired)
        {
           	Ads.ShowAd(this.Ad);
        }
		else
		{
            MonoBehaviour.print("Ad not ready...rewardAnyway : " + rewardAnyway);

            addon.ins.ads.showing = false;
			// With rewardAnyway, the reward is granted at once without any ad being shown.
			if (rewardAnyway) {
				this.OnRewarded();
			}
			// Requests a replacement ad; if a request is already pending, this one is dropped.
			this.RequestAd();
		}
    }
}
