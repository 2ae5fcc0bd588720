/*
 * Window whose two buttons start a cloud load for the current social id and a cloud save.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_daerisave : ui_win_base {
    public Button save_button, load_button;

    public void cloud_load_clicked() {
        addon.ins.ralvaren.Cloud_Load_Warn(addon.ins.social.id);
    }
    public void cloud_save_clicked() {
        addon.ins.ralvaren.Cloud_Save_Warn();
    }
}
