/*
 * Lists the fish of one selected type that pass the dimension check, as a grid of cells, and
 * disables the tab button for the selected type. The parent keeps a growing list of cell
 * instances: Refresh_UI creates only the missing cells, hides the surplus ones and rebinds the
 * rest. Each cell shows either a locked slot or the caught count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ui_win_rewards_fish : MonoBehaviour {
    public Button[] buttons;

    public GameObject cell_prefab;
    public Transform cell_parent;

    data_fish.Type type;
    List<ui_win_rewards_fish_cell> cells = new List<ui_win_rewards_fish_cell>();

    void OnEnable() {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) {
            Refresh_UI();
        }
    }
    void OnDisable() {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    public void Set_Type(data_fish.Type type) {
        this.type = type;

        sound.ins.Play_Sfx("sfx_paper_pos");

        Refresh_UI();
    }

    /// <summary>
    /// Int overload for UI button events; the value is cast straight to the enum.
    /// </summary>
    public void Set_Type(int num) {
        Set_Type((data_fish.Type)num);
    }

    void Refresh_UI() {
        int num = (int)type;
        for (int i = 0, imax = buttons.Length; i < imax; i++) {
            // Button i stands for the enum value numbered i, so the buttons must be in enum order.
            buttons[i].interactable = !(num == i);
        }

        List<data_fish_element> fishes = data.ins.fish.list.Where(fish => fish.type == type && fish.resides_in_right_dimension).ToList();

        int preNum = cells.Count;
        int nowNum = fishes.Count;
        // Cells are never destroyed. For example, 5 cells and 3 fish hide cells 3 and 4, while 3
        // cells and 5 fish add 2 new cells.
        if (nowNum > preNum) {
            for (int i = 0; i < nowNum - preNum; i++) {
                GameObject cell = Instantiate(cell_prefab); 
                cell.transform.SetParent(cell_parent, false);

                cells.Add(cell.GetComponent<ui_win_rewards_fish_cell>());
            }
        } else if (nowNum < preNum) {
            for (int i = nowNum; i < preNum; i++) {
                cells[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < nowNum; i++) {
            cells[i].gameObject.SetActive(true);
            cells[i].Refresh(fishes[i]);
        }
    }
}

public class ui_win_rewards_fish_cell : MonoBehaviour {
    data_fish_element fish;
    public Candlelight.UI.HyperText text_lv;
    public Image img_icon;
    public GameObject img_locked;

    public void Refresh(data_fish_element fish) {
        this.fish = fish;

        img_icon.sprite = data.ins.fish.dic[fish.name].icon;
        // A missing entry or a count of 0 or less counts as not caught and disables the button.
        if (!player.ins.fish.dic.ContainsKey(fish) || player.ins.fish.dic[fish] <= 0) {
            img_icon.gameObject.SetActive(false);
            img_locked.SetActive(true);

            GetComponent<ui_button>().interactable = false;
            text_lv.text = string.Empty;
        } else {
            img_icon.gameObject.SetActive(true);
            img_locked.SetActive(false);

            GetComponent<ui_button>().interactable = true;
            text_lv.text = string.Format("<quad class=\"lv\"> {0}", player.ins.fish.dic[fish]);
        }
    }

    /// <summary>
    /// Reads the count directly and relies on the button being disabled for fish the player lacks.
    /// </summary>
    public void OnClick() {
        ui.ins.popup.Add_Fish(fish, ui_popup.State.none, player.ins.fish.dic[fish]);
    }
}
