/*
 * Shows one cell per quest the player is doing, sorted by info_type. Cells come from a pool that
 * is refilled each time the UI refresh event fires while this object is enabled. An up/down
 * indicator shows each frame when the list content is taller than its viewport.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ui_quest : MonoBehaviour
{
    public GameObject cell_prefab;
    public Transform cell_parent;
    public GameObject icon_updown;
    public ScrollRect scrollrect;
    /// <summary>
    /// Cells are created on demand and never destroyed; extra cells are only hidden.
    /// </summary>
    private List<ui_quest_cell> cell_pool = new List<ui_quest_cell>();

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        // Refreshes at once because the listener is removed while disabled, so refreshes fired in
        // that time are missed.
        if (player.isLoaded) Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }


    private void Refresh_UI()
    {
        List<data_quest_element> list = player.ins.quest.doing.OrderBy((KeyValuePair<data_quest_element, ObscuredInt> quest) => quest.Key.info_type).Select((KeyValuePair<data_quest_element, ObscuredInt> quest) => quest.Key).ToList();
        int count = list.Count();
        int cell_count = cell_pool.Count;
        // Loops up to the larger of quest count and pool size. With 3 quests and 5 cells, 3 are
        // shown and 2 hidden. With 5 quests and 3 cells, 2 cells are created first.
        for (int i = Mathf.Max(count, cell_count), j = 0; j < i; j++)
        {
            if (j >= cell_count)
            {
                GameObject obj = Instantiate(cell_prefab);
                obj.transform.SetParent(cell_parent, false);
                cell_pool.Add(obj.GetComponent<ui_quest_cell>());
                cell_count++;
            }

            if (j < count)
            {
                cell_pool[j].gameObject.SetActive(true);
                cell_pool[j].Refresh(list[j]);
            }
            else
            {
                cell_pool[j].gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        icon_updown.SetActive(scrollrect.content.rect.height > scrollrect.viewport.rect.height);
    }
}
