// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): a banner or interstitial loads at the
// start of the next frame (OnAdLoaded, as the SDK answers later); a banner keeps whether it is shown;
// showing an interstitial logs a line, opens it and closes it (watched to the end).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize SmartBanner = new AdSize(0, 0);
        public int Width { get; }
        public int Height { get; }
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdRequest
    {
        AdRequest() { }
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>What banners and interstitials share: loading (next frame) and the events.</summary>
    public abstract class AdView
    {
        public string AdUnitId { get; }
        public bool destroyed { get; private set; }
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        protected AdView(string adUnitId) { AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log(GetType().Name + ".LoadAd " + AdUnitId);
            Loop.Post(() =>
            {
                if (destroyed) return;
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        protected void Open() => OnAdOpening?.Invoke(this, EventArgs.Empty);
        protected void Close() => OnAdClosed?.Invoke(this, EventArgs.Empty);
        public void Destroy() { destroyed = true; loaded = false; }
    }

    public class BannerView : AdView
    {
        public AdSize size { get; }
        public AdPosition position { get; }
        public bool visible { get; private set; } = true;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { size = adSize; this.position = position; }
        public void Show() { visible = true; Debug.Log("BannerView.Show " + AdUnitId); }
        public void Hide() { visible = false; Debug.Log("BannerView.Hide " + AdUnitId); }
    }

    public class InterstitialAd : AdView
    {
        public InterstitialAd(string adUnitId) : base(adUnitId) { }
        public bool IsLoaded() => loaded && !destroyed;

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            Debug.Log("InterstitialAd.Show " + AdUnitId + ": watched to the end");
            Open();
            Close();
        }
    }
}
