/*
 * Lays the inventory onto a fixed set of child cells, looked up once and cached. Cells before the
 * item count show items, cells up to size_max show empty slots, and any cells beyond that are
 * hidden. The autolock toggle appears only while sonar is enabled. Buttons sell everything or open
 * the inventory tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_inven : MonoBehaviour
{
    public GameObject ui_bottom_sub;
    public Transform pos_sellAll;
    public Toggle toggle_autolock;

    private ui_bottom_page_inven_cell[] _cells;
    /// <summary>
    /// The lookup runs on first access and is cached. The default GetComponentsInChildren skips
    /// inactive children, so the cache holds only the cells active at that moment.
    /// </summary>
    private ui_bottom_page_inven_cell[] cells
    {
        get
        {
            if (_cells == null)
            {
                _cells = GetComponentsInChildren<ui_bottom_page_inven_cell>();
            }

            return _cells;
        }
    }

    #region

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh);

        if (player.isLoaded) { Refresh(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh);
    }
    #endregion

    #region REFRESH
    private void Refresh()
    {
        int cell_num = cells.Length;
        int item_num = player.ins.inven.item_list.Count;
        int inven_num = player.ins.inven.size_max;

        // With 30 cells, 12 items and size_max 20: cells 0–11 show items, 12–19 are empty slots,
        // and 20–29 are hidden. Items past the cell count are not drawn.
        for (int i = 0; i < cell_num; i++)
        {
            if (i < item_num)
            {
                cells[i].gameObject.SetActive(true);
                cells[i].Refresh(player.ins.inven.item_list[i]);
            }

            else if (i < inven_num)
            {
                cells[i].gameObject.SetActive(true);
                cells[i].Refresh(null);
            }

            else
            {
                cells[i].gameObject.SetActive(false);
            }
        }

        toggle_autolock.gameObject.SetActive(player.ins.status.sonar_enabled);
        toggle_autolock.isOn = player.ins.inven.autolock;
    }
    #endregion

    #region BUTTON
    public void button_SellAll()
    {
        player.ins.inven.Sell_All_Button_Clicked(pos_sellAll.position, false);
    }

    public void button_tutorial()
    {
        ui.ins.popup.Add_tutorial("tutorial_inven");
    }

    public void On_Toogle_autolock()
    {
        // The method acts only when the toggle differs from the stored flag. A change that merely
        // mirrors the stored value, such as Refresh writing isOn, plays no sound.
        if (toggle_autolock.isOn != player.ins.inven.autolock)
        {
            sound.ins.Play_Sfx("sfx_pop_neg");
            player.ins.inven.autolock = toggle_autolock.isOn;
        }

    }
    #endregion
}
