/*
 * Entry point for rewarded video. Show connects through addon.ins.www, then plays a Unity Ads
 * video if one is ready and the godmod block is off; otherwise it falls back to the AdColony
 * wrapper. The public showing flag rejects overlapping requests. It is set here and cleared by the
 * provider callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class addon_ads : MonoBehaviour {
	[HideInInspector]
	public bool showing;
	
	/// <summary>
	/// Both providers are created as field initializers, but Initialize must run before any Show.
	/// </summary>
	addon_ads_unity unity = new addon_ads_unity();
	addon_ads_adcolony_garlic adcolony_garlic = new addon_ads_adcolony_garlic();

	public void Initialize () {
        this.unity.Init();
        this.adcolony_garlic.Init();
    }

    public void Show(Action callback)
    {
        // The shorter overloads default rewardAnyway and showAlert to false.
        this.Show(callback, false);
    }
    public void Show(Action callback, bool rewardAnyway)
    {
        this.Show(callback, rewardAnyway, false);
    }
    public void Show(Action callback, bool rewardAnyway, bool showAlert)
    {
        this.StartCoroutine(this.IE_Show(callback, rewardAnyway, showAlert));
    }
    IEnumerator IE_Show(Action callback, bool rewardAnyway, bool showAlert)
    {
        if (!showing)
        {
            // The flag is set before the connect yield, so a second call made while connecting is
            // rejected.
            this.showing = true;

            // Connect
            yield return this.StartCoroutine(addon.ins.www.IE_Connect(showAlert, false));

            // Is Connected
            if (addon.ins.www.isConnected && addon.ins.www.updateState != addon_www.UpdateState.hard)
            {
                bool godmod_force_unityads_block = godmod.ins.isGodmod && godmod.ins.block_unity_ads;
                if (this.unity.IsReady && !godmod_force_unityads_block)
                {
                    this.unity.Show(callback);
                }
                else
                {
                    // rewardAnyway only affects this AdColony path; Unity Ads ignores it.
                    this.adcolony_garlic.Show(callback, rewardAnyway);
                }
            }
            else
            {
                // With no connection or a hard update state, the flag is cleared and the callback
                // never runs.
                this.showing = false;
            }
        }
        else if (showAlert)
        {
            // While an ad is showing, only calls with showAlert give feedback; the rest return
            // silently.
            ui.ins.alert.alert("alert_pleaseWait", true);
        }
    }

	public void Debug_Show () {
		this.Show(() => {ui.ins.alert.alert("ADS Done",true);});
	}
	public void Debug_Unity () {
		this.unity.Show(() => {ui.ins.alert.alert("ADS Done",true);});
	}
	public void Debug_Adcolony () {
		adcolony_garlic.Show(() => {MyDebug.Log("adcolony Shown");}, false);
	}
    public void Debug_Admob_Popup () {
        addon.ins.admob_interstitial.Debug_Force_Interstitial();
    }
}
