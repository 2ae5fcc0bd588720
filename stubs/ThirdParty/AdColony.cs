// Stand-in for the AdColony SDK (namespace AdColony): configuring opens the zones asked for, an
// interstitial request is filled at once, and showing it logs a line, opens it, grants the reward
// (watched to the end) and closes it, firing the events the game listens to.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdColony
{
    public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape, AdColonyOrientationAll }
    public enum AdsIAPEngagementType { AdColonyIAPEngagementEndCard, AdColonyIAPEngagementAutomatic }

    public class AppOptions
    {
        public string UserId;
        public AdOrientationType AdOrientation = AdOrientationType.AdColonyOrientationAll;
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone
    {
        public string Identifier;
        public bool Enabled = true;
        public bool IsRewarded = true;
        public string RewardName = "reward";
        public int RewardAmount = 1;
    }

    public class InterstitialAd
    {
        static int last_id;
        public string Id { get; } = "adcolony_" + ++last_id;
        public string ZoneId { get; internal set; }
        /// <summary>An ad expires once it has been shown or cancelled.</summary>
        public bool Expired { get; internal set; }
    }

    public static class Ads
    {
        static readonly Dictionary<string, Zone> zones = new Dictionary<string, Zone>();

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<InterstitialAd, string, AdsIAPEngagementType> OnIAPOpportunity;
        /// <summary>(zone id, success, reward name, reward amount)</summary>
        public static event Action<string, bool, string, int> OnRewardGranted;
        public static event Action<string, string> OnCustomMessageReceived;

        /// <summary>A fresh start (Loop.Reset) forgets the previous scene's handlers, as a new app process would.</summary>
        static Ads()
        {
            UnityEngine.Loop.onReset += () =>
            {
                zones.Clear();
                OnConfigurationCompleted = null; OnRequestInterstitial = null; OnRequestInterstitialFailed = null;
                OnOpened = null; OnClosed = null; OnExpiring = null; OnIAPOpportunity = null;
                OnRewardGranted = null; OnCustomMessageReceived = null;
            };
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            foreach (var id in zoneIds) zones[id] = new Zone { Identifier = id };
            Debug.Log("AdColony.Configure " + appId + " user " + appOptions?.UserId + " zones " + string.Join(",", zoneIds));
            OnConfigurationCompleted?.Invoke(zones.Values.ToList());
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Debug.Log("AdColony.RequestInterstitialAd " + zoneId);
            if (zones.ContainsKey(zoneId)) OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = zoneId });
            else OnRequestInterstitialFailed?.Invoke();
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Expired) return;
            var zone = zones[ad.ZoneId];
            Debug.Log("AdColony.ShowAd " + ad.ZoneId + ": watched to the end");
            OnOpened?.Invoke(ad);
            ad.Expired = true;
            OnRewardGranted?.Invoke(zone.Identifier, true, zone.RewardName, zone.RewardAmount);
            OnClosed?.Invoke(ad);
        }

        public static void CancelAd(InterstitialAd ad)
        {
            if (ad != null) ad.Expired = true;
        }
    }
}
