/*
 * Initializes the Facebook SDK once, pauses the game while Facebook's UI covers it, and reports
 * purchase and rank events. Initialize starts FB.Init with InitCallback, which activates the app
 * only when the SDK reports itself initialized; the logging methods then send events through FB.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class addon_facebook : MonoBehaviour
{
    private bool mIsFaceBookActivation = false;

    public void Initialize()
    {
        // The flag is set before the callback runs, so a failed init is not retried by later
        // calls.
        if (mIsFaceBookActivation == false)
        {
            MyDebug.Log("Facebook:Start");
            mIsFaceBookActivation = true;
            FB.Init(InitCallback, OnHideUnity, null);
        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            MyDebug.Log("Facebook:Success");
            FB.ActivateApp();
        }
        else
        {
            MyDebug.Log("Facebook:Fail");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A timeScale of 0 freezes time-based game logic while Facebook's view is on top.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void LogPurchase(data_iap_element iap)
    {
        // The price is cast to int, dropping any fraction, and logged in KRW.
        FB.LogPurchase((int)iap.price, "KRW", null);
    }

    public void LogRank()
    {
        Dictionary<string, object> evt = new Dictionary<string, object>();
        evt["play_time"] = player.ins.time.passed;
        evt["base_rank"] = player.ins.character.base_rank;
        evt["parallel_rank"] = player.ins.character.parallel_rank;
        FB.LogAppEvent("fb_mobile_rank_achieved", null, evt);
    }

    public void LogRank(int rank_achieved)
    {
        Dictionary<string, object> evt = new Dictionary<string, object>();
        evt["play_time"] = player.ins.time.passed;
        evt["level"] = player.ins.character.base_lv;

        // e.g. rank_achieved 3 gives the event name Rank_3_reached.
        string rank_name = "Rank_" + rank_achieved + "_reached";

        FB.LogAppEvent(
            rank_name,
            null,
            evt
        );
    }

}
