/*
 * Panel for the parallel-dimension door. It shows the highest cleared dimension, an amber
 * multiplier derived from it, and the current or available difficulty. Refresh_UI shows exactly
 * one of three buttons: open while the door is closed, close at difficulty 1, and downgrade above
 * it. Each click handler checks that same state again before asking for confirmation through a
 * warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_parallel : ui_win_base {
    public Text text_difficulty_now;
    public Text text_difficulty_record;
    public Text text_amberMult;

    public ui_button button_open;
    public ui_button button_close;
    public ui_button button_downgrade;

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
        // The multiplier is 100 per cleared dimension, e.g. 3 cleared dimensions give 300.
        float amber_mult = (player.ins.dimension.highest_cleared_dimension) * 100.0f;
        int dimension_level = player.ins.dimension.highest_cleared_dimension;

        text_difficulty_record.text = stringFormat.get_language("win_parallel_difficulty_record", dimension_level);
        text_amberMult.text = stringFormat.get_language("win_parallel_amberMult", amber_mult);
        // With the door closed the panel shows the highest difficulty that can be opened; with the
        // door open it shows the difficulty in use.
        if (!player.ins.dimension.dimension_door_active) { 
            text_difficulty_now.text = player.ins.dimension.max_possible_difficulty.ToString();

            button_open.gameObject.SetActive(true);
            button_close.gameObject.SetActive(false);
            button_downgrade.gameObject.SetActive(false);
        } 
        else {
            text_difficulty_now.text = player.ins.dimension.current_dimension_difficulty.ToString();
            if (player.ins.dimension.current_dimension_difficulty == 1) {
                button_open.gameObject.SetActive(false);
                button_close.gameObject.SetActive(true);
                button_downgrade.gameObject.SetActive(false);
            } else {
                button_open.gameObject.SetActive(false);
                button_close.gameObject.SetActive(false);
                button_downgrade.gameObject.SetActive(true);
            }
        }
    }

    public void OnClick_Open() {
        if (player.ins.dimension.dimension_door_active)
            return;

        ui.ins.warning.Add("warning_dimension_open", "continue", "cancel", player.ins.dimension.open_portal);

        Refresher.UI.Invoke();
    }

    public void OnClick_Close() {
        if (!player.ins.dimension.dimension_door_active)
            return;
        // Closing is allowed only at difficulty 1; any higher difficulty goes through downgrade
        // instead.
        if (player.ins.dimension.current_dimension_difficulty != 1)
            return;

        ui.ins.warning.Add("warning_dimension_close", "continue", "cancel", player.ins.dimension.close_portal);

        Refresher.UI.Invoke();
    }

    public void OnClick_Downgrade() {
        if (!player.ins.dimension.dimension_door_active)
            return;
        if (player.ins.dimension.current_dimension_difficulty <= 1)
            return;

        // Goes one step down, kept between 1 and the maximum. For example, current 5 with max 10
        // asks for 4, and current 5 with max 3 asks for 3.
        int desired_diff = player.ins.dimension.current_dimension_difficulty - 1;
        desired_diff = Mathf.Clamp(desired_diff, 1, player.ins.dimension.max_possible_difficulty);

        // The chosen difficulty is passed to the warning along with the lower_difficulty action.
        ui.ins.warning.Add("warning_dimension_downgrade", "continue", "cancel", player.ins.dimension.lower_difficulty, desired_diff);

        Refresher.UI.Invoke();
    }

}
