/*
 * Sends a Unity Analytics custom event named from the rank reached, so rank 3 gives
 * Rank_3_reached, carrying play time and base level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class addon_unity_analytics : MonoBehaviour
{
    public void LogRank(int rank_achieved)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["play_time"] = player.ins.time.passed; 
        param["level"] = player.ins.character.base_lv;
        string eventName = "Rank_" + rank_achieved + "_reached";
        Analytics.CustomEvent(eventName, param);
    }
}
