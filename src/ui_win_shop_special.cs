/*
 * Fills the special shop tab: VIP time left or a buy prompt, the two daily reward buttons, the
 * diamond balance, one button per skin-store entry, and the time until the store refills. It
 * redraws on enable once the player is loaded, and on Refresher.UI broadcasts. The click handlers
 * open a confirmation dialog for the VIP purchase, or hand the daily rewards to player.ins.www
 * with the button's position.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_shop_special : MonoBehaviour {
    public Text text_vip_left;
    public Text text_diamond;
    public Text text_store_refill;
    public ui_button button_daily;
    public ui_button button_daily_vip;
    public Image img_daily_vip_done;

    public List<ui_win_shop_special_skin> button_store_skins;

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }

    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI () {
        if (player.ins.currency.vip.num > 0) {
            text_vip_left.text = stringFormat.get_language("win_shop_special_vip_left", player.ins.currency.vip.toStringFormat(false));
        } else {
            text_vip_left.text = stringFormat.get_language("win_shop_special_vip_buy");
        }

        button_daily.interactable = player.ins.www.can_daily_reward;
        button_daily_vip.interactable = player.ins.www.can_daily_vip_reward;
        img_daily_vip_done.gameObject.SetActive(player.ins.www.daily_vip_date >= addon.ins.www.date);
        text_diamond.text = player.ins.currency.diamond.toStringFormat(false);

        // Buttons beyond the store's entry count are hidden; entries beyond the button count get
        // no button.
        int store_count = player.ins.www.skin_store.Count;
        for (int i = 0, max = button_store_skins.Count; i < max; i++) {
            if (store_count > i) {
                button_store_skins[i].gameObject.SetActive(true);
                button_store_skins[i].Refresh(player.ins.www.skin_store[i]);
            } else {
                button_store_skins[i].gameObject.SetActive(false);
            }
        }

        // Seconds until the next refill, rounded up to a whole minute: 61 s becomes 120 s and 0.5
        // s becomes 60 s, so a partial minute never shows as zero. Zero or negative values (e.g.
        // -30 s gives -0) fall through to the refill-ready text.
        double renew = (player.ins.www.store_time_next - addon.ins.www.time).TotalSeconds;

        renew = Math.Ceiling(renew / 60.0) * 60.0;

        if (renew > 0) {
            text_store_refill.text = stringFormat.get_language("win_shop_special_store_refill_time", stringFormat.sec_toTime_short(renew, false, 2, true));
        } else {
            text_store_refill.text = stringFormat.get_language("win_shop_special_store_refill");
        }
    }

    public void Click_Iap_Vip () {
        // The confirmation shows the price and the first reward; buy runs only if the dialog
        // invokes it.
        data_iap_element iap = data.ins.iap.Get_element("vip_007", false);

        Action buy = () => {
            addon.ins.iap.Purchase(iap, null);
        };

        ui.ins.warning.Add("warning_buy_simple",
                            "continue", "cancel",
                            buy,
                            iap.meta.localizedPriceString, "\n<blue>"+stringFormat.get_language(iap.reward[0].currency.name) + " " + iap.reward[0].currency.toStringFormat(iap.reward[0].num, true)+ "</blue>");
    }

    public void Click_Daily_Reward () {
        player.ins.www.Get_daily_reward(button_daily.transform.position, false);
    }

    public void Click_Daily_Reward_Vip () {
        player.ins.www.Get_daily_vip_reward(button_daily_vip.transform.position, false);
    }
}
