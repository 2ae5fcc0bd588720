/*
 * Holds the service components and a static ins for global access. Initialize starts six of them
 * in a fixed order: social, iap, igaworks, ads, admob and facebook. It must run after Awake has
 * set ins, because the AdColony setup reads addon.ins.setting.
 */
using UnityEngine;

public class addon : MonoBehaviour {

    public static addon ins;

    public addon_review review;
    public addon_social social;
    public addon_admob admob;
    public addon_admob_interstitial admob_interstitial;
    public addon_ads ads;
    public addon_iap iap;
    public addon_sendbird sendbird;
    public addon_www www;
    public addon_ralvaren ralvaren;
    public addon_igaworks igaworks;
    public addon_setting setting;
    public addon_gc gc;
    public addon_android android;
    public addon_url url;
    public addon_facebook facebook;

    void Awake()
    {
        if (addon.ins == null)
        {
            addon.ins = this;
        }
        else
        {
            // A second instance destroys only this component, and ins keeps pointing to the first.
            Destroy(this);
        }
    }

    public void Initialize() {
        this.social.Initialize();
        this.iap.Initialize();
        this.igaworks.Initialize();
        this.ads.Initialize();
        this.admob.Initialize();
        this.facebook.Initialize();
    }
}
