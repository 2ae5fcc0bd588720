/*
 * Opens the save window on click, or its tester-load variant when tester mode is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_button_savedata : MonoBehaviour
{
    public void OnClick()
    {
        if (Main.ins.BuildOptions.TesterMod) ui.ins.window.Open("win_ralvarenSave_testerLoad");
        else ui.ins.window.Open("win_ralvarenSave");
    }
}
