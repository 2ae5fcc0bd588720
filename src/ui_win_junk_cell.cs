/*
 * Shows one currency's icon and the player's amount over its maximum, redrawn on each UI refresh
 * while enabled.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ui_win_junk_cell : MonoBehaviour {
    public Image img_icon;
    public Text text_num;
    public data_currency_element currency;

    player_currency_element _element;
    player_currency_element element {
        get {
            // Resolved from the player's currency dictionary on first use and cached for the rest
            // of the component's life.
            if (_element == null) {
                _element = player.ins.currency.Get_dic(currency.name);
            }
            return _element;
        }
    }

    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI() {
        img_icon.sprite = currency.icon;
        text_num.text = string.Format("{0}<size=12> / {1}</size>", element.num, element.element.max);
    }
}
