/*
 * Shows the helper panel only when the tip setting is 1 and a tutorial is pending, and shows that
 * tutorial on click.
 */
using UnityEngine;

public class ui_side_helper : MonoBehaviour
{
    public GameObject panel;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        panel.SetActive(addon.ins.setting.tip == 1 && game.ins.helper.tutorial_now != null);
    }

    public void Click()
    {
        game.ins.helper.Show_Tutorial();
    }
}
