/*
 * Lists the player's mail as pooled cells and shows an empty-state panel when there is no mail.
 * Clicking a cell claims that mail through the player's mail list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_rewards_mail : MonoBehaviour {

    public SimplePool<player_mail_element> pool;
    public Transform pool_parent;
    public GameObject pool_prefab;
    public GameObject panel_empty;

    void Awake() {
        pool = new SimplePool<player_mail_element>(pool_prefab, pool_parent, false);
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
        // The pool is refilled from the full mail list on every refresh.
        pool.Use_withList(player.ins.mail.list);
        panel_empty.SetActive(player.ins.mail.list.Count <= 0);
    }
}

public class ui_win_rewards_mail_cell : SimplePool_element<player_mail_element> {
    public Image img_icon;
    public Text text_num;
    public Text text_info;
    public Text text_date;

    public override void Instantiate() {
        img_icon.sprite = Data.reward.currency.icon;
        // The amount is floored and wrapped in a tag named after the currency, e.g. 12.7 becomes
        // 12 inside that tag.
        text_num.text = string.Format("<{1}>{0}</{1}>", Math.Floor(Data.reward.num), Data.reward.currency.name_withoutPrefix);
        text_info.text = Data.text;

        // Shows month and day without leading zeros, then the four-digit year.
        text_date.text = Data.time.ToString("M/d, yyyy");
    }
    public void Click() {
        player.ins.mail.Use(Data, transform.position, false);
    }
}
