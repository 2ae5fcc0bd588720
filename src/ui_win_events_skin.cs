/*
 * Drives an event shop panel: a pooled list of the event's skins, a potion bought for 500 of the
 * event currency, and a bundle offer chosen by how many event skins the player still lacks. Awake
 * builds the static parts once from events, so events must be assigned before Awake runs.
 * Refresh_UI then redraws the currency balance and the bundle offer on every UI refresh event.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_events_skin : MonoBehaviour {
    public const int POTION_EVENTS_PRICE = 500;

    public data_events_element events;
    public Image img_currency;
    public Text text_currency;
    public Transform cell_parent;
    public GameObject cell_prefab;
    SimplePool<data_skin_element> cells;

    public Transform cell_potion;
    public Text text_potion_price;

    public Text text_iap;
    data_iap_element iap_now;
    public GameObject obj_iap;
    public Text text_iap_price_unSale;
    public Text text_iap_price;
    public Text text_iap_info;

    public Text text_date;

    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    /// <summary>
    /// Looked up again on every access from the player's currency dictionary, by the event
    /// currency's name.
    /// </summary>
    player_currency_element currency_player { get { return player.ins.currency.Get_dic(events.currency.name); } }

    void Awake() {
        cells = new SimplePool<data_skin_element>(cell_prefab, cell_parent, false);
        cells.Use_withList(events.skins);

        // Moved after the pooled skin cells so the potion cell stays last in the list.
        cell_potion.SetAsLastSibling();
        text_potion_price.text = events.currency.toStringFormat(POTION_EVENTS_PRICE);

        int year = DateTime.Now.Year;
        // Both dates use the current year, and the end date is shown one day earlier.
        text_date.text = stringFormat.get_language("events_date",
            events.date_start.Get_DateTime(year),
            events.date_end.Get_DateTime(year).AddDays(-1));

        text_iap.text = stringFormat.get_language(events.name + "_iap");
    }
    void Refresh_UI() {
        img_currency.sprite = events.currency.icon;
        text_currency.text = string.Format("{0}<size=12> / {1}</size>", currency_player.num, events.currency.max);

        // These are the event skins the player does not own. Their count picks the bundle, e.g. 2
        // left gives the key iap_event_002, and 0 hides the offer.
        var skin_list = events.skins.Except(player.ins.skin.list).ToList();
        int num = skin_list.Count;
        if (num > 0) {
            iap_now = data.ins.iap.Get_element(string.Format("iap_event_{0:000}", num)); ;// 이벤트 IAP는 스킨 개수별로 정해져있기 때문에 그에 맞는 IAP를 찾아온다.

            // The crossed-out price is the store price divided by 6 and multiplied by 10, shown
            // without decimals, e.g. 3.00 shows as 5.
            text_iap_price_unSale.text = (iap_now.meta.localizedPrice / 6m * 10m).ToString("n0");
            text_iap_price.text = iap_now.meta.localizedPriceString;
            obj_iap.SetActive(true);
            text_iap_info.text = stringFormat.get_language("events_iap_num", num);

        } else {
            iap_now = null;
            obj_iap.SetActive(false);
        }
    }

    public void Click_potion() {
        // Checks the balance first and then potion capacity, and spends nothing unless both checks
        // pass.
        Action buy = delegate {
            if (!currency_player.Can_Use(POTION_EVENTS_PRICE)) {
                ui.ins.alert.alert("alert_no_currency", true);
                return;
            }
            if (!player.ins.currency.potion.Can_Add(1)) {
                ui.ins.alert.alert("alert_max_potion_consume", true);
                return;
            }
            currency_player.Use(POTION_EVENTS_PRICE);
            player.ins.currency.potion.Add(1, Vector3.zero, true);

            Refresher.UI.Invoke();
        };
        ui.ins.warning.Add("warning_buy", "continue", "cancel", buy, events.currency.toStringFormat(POTION_EVENTS_PRICE));
    }
    public void Click_tutorial() {
        ui.ins.popup.Add_tutorial("tutorial_events");
    }
    public void Click_IAP() {
        // Grant callback handed to the purchase; it adds every skin in the event list.
        Action buy = delegate {
            if (events.skins != null && events.skins.Count > 0) {
                for (int i = 0, imax = events.skins.Count; i < imax; i++) {
                    player.ins.skin.Add(events.skins[i], Vector3.zero, true);
                }
            }
        };
        if (iap_now != null) {
            addon.ins.iap.Purchase(iap_now, buy);
        }
    }

}
