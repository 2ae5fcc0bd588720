/*
 * Loads a cloud save for a typed user id, prefilled with the current social id on enable; empty
 * input is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_win_daerisave_testerLoad : ui_win_base {
    public InputField inputfield_userid;

    private void OnEnable() {
        inputfield_userid.text = addon.ins.social.id;
    }
    public void Submit() {
        if (string.IsNullOrEmpty(inputfield_userid.text)) return;

        addon.ins.ralvaren.Cloud_Load_Warn(inputfield_userid.text);
    }
}
