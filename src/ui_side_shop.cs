using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the shop window on click. Outside tester mode it marks the daily icon when a daily or VIP
/// daily reward can be claimed.
/// </summary>
public class ui_side_shop : MonoBehaviour
{
    public GameObject icon_daily_new;
    public GameObject win_shop;

    private void OnEnable()
    {
        Refresher.UI.AddListener(Refresh_UI);
        if (player.isLoaded) Refresh_UI();
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        // In tester mode the icon keeps whatever state it already has.
        if (!Main.ins.BuildOptions.TesterMod) icon_daily_new.SetActive(player.ins.www.can_daily_reward || player.ins.www.can_daily_vip_reward);
    }

    public void OnClick()
    {
        win_shop.SetActive(true);
    }
}
