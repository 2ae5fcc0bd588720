/*
 * Pays out level rewards for an infinite fish. Each reward_list entry pairs a target level with an
 * optional skin and optional currency amounts. check_reward compares the stored level from
 * player.ins.fish.dic with the current run level lv_now. It grants each entry whose target is
 * above the stored level and at or below the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class data_fish_infinite_element : data_fish_element {
    public System.Collections.Generic.List<LvRewardPair> reward_list;

    [System.Serializable]
    public class LvRewardPair {
        public data_skin_element reward;
        public List<CurNumPair> reward_currency;

        public int target_level;
    }

    private List<int> _reward_level_info;
    /// <summary>
    /// Built on first read from the target levels in reward_list order; later changes to
    /// reward_list are not reflected here.
    /// </summary>
    public List<int> reward_level_info {
        get {
            if (_reward_level_info == null) {
                _reward_level_info = new List<int>();
                init_reward_level_info();
            }

            return _reward_level_info;
        }
    }

    private void init_reward_level_info() {
        _reward_level_info.Clear();
        for (int i = 0; i < reward_list.Count; i++) {
            _reward_level_info.Add(reward_list[i].target_level);
        }
    }
    
    public void check_reward() {
        // Example: stored level 5, lv_now 12, targets 3, 10 and 15. Target 3 is skipped as already
        // passed, 10 is granted and 15 is not yet reached.
        int lv_public = player.ins.fish.dic[this];
        for (int i = 0; i < reward_list.Count; i++) {
            int target_level = reward_list[i].target_level;
            if (lv_public >= target_level) continue;
            if (game.ins.fish_infinite.lv_now >= target_level) {
                player_receive_reward(reward_list[i]);
            }
        }
    }

    private void player_receive_reward(LvRewardPair reward_info) {
        receive_reward_item(reward_info.reward);
        receive_reward_currency(reward_info.reward_currency);
    }

    void receive_reward_item(data_skin_element reward) {
        if (reward == null) return;
        player.ins.skin.Add(reward);
    }

    private void receive_reward_currency(List<CurNumPair> reward_currency) {
        if (reward_currency != null && reward_currency.Count > 0) {
            player.ins.currency.Adds(reward_currency);
        }
    }

    /* dataEditor only */
    public void editor_sort_reward_info() {
        // Orders entries by ascending target_level; equal levels compare as 0.
        reward_list.Sort((LvRewardPair a, LvRewardPair b) => {
            if (a.target_level > b.target_level) {
                return 1;
            } else if (a.target_level == b.target_level) {
                return 0;
            } else {
                return -1;
            }
        });
    }
}
