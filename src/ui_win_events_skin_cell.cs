/*
 * Pooled cell for one event skin: it shows the icon, the event price and the rank markers, and
 * disables itself once the player owns the skin. Clicking opens the skin popup in event mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_events_skin_cell : SimplePool_element<data_skin_element> {
    public ui_button button;
    public Image img_icon;
    public Text text_price;

    public List<GameObject> list_rank;

    public override void Instantiate() {
        img_icon.sprite = Data.icon;
        text_price.text = Data.events.currency.toStringFormat(Data.events.skin_price);

        for (int i = 0, imax = list_rank.Count; i < imax; i++) {
            // Marker i is shown when i ≤ rank_max, so a rank_max of 2 lights the first three
            // markers.
            list_rank[i].SetActive(i <= Data.rank_max);
        }

        Refresh_UI();
    }

    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        Refresh_UI();
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    public void Refresh_UI() {
        // The null check lets Refresh_UI run from OnEnable before any Data is set.
        if (Data != null) {
            button.interactable = !player.ins.skin.dic[Data.type].Contains(Data);
        }
    }

    public void OnClick() {
        ui.ins.popup.Add_Skin(Data, ui_popup_skin.State.events);
    }
}
