/*
 * Draws one skin-store entry handed in by ui_win_shop_special's refresh, and opens the skin popup
 * in buy state on click.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_shop_special_skin : MonoBehaviour {
    data_skin_element element;

    public Image img_skin;
    public Text text_currency;
    public ui_button button;

    public List<Image> list_img_ranks;
    

    public void Refresh (data_skin_element element) {
        this.element = element;
        img_skin.sprite = element.icon;
        text_currency.text = element.price.toStringFormat(true);
        // Buying is disabled once the player owns the skin.
        button.interactable = ! player.ins.skin.list.Contains(element);
        int rank = player.ins.skin.Get_Rank(element);

        for (int i = 0, max = list_img_ranks.Count; i < max; i++) {
            // Rank image i shows only when i is within both rank_max and rank_min; e.g. rank_min 2
            // and rank_max 4 show images 0 to 2.
            list_img_ranks[i].gameObject.SetActive(i <= element.rank_max && i <= element.rank_min);
        }
    }

    public void Click () {
        ui.ins.popup.Add_Skin(element, ui_popup_skin.State.buy);
    }
}
