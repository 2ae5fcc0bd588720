/*
 * Shows a rank-up popup with the new rank, the fish level range of that rank and, in the base
 * dimension only, the icons of contents unlocked at that rank as pooled cells. The contents panel
 * is hidden in any other dimension or when the rank has no unlock entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ui_popup_rank : MonoBehaviour
{
    public Text text_rank;
    public Text text_fish_stat;

    public GameObject panel_contents;
    public SimplePool<Sprite> pool;
    public Transform pool_parent;
    public GameObject pool_prefab;

    /// <summary>
    /// The pool is created once; each Open that has unlocks refills it through Use_withList.
    /// </summary>
    private void Awake()
    {
        pool = new SimplePool<Sprite>(
            pool_prefab,
            pool_parent,
            false);
    }

    public void Open(int target_rank)
    {
        gameObject.SetActive(true);
        text_rank.text = target_rank.ToString();
        // The stat line receives the minimum and maximum fish level of the target rank.
        text_fish_stat.text = stringFormat.get_language("popup_rank_fish_stat", data.ins.setting.Get_lvMin(target_rank), data.ins.setting.Get_lvMax(target_rank));


        if (player.ins.dimension.is_base_dimension(false))
        {
            if (data.ins.rank_unlock_info.rank_contents_pair.ContainsKey(target_rank))
            {
                List<Sprite> icons = new List<Sprite>();
                List<RankUnlockObject> l = data.ins.rank_unlock_info.rank_contents_pair[target_rank];
                // Only the icons of the unlock objects are passed on to the cells.
                for (int i = 0, cnt = l.Count; i < cnt; i++)
                {
                    icons.Add(l[i].icon);
                }
                panel_contents.SetActive(true);
                pool.Use_withList(icons);
            }

            else
            {
                panel_contents.SetActive(false);
            }
        }

        else
        {
            panel_contents.SetActive(false);
        }
    }
}
