/*
 * Builds the mastery list on each UI broadcast from every entry in data.ins.mastery.dic, split by
 * whether the player's base rank reaches need_rank. With show-all on, unlocked entries come first
 * in dictionary order, followed by locked ones sorted by need_rank. With it off, only unlocked
 * entries still below lv_max are pooled. Clicking the toggle just broadcasts a refresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_mastery : MonoBehaviour
{
    public GameObject cell_prefab;
    public Transform cell_parent;
    public SimplePool<data_mastery_element> pool;
    public Toggle toggle_showAll;
    public bool showAll { get { return toggle_showAll.isOn; } }

    #region UNITY STANDARD
    void Awake()
    {
        pool = new SimplePool<data_mastery_element>(cell_prefab, cell_parent, false);
    }

    void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded) { Refresh_UI(); }
    }

    void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }
    #endregion

    private void Refresh_UI()
    {
        List<data_mastery_element> list_total = data.ins.mastery.dic.Values.ToList();
        List<data_mastery_element> list_active = new List<data_mastery_element>();
        List<data_mastery_element> list_disabled = new List<data_mastery_element>();

        int count = list_total.Count;
        for (int i = 0; i < count; i++) //리스트 구분
        {
            data_mastery_element item = list_total[i];
            if ((int)player.ins.character.base_rank >= item.need_rank)
            {
                list_active.Add(item);
            }

            else
            {
                list_disabled.Add(item);
            }
        }

        // list_total is reused as the output list, so it is cleared before refilling.
        list_total.Clear();

        // At base rank 5 with entries A (need 1), B (need 8) and C (need 6), show-all gives A, C,
        // B. Hidden mode gives only A, and only if A is not maxed.
        if (showAll)
        {
            list_total.AddRange(list_active);
            list_total.AddRange(list_disabled.OrderBy(m => m.need_rank));
        }

        else
        {
            // Maxed entries are dropped only in this mode. A mastery at level 5 with lv_max 5
            // disappears.
            list_active.RemoveAll(m => (int)player.ins.mastery.dic[m.name] >= m.lv_max);

            list_total.AddRange(list_active);
        }

        pool.Use_withList(list_total);
    }

    public void OnClick_Toggle()
    {
        Refresher.UI.Invoke();
    }

    public void OnClick_Tutorial()
    {
        ui.ins.popup.Add_tutorial("tutorial_mastery");
    }
}
