/*
 * On Initialize, creates and loads one AdMob banner at the bottom of the screen. Show and Hide
 * toggle the banner and report its visibility to cam.ins through Set_Admob. Load results are only
 * logged.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class addon_admob : MonoBehaviour {
    BannerView banner;
    public TextAsset txt_exceptions;

    public void Initialize () {
        // A matching device model is only logged; the banner is still created and loaded.
        if (SystemInfo.deviceModel.Contains("SHV-E300"))
        {
            MyDebug.Log("ADMOB_EXCEPTION:" + SystemInfo.deviceModel);
        }

        string bannerid = "YOUR_ADMOB_BANNER_UNIT_ID";

        // A custom 320 by 45 size is used for the banner.
        AdSize adSize = new AdSize(320, 45);    // Banner Regular
        banner = new BannerView(bannerid,adSize,AdPosition.Bottom);

        // 미리 호출되게 하기 위해서 Listener를 추가해놓자.
        banner.OnAdLoaded += this.OnAdLoaded;
        banner.OnAdFailedToLoad += this.OnAdFailedToLoad;

        AdRequest request = new AdRequest.Builder()
            .Build();       // An empty request.
        banner.LoadAd(request);
    }

    public void Show () {
        cam.ins.Set_Admob(true);
        // Before Initialize the banner is null, so only the camera state changes.
        if (banner != null) {
            banner.Show();
        }
    }

    public void Hide () {
        cam.ins.Set_Admob(false);
        if (banner != null) {
            banner.Hide();
        }
    }

    #region Linstening

	void OnAdLoaded(System.Object sender, System.EventArgs args) {
		MyDebug.Log(args);
    }

	void OnAdFailedToLoad(System.Object sender, AdFailedToLoadEventArgs args) {
		MyDebug.Log(args.Message);
	}
    
    #endregion
}
