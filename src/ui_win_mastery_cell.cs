/*
 * Pooled row for one level of a series mastery. It shows the level label, its text and an optional
 * tutorial button, and dims rows the player has not reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_mastery_cell : SimplePool_element<ui_win_mastery.MasteryLvPair> {
    public Text text_lv, text_info;
    public ui_button button_tutorial;
    public CanvasGroup canvasGroup;

    data_tutorial_element tutorial;

    public override void Instantiate() {
        // The index is zero-based, so it is shown plus one.
        text_lv.text = string.Format("<green>LV</green> <size=16>{0}</size>", Data.lv + 1);

        // The key pads the index to three digits, e.g. level index 2 gives info_<name>_002.
        text_info.text = stringFormat.get_language(string.Format("info_{0}_{1:000}", Data.mastery.name, Data.lv));

        tutorial = Data.mastery.Get_tutorial(Data.lv);
        if (tutorial != null) {
            button_tutorial.gameObject.SetActive(true);
        } else {
            button_tutorial.gameObject.SetActive(false);
        }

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
        if (Data.mastery != null) {
            // A row counts as reached only when the player's level is above its index. For
            // example, at level 2 rows 0 and 1 are shown in full and row 2 is shown at 30%
            // opacity.
            if (player.ins.mastery.dic[Data.mastery.name] <= Data.lv) {
                text_lv.GetComponent<Outline>().enabled = false;
                canvasGroup.alpha = 0.3f;
            } else {
                text_lv.GetComponent<Outline>().enabled = true;
                canvasGroup.alpha = 1f;
            }
        }
    }

    public void OnClick_tutorial() {
        if (tutorial != null) {
            ui.ins.popup.Add_tutorial(tutorial.name);
        }
    }
}
