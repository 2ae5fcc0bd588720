/*
 * Wraps the AdColony SDK for one interstitial zone on demand. RequestAd stores the callback in
 * OnRequested and requests an ad. The load handler keeps the ad and shows it at once, which moves
 * the callback into OnRewarded, and OnRewardGranted runs it on success. Handlers also clear
 * addon.ins.ads.showing when an ad fails, closes or pays out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdColony;

public class addon_ads_adcolony {
	// replace this with the ad zone that you setup in your adcolony account
	const string ADCOLONY_ID = "YOUR_ADCOLONY_APP_ID",
				   ADCOLONY_ZONE = "YOUR_ADCOLONY_ZONE_ID";

	/// <summary>
	/// The current ad; it becomes null on expiry, after a reward, or when a new request cancels it.
	/// </summary>
	public InterstitialAd Ad;
	public bool IsAdInitialized;
	/// <summary>
	/// Set when a request returns. Cleared on failure, open, close, expiry, reward, and when Show
	/// starts playing.
	/// </summary>
	public bool isReady;

	/// <summary>
	/// Set by RequestAd and read only by the request-failure handler.
	/// </summary>
	bool rewardAnyway;
	/// <summary>
	/// OnRequested holds the callback from RequestAd until the ad loads; OnRewarded holds it from
	/// ShowAd until the reward arrives.
	/// </summary>
	Action OnRequested, OnRewarded;

	//	////////////////////////////////////////////////////////////////

	public void Init()
    {
        // Handlers are attached before Configure so that events raised by configuration reach
        // them.
        this.SetCallbacks();
        this.ConfigureAds();
    }

	////////////////////////////////////////////////////////////////
	// UTILITIES
	////////////////////////////////////////////////////////////////

	private void SetCallbacks() 
	{		
		// These lambdas subscribe to static Ads events, so each Init adds another set. If both
		// AdColony classes run Init, both sets of handlers receive every event.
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

			this.Ad = ad_;
			this.isReady = true;

			// The loaded ad is shown at once with the pending callback. OnRequested is cleared
			// afterwards, because Show has already moved the callback into OnRewarded.
			this.Show(this.OnRequested);
			this.OnRequested = null;
		};
		Ads.OnRequestInterstitialFailed += () => 
		{
			MyDebug.Log("Ads.OnRequestInterstitialFailed called");
			this.isReady = false;
			// On failure, the callback runs only if rewardAnyway was passed to RequestAd. The
			// alert and the clearing of showing happen either way.
			if (this.rewardAnyway && this.OnRequested != null)
			{
				this.OnRequested();
			}

			ui.ins.alert.alert("alert_ad_fail", true);
			addon.ins.ads.showing = false;
			this.OnRequested = null;
		};
		Ads.OnOpened += (InterstitialAd ad_) => 
		{
			MyDebug.Log("Ads.OnOpened called");
			this.isReady = false;
		};
		Ads.OnClosed += (InterstitialAd ad_) =>
		{
			MyDebug.Log("Ads.OnClosed called, expired: " + ad_.Expired);
			addon.ins.ads.showing = false;
			this.isReady = false;
		};
		Ads.OnExpiring += (InterstitialAd ad_) => 
		{
			MyDebug.Log("Ads.OnExpiring called");
			this.Ad = null;
			this.isReady = false;
		};
		Ads.OnIAPOpportunity += (InterstitialAd ad_, string iapProductId_, AdsIAPEngagementType engagement_) => 
		{
			MyDebug.Log("Ads.OnIAPOpportunity called");
		};
		Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) => 
		{
			MyDebug.Log(string.Format("Ads.OnRewardGranted called\n\tzoneId: {0}\n\tsuccess: {1}\n\tname: {2}\n\tamount: {3}", zoneId, success, name, amount));
			// The callback runs only when the SDK reports success and a callback is stored;
			// otherwise a failure alert is shown. All ad state is reset afterwards.
			if (success && this.OnRewarded != null)
			{
				this.OnRewarded();
			}
			else {
				ui.ins.alert.alert("alert_ad_fail", true);
			}
			addon.ins.ads.showing = false;
			this.OnRewarded = null;
            this.Ad = null;
            this.isReady = false;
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

	public void RequestAd(Action callback, bool rewardAnyway)
    {
		MyDebug.Log("**** Request Ad ****");
		this.rewardAnyway = rewardAnyway;
		this.OnRequested = callback;
        // Any ad still held is cancelled before the new request, so only one ad is ever kept.
        if (this.Ad != null)
        {
			Ads.CancelAd(this.Ad);
            this.Ad = null;
        }

        var adOptions = new AdOptions();
        adOptions.ShowPrePopup = false;
        adOptions.ShowPostPopup = false;

		Ads.RequestInterstitialAd(ADCOLONY_ZONE, adOptions);
	}
	
	public void Show(Action callback)
	{
		MyDebug.Log(string.Format("Adcolony Show : IsReady = {0} hasAds = {1}", this.isReady, !(this.Ad == null)));
		
        // If no ad has loaded, Show does nothing and the callback is not stored.
        if (isReady && this.Ad != null)
        {
            this.isReady = false;
            this.OnRewarded = callback;
            Ads.ShowAd(this.Ad);
        }
	}
}
