/*
 * Shows the next skin earned by daily attendance and lets the player claim it. Refresh_UI picks
 * skin_target and Click then uses it, so Click acts on the skin chosen at the last refresh. The
 * panel redraws on enable once the player is loaded, and on Refresher.UI broadcasts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_shop_special_vip_skin : MonoBehaviour {
    public GameObject panel;
    public Text text_needDate;
    public Text text_daily_done;
    public Button button;
    public Image img_line;
    public Image img_skin;

    [System.Serializable]
    public class vip_skin {
        public int need_days;
        public data_skin_element skin;
    }

    public List<vip_skin> skins;
    public GameObject obj_own;
    public GameObject obj_need;

    vip_skin skin_target = null;

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    public void Refresh_UI () {
        // The target is the unowned skin with the fewest need_days; e.g. skins needing 7 and 14
        // days with the 7-day one owned gives the 14-day one. An empty list, or one where every
        // skin is owned, gives null.
        skin_target = skins.Where(skin => !player.ins.skin.dic[skin.skin.type].Contains(skin.skin)).OrderBy(skin => skin.need_days).FirstOrDefault();

        if (skin_target == null) {
            panel.SetActive(false);
            img_line.gameObject.SetActive(false);
        } else {
            panel.SetActive(true);
            img_line.gameObject.SetActive(true);
            text_daily_done.text = stringFormat.get_language("win_shop_special_daily_done", player.ins.www.daily_date_num);
            img_skin.sprite = skin_target.skin.icon;
            if (player.ins.skin.list.Contains(skin_target.skin)) {
                obj_own.SetActive(true);
                obj_need.SetActive(false);
            } else {
                obj_own.SetActive(false);
                // The day count shows only while the player's daily count is below the
                // requirement.
                if (skin_target.need_days > player.ins.www.daily_date_num) {
                    obj_need.SetActive(true);
                    text_needDate.text = string.Format("{0}<size=12><green>Day</green></size>", skin_target.need_days);
                } else {
                    obj_need.SetActive(false);
                }
            }
        }
    }

    public void Click () {
        if (skin_target == null) {
            return;
        }

        // Claims the skin when the day requirement is met and the skin isn't owned; otherwise the
        // skin popup opens for viewing.
        if (skin_target.need_days <= player.ins.www.daily_date_num && !player.ins.skin.list.Contains(skin_target.skin)) {
            player.ins.skin.Add(skin_target.skin, button.transform.position);
            Refresher.UI.Invoke();
        } else {
            ui.ins.popup.Add_Skin(skin_target.skin, ui_popup_skin.State.none);
        }

        
    }
}
