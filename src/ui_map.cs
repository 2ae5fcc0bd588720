/*
 * Drives the map overlay: on each Refresher.UI it shows the panel only in map camera mode, sets
 * which portal buttons are usable and how the portal button looks, then fires Refresher.Sec so the
 * farm portal countdown updates at once. The per-second refresh draws that countdown and fill, and
 * Update shows scroll arrows while the map is not at an edge. Clicks start a farm portal trip or
 * toggle portal selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_map : MonoBehaviour
{
    public GameObject Panel;

    public GameObject icon_left;
    public GameObject icon_right;

    public Image img_portal_farm;
    public Image img_portal_farm_glow;
    public Text text_portal_farm_time;

    //-------

    public Image img_portal;
    public Image img_portal_glow;

    //-------

    public Button button_portal_farm;
    public Button button_portal;

    void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
        Refresher.Sec.AddListener(Refresh_Sec);
    }

    void Refresh_UI()
    {
        Panel.SetActive(cam.ins.mode_now == cam.mode.map);

        //farm portal
        button_portal_farm.interactable = player.ins.place.farm.place.isInteractable;

        //portal
        button_portal.interactable = player.ins.character.base_rank >= data.ins.setting.portal_rank;

        if (map.ins.state == map.State.portal)
        {
            img_portal.color = Color.white;
            img_portal_glow.gameObject.SetActive(true);
        }
        else
        {
            Color c = Color.white;
            c.a = 0.6f;

            img_portal.color = c;
            img_portal_glow.gameObject.SetActive(false);
        }

        // This runs every Sec listener, not just this panel's.
        Refresher.Sec.Invoke();
    }

    void Refresh_Sec()
    {
        // Skipped outside map mode, where the panel is hidden.
        if (cam.ins.mode_now != cam.mode.map)
        {
            return;
        }

        //farmportal
        double time_left = player.ins.farm.portal_time_left;

        //if left
        if (time_left > 0)
        {
            text_portal_farm_time.gameObject.SetActive(true);
            text_portal_farm_time.text = stringFormat.sec_toTime((int)time_left);
        }
        else
        {
            text_portal_farm_time.gameObject.SetActive(false);
        }

        //sprite
        img_portal_farm.fillAmount = 1f - (Mathf.Clamp01((float)(time_left / player.ins.farm.portal_time_cool)));
        img_portal_farm_glow.gameObject.SetActive(player.ins.farm.portal_isReady);
    }

    void Update()
    {
        if (Panel.activeSelf)
        {
            icon_left.SetActive(!cam.ins.map.isMin);
            icon_right.SetActive(!cam.ins.map.isMax);
        }
    }

    public void Click_Portal_Farm()
    {
        // Portalling to the farm while already there only raises an alert.
        if (player.ins.ship.place_now != player.ins.place.farm.place)
        {
            player.ins.ship.Portal_farm();
        }
        else
        {
            ui.ins.alert.alert("alert_map_portal_same", true);
        }
    }

    public void Click_Portal()
    {
        // Pressing again leaves selection mode without an alert; the button's look changes on the
        // next UI refresh.
        if (map.ins.state == map.State.portal)
        {
            map.ins.state = map.State.normal;
        }
        else
        {
            map.ins.state = map.State.portal;
            ui.ins.alert.alert("alert_map_portal_select", true);
        }
    }
}
