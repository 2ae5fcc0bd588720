/*
 * Shows new-item badges on the rewards window: one when a quest group is complete and one when a
 * record reward can be claimed. Both update on each UI refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_rewards : ui_win_base {
    public GameObject icon_questgroup_new;
    public GameObject icon_records_new;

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
        icon_questgroup_new.gameObject.SetActive(player.ins.quest_group.Has_completedGroup());
        icon_records_new.gameObject.SetActive(player.ins.record.Has_Can_reward);
    }
}
