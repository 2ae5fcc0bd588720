/*
 * Detail window for one mastery: Open stores the mastery and redraws, and while enabled every UI
 * refresh redraws again. The player's level from the mastery dictionary decides whether the lock
 * icon shows, and whether an upgrade button with the next level's price appears. Series masteries
 * list one pooled cell per level; other masteries show a single info text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_mastery : ui_win_base {
    data_mastery_element mastery;

    #region PoolList
    /// <summary>
    /// Pool item that pairs a mastery with a zero-based level index for its cell.
    /// </summary>
    public struct MasteryLvPair {
        public data_mastery_element mastery;
        public int lv;
        public MasteryLvPair(data_mastery_element mastery, int lv) {
            this.mastery = mastery;
            this.lv = lv;
        }
    }
    SimplePool<MasteryLvPair> _pool;
    SimplePool<MasteryLvPair> pool {
        get {
            // Built on first access and reused for every later refresh.
            if (_pool == null) {
                _pool = new SimplePool<MasteryLvPair>(pool_prefab, pool_parent, false);
            }
            return _pool;
        }
    }
    public GameObject pool_prefab;
    public Transform pool_parent;
    #endregion
    public Image img_icon;
    public Image img_lvLock;
    public Text text_name;
    public Text text_lv;
    public Text text_price;
    public Text text_info;
    public Transform panel_ScrollList;

    public ui_button button_upgrade;

    public void Open(data_mastery_element mastery) {
        this.mastery = mastery;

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
        // Nothing is drawn until Open supplies a mastery, since OnEnable can run first.
        if (mastery == null) return;

        //icon
        img_icon.sprite = mastery.icon;
        text_name.text = stringFormat.get_language(mastery.name);

        //lv
        int lv = player.ins.mastery.dic[mastery.name];
        // Level 0 means not yet learned, which is shown by the lock icon instead of a level
        // number.
        if (lv > 0) {
            img_lvLock.gameObject.SetActive(false);
            text_lv.gameObject.SetActive(true);
            text_lv.text = string.Format("<green>LV</green> <size=20>{0}</size>", lv);
        } else {
            img_lvLock.gameObject.SetActive(true);
            text_lv.gameObject.SetActive(false);
        }

        //info
        if (mastery.isSeriesLevel) {
            panel_ScrollList.gameObject.SetActive(true);
            text_info.gameObject.SetActive(false);

            List<MasteryLvPair> pair_list = new List<MasteryLvPair>();
            for (int i = 0, imax = mastery.levels.Length; i < imax; i++) {
                pair_list.Add(new MasteryLvPair(mastery, i));
            }
            // Refilled on each refresh with one pair for each level index, from 0 to Length-1.
            pool.Use_withList(pair_list);

        } else {
            panel_ScrollList.gameObject.SetActive(false);
            text_info.gameObject.SetActive(true);
            text_info.text = stringFormat.get_language("info_" + mastery.name);
        }

        //upgrade
        if (lv < mastery.levels.Length) {
            button_upgrade.gameObject.SetActive(true);
            text_price.text = mastery.levels[lv].price.ToString();
        } else {
            button_upgrade.gameObject.SetActive(false);
        }
    }

    public void OnClick_upgrade() {
        Action upgrade = delegate {
            player.ins.mastery.Add(mastery);
        };
        // The warning shows the price read from the same next-level entry as text_price.
        ui.ins.warning.Add("warning_mastery", "continue", "cancel", upgrade, mastery.levels[player.ins.mastery.dic[mastery.name]].price);
    }




}
