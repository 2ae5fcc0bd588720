/*
 * Debug panel that exists only in god mode; otherwise Start destroys its object. Each frame it
 * writes an FPS readout, averaged per second or taken from the last frame depending on
 * print_state, plus the interstitial ad cooldown, and on each Refresher.UI it shows rank, place
 * charge and device ID. Sliders, the rank field and the ads button write straight into the godmod
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_godmod : MonoBehaviour
{
    public GameObject obj_parent;
    public GameObject obj_watermark;
    public GameObject obj_tester_watermark;
    public State print_state;

    private float delta = 0.0f;
    private int frames = 0;

    //godmod_text

    public Text text_Fps;
    public Text text_Admob_Cool;
    public Text text_rank;
    public Text text_placeCharge;
    public Text text_deviceID;

    //godmod
    public Slider slider_time;
    public Slider slider_speed;
    public Slider slider_haste;
    public InputField input_rank;
    public Text unityads_block_text;

    public enum State { secound, frame }

    void Start()
    {
        if (!godmod.ins.isGodmod)
        {
            Destroy(gameObject);
            return;
        }
        
        Refresher.UI.AddListener(Refresh);
        obj_parent.SetActive(false);
        // isGodmod is true by this point, so the watermark shows; the panel itself starts hidden
        // until Button_OnOff toggles it.
        obj_watermark.SetActive(godmod.ins.isGodmod);
        obj_tester_watermark.SetActive(Main.ins.BuildOptions.TesterMod);
    }
	
    public void Button_OnOff()
    {
        if (godmod.ins.isGodmod)
        {
            obj_parent.SetActive(!obj_parent.activeSelf);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        //print fps
        if (print_state == State.secound)
        {
            delta += Time.deltaTime;
            frames ++;

            if (delta > 1f)
            {
                // Subtracting one second instead of zeroing keeps the overshoot for the next
                // window.
                delta --;
                print_fps(frames);
                frames = 0;
            }
        }
        else
        {
            // Instantaneous rate: a 0.02s frame prints 50.
            print_fps(1/Time.deltaTime);
        }

        print_admob_cooltime();
    }

    private void print_fps(float num)
    {
        text_Fps.text = "fps:" + num.ToString("F0");

        // Colour bands: above 50 white, above 40 green, above 30 yellow, else red; 45 fps shows
        // green.
        if (num > 50f)
        {
            text_Fps.color = Color.white;
        }
        else if (num > 40)
        {
            text_Fps.color = Color.green;
        }
        else if (num > 30)
        {
            text_Fps.color = Color.yellow;
        }
        else
        {
            text_Fps.color = Color.red;
        }
    }

    private void print_admob_cooltime()
    {
        if (text_Admob_Cool.gameObject.activeInHierarchy)
        {
            // Written only while the label is visible; shows the cooldown truncated to whole
            // seconds next to the ready flag.
            text_Admob_Cool.text = ((int)addon.ins.admob_interstitial.cooltime_now).ToString() + " / " + addon.ins.admob_interstitial.interstitial_ready;
        }

    }

    private void Refresh()
    {
        text_rank.text = player.ins.character.rank.ToString();
        if (player.ins.ship.place != null)
        {
            // Shows the charge-ready flag and next charge time of the ship's current place, looked
            // up by place name.
            text_placeCharge.text = string.Format("{0}/{1}", player.ins.place.dic[player.ins.ship.place.name].charge_isReady, player.ins.place.dic[player.ins.ship.place.name].time_charge_next);
        }
        else
        {
            text_placeCharge.text = string.Empty;
        }

        text_deviceID.text = addon.ins.setting.GUID_ID;
    }

    //godmod
    public void Slider_Time()
    {
        godmod.ins.time_mult = slider_time.value;
    }

    public void Slider_Speed()
    {
        godmod.ins.speed_mult = slider_speed.value;
    }

    public void Slider_Haste()
    {
        godmod.ins.haste_mult = slider_haste.value;
    }

    public void Input_rank()
    {
        int rank;
        // A non-numeric entry is ignored, but the field is cleared either way.
        if (int.TryParse(input_rank.text, out rank))
        {
            godmod.ins.Set_Rank(rank);
        }

        input_rank.text = string.Empty;
    }

    public void UnityAds_Block_OnClick()
    {
        godmod.ins.Block_Unity_Ads_Clicked();

        unityads_block_text.text = godmod.ins.block_unity_ads ? "UnityAds Blocked" : "UnityAds Unblocked";
    }
}
