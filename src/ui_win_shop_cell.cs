/*
 * Shows one in-app product as a shop cell: localized name, store price, and reward icons with
 * amounts, then enables the button from the product's isPurchasable flag. Clicking starts a
 * purchase of the product. The cell redraws on enable once the player is loaded, and on each
 * Refresher.UI broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_shop_cell : MonoBehaviour {
    public data_iap_element product;

    private ui_button _button;

    public Text text_name;
    public Text text_price;

    [Serializable]
    public struct Reward_UI {
        public Image img;
        public Text text;
    }

    public List<Reward_UI> rewards;

    bool isPurchased = false;

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        } 
    }


    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    /// <summary>
    /// On first access the ui_button is fetched and its click listeners are replaced with OnClick;
    /// the last line of Refresh_UI is what first triggers this.
    /// </summary>
    public ui_button button {
        get {
            if (_button == null) {
                _button = GetComponent<ui_button>();
                _button.OnClick.RemoveAllListeners();
                _button.OnClick.AddListener(OnClick);
            }
            return _button;
        }
    }

    public void Refresh_UI () {
        if (text_name != null) {
            text_name.text = stringFormat.get_language(product.name);
        }
        if (text_price != null) {
            text_price.text = product.meta.localizedPriceString;
        }

        int maxUI = rewards.Count;
        int maxReward = product.reward.Count;

        // Only the first min(slots, rewards) slots are written; e.g. 3 slots and 2 rewards fill
        // slots 0 and 1. The amount is wrapped in a tag named by the currency's
        // name_withoutPrefix.
        for (int i = 0; i < maxUI; i++) {
            if (maxReward > i) {
                if (rewards[i].img != null) {
                    rewards[i].img.sprite = product.reward[i].currency.icon;
                }
                rewards[i].text.text = string.Format("<{1}>{0}</{1}>", product.reward[i].currency.toStringFormat(product.reward[i].num), product.reward[i].currency.name_withoutPrefix);
            }
        }
        button.interactable = product.isPurchasable ;
    }

    public void OnClick () {
        addon.ins.iap.Purchase(product, null);
    }
}
