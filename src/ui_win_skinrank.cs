/*
 * Lists owned gem-priced skins that can still rank up, cheapest upgrade first. A toggle chooses
 * between every such skin and only the cheapest per type. Cells are created on demand and kept for
 * reuse. The list redraws on enable once the player is loaded, on Refresher.UI broadcasts, and
 * when the toggle changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_skinrank : ui_win_base {
    public GameObject cell_prefab;
    public Transform cell_parent;
    public Text text_gem;
    public GameObject obj_scrollRect;
    public GameObject obj_noSkin;
    public Toggle toggle_filter;

    private List<ui_win_skinrank_cell> cells = new List<ui_win_skinrank_cell>();

    void OnEnable () {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    private void OnDisable () {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    void Refresh_UI () {
        text_gem.text = string.Format("{0} : {1}", stringFormat.get_language("own"), data.ins.currecny.gem.toStringFormat(player.ins.currency.gem.num, true));

        // Keeps owned skins below rank_max whose price is in gems, sorted ascending by the upgrade
        // cost at their current rank.
        List<data_skin_element> list = data.ins.skin.list.Where(s => player.ins.skin.dic[s.type].Contains(s) && player.ins.skin.Get_Rank(s) < s.rank_max && s.price.currency == data.ins.currecny.gem).OrderBy(s => s.price_upgrade(player.ins.skin.Get_Rank(s)).num).ToList();

        // With the toggle off, only the first entry per type in the sorted list (the cheapest) is
        // kept, ordered by enum value.
        if (!toggle_filter.isOn) {
            List<data_skin_element> cheapest_per_type = new List<data_skin_element>();
            foreach (data_skin.Type type in System.Enum.GetValues(typeof(data_skin.Type))) {
                data_skin_element el = list.Where(skin => skin.type == type).FirstOrDefault();
                if (el != null) {
                    cheapest_per_type.Add(el);
                }
            }

            list = cheapest_per_type;
        }

        int listMax = list.Count;
        int max = cells.Count;

        if (listMax > 0) {
            obj_scrollRect.SetActive(true);
            obj_noSkin.SetActive(false);

            // Cells are never destroyed: extra ones are hidden and missing ones are instantiated,
            // with max raised so indexing stays in step with cells.Count. E.g. 5 cells and 3 items
            // show cells 0 to 2 and hide 3 and 4; 7 items add two cells.
            for (int i = 0, count = Mathf.Max(listMax, max); i < count; i++) {

                if (i >= max) {
                    GameObject cell = Instantiate(cell_prefab);
                    cell.transform.SetParent(cell_parent, false);
                    cells.Add(cell.GetComponent<ui_win_skinrank_cell>());

                    max++;
                }

                if (i < listMax) {
                    cells[i].gameObject.SetActive(true);
                    cells[i].Refresh(list[i]);
                } else {
                    cells[i].gameObject.SetActive(false);
                }
            }
        } else {
            // With nothing to upgrade, the scroll area is swapped for the no-skin notice; existing
            // cells are left as they are.
            obj_scrollRect.SetActive(false);
            obj_noSkin.SetActive(true);
        }
    }

    public void OnClick_Tutorial () {
        ui.ins.popup.Add_tutorial("tutorial_skinrank");
    }

    public void Click_toggle_filter () {
        Refresh_UI();
    }
}
