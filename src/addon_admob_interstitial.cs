using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class addon_admob_interstitial : MonoBehaviour {
    /// <summary>
    /// Seconds between load attempts; also reset after a close or a failed load.
    /// </summary>
    const float COOLTIME = 300f;
    InterstitialAd interstitial;

    /// <summary>
    /// Gets the cooltime now.
    /// </summary>
    /// <value>The cooltime now.</value>
    public float cooltime_now { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="addon_admob_interstitial"/> interstitial_ready.
    /// </summary>
    /// <value><c>true</c> if interstitial_ready; otherwise, <c>false</c>.</value>
    public bool interstitial_ready {
        get {
            return this.interstitial != null && this.interstitial.IsLoaded() == true;
        }
    }

    void Start() {
        this.interstitial = null;
        // The first request waits a full cooldown after start.
        cooltime_now = COOLTIME;
    }

    void Update() {
        // With ads removed the timer stops entirely.
        if (player.ins.setting.removeAd)
        {
            return;
        }

        if (this.cooltime_now > 0)
        {
            this.cooltime_now -= Time.deltaTime;
        }
        else
        {
            // Returns before the reset, so the check repeats every frame until the rank passes D.
            if (player.ins.character.base_rank <= Character.Rank.D)
            {
                return;
            }

            // A loaded ad is kept; the timer restarts either way.
            if (!this.interstitial_ready)
            {
                this.RequestInterstitial();
            }

            this.cooltime_now = COOLTIME;
        }
    }

    void RequestInterstitial()
    {
        print("Requsting Interstitial");

        string adUnitIdInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

        //Create new interstitial
        if (this.interstitial != null)
            this.interstitial.Destroy();
        this.interstitial = new InterstitialAd(adUnitIdInterstitial);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += HandleInterstitialClosed;

        // Load the interstitial with the request.
        this.interstitial.LoadAd(this.CreateAdRequest());
    }

    /// <summary>
    /// Create Ad request
    /// </summary>
    /// <returns>The ad request.</returns>
    AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    public void Debug_Force_Interstitial() {
        if (this.ShowInterstitial() == false)
        {
            //request new interstitial
            this.RequestInterstitial();
            //Remove listener to HandleInterstitialLoaded
            this.interstitial.OnAdLoaded -= HandleInterstitialLoaded;
            //Temporary add listener to OnInterstitialLoaded_Debug
            this.interstitial.OnAdLoaded += OnInterstitialLoaded_Debug;
        }
    }

    /// <summary>
    /// Raises the interstitial loaded debug event.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    void OnInterstitialLoaded_Debug(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
        this.ShowInterstitial();
    }

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    public bool ShowInterstitial()
    {
        // Same gates as Update; returns false without showing.
        if (player.ins.setting.removeAd || player.ins.character.base_rank <= Character.Rank.D)
        {
            return false;
        }

        if (this.interstitial_ready)
        {
            //Show interstitial if loaded
            this.interstitial.Show();
            return true;
        }
        else
        {
            print("Interstitial is not ready yet");
        }

        return false;
    }

    #region Linstening

    /// <summary>
    /// Handles the interstitial loaded.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received");
    }

    /// <summary>
    /// Handles the interstitial failed to load.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);

        // Dropping the failed ad makes Update request a fresh one after the cooldown.
        if (this.interstitial != null) {
            this.interstitial.Destroy();
            this.interstitial = null;
        }

        cooltime_now = COOLTIME;
    }
    
    /// <summary>
    /// Handles the interstitial closed.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        // Each ad shows once; closing drops it so the next cooldown loads a new one.
        this.interstitial.Destroy();
        this.interstitial = null;
        cooltime_now = COOLTIME;
    }
    #endregion
}
