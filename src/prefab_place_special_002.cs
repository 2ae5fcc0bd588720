/*
 * Shows one place's recharge state, refreshed on every UI and Sec event: a countdown while
 * charging, otherwise the configured rate as a percentage.
 */
using UnityEngine;

public class prefab_place_special_002 : MonoBehaviour
{
    public Transform pos_effect;
    public player_place_element myPlace
    {
        get
        {
            // Looked up on every access, with no caching.
            return player.ins.place.dic["place_special_002"];
        }
    }

    public Candlelight.UI.HyperText text_time, text_ready;

    void OnEnable()
    {
        Refresher.UI.AddListener(Refresh);
        Refresher.Sec.AddListener(Refresh);
        Refresh();
    }
    void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh);
        Refresher.Sec.RemoveListener(Refresh);
    }
    int time_left;

    void Refresh()
    {
        time_left = myPlace.charge_time_left;
        if (time_left > 0)
        {
            text_time.gameObject.SetActive(true);
            text_ready.gameObject.SetActive(false);
            text_time.text = stringFormat.sec_toTime(time_left);
        }
        else
        {
            text_time.gameObject.SetActive(false);
            text_ready.gameObject.SetActive(true);
            // Example: a rate of 0.25 shows 25 followed by a smaller percent sign.
            text_ready.text = string.Format("{0}<size=30>%</size>", data.ins.setting.place_special_002_rate * 100f);
        }
    }

    public void Help()
    {
        ui.ins.popup.Add_tutorial("tutorial_special_002");
    }
}
