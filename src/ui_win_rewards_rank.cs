/*
 * Shows the first rank above a given one that unlocks content, with that rank's unlock icons
 * filled into a pooled list. When no such rank exists, it clears the text and hides the panel.
 * Each time it is enabled after player data has loaded, it refreshes from the player's base rank.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 랭크 보상 : 다음 랭크에서 열리는 것들 (data_rank_unlock_info_holder)
public class ui_win_rewards_rank : MonoBehaviour {
    public static ui_win_rewards_rank ins;

    public Text text_rank;
    public GameObject panel_contents;
    public GameObject pool_prefab;
    public Transform pool_parent;

    SimplePool<Sprite> pool;

    void Awake() {
        if (ins == null) ins = this;
        else Destroy(this);

        pool = new SimplePool<Sprite>(pool_prefab, pool_parent, false);
    }

    void OnEnable() {
        if (player.isLoaded) {
            Refresh_Target_UI(player.ins.character.base_rank);
        }
    }

    // rank 다음으로 무언가 열리는 랭크를 보여준다
    public void Refresh_Target_UI(int rank) {
        int target = -1;
        // Picks the first key greater than rank in the dictionary's enumeration order; target
        // stays -1 when no key is greater.
        foreach (int key in data.ins.rank_unlock_info.rank_contents_pair.Keys) {
            if (key > rank) {
                target = key;
                break;
            }
        }

        if (target < 0) {
            text_rank.text = string.Empty;
            panel_contents.SetActive(false);
            return;
        }

        text_rank.text = stringFormat.get_language("need_rank", target);
        panel_contents.SetActive(true);

        List<Sprite> icons = new List<Sprite>();
        foreach (RankUnlockObject content in data.ins.rank_unlock_info.rank_contents_pair[target]) {
            icons.Add(content.icon);
        }
        pool.Use_withList(icons);
    }
}
