/*
 * Plays a Unity Ads rewarded placement. IsReady checks both SDK initialization and placement
 * readiness. Show stores the callback, and OnShown runs it only when the ad finished. A skip shows
 * an alert and a failure is logged.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class addon_ads_unity {
	const string UNITYADS_ID = "YOUR_UNITY_ADS_GAME_ID";
	const string UNITYADS_ZONE = "rewardedshow";

	Action callback;

	public void Init () {
		Advertisement.Initialize(UNITYADS_ID);
	}

	public bool IsReady
	{
		get
		{
			return Advertisement.isInitialized && Advertisement.IsReady(UNITYADS_ZONE);
		}
	}

	public void Show (Action callback) {
		this.callback = callback;

		ShowOptions options = new ShowOptions();
		options.resultCallback = OnShown;

		Advertisement.Show(UNITYADS_ZONE, options);
	}

	private void OnShown(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				MyDebug.Log("The ad was successfully shown.");
				this.callback();
				break;
			case ShowResult.Skipped:
				MyDebug.Log("The ad was skipped before reaching the end.");
				ui.ins.alert.alert("alert_ad_fail", true);
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
		// Cleared for every result, so addon_ads accepts the next request even after a skip or
		// failure.
		addon.ins.ads.showing = false;
	}
}
