/*
 * Shows essence visibility, a farm charge bar with a glow, and buttons for amber and farm rewards.
 * Essence visibility is redrawn on each broadcast UI refresh. The farm bar and glow are polled
 * every frame in Update instead of waiting for that broadcast.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityTemplateProjects;

public class ui_bottom_page_amber : ui_win_base
{
    public GameObject obj_essence;
    public Image img_farm;
    public Image img_farm_glow;

    private void OnEnable()
    {
        // Subscribes first, then draws at once only if player data is already loaded; otherwise
        // the first broadcast refresh fills the page.
        Refresher.UI.AddListener(Refresh_UI);

        if (player.isLoaded) { Refresh_UI(); }
    }

    private void OnDisable()
    {
        Refresher.UI.RemoveListener(Refresh_UI);
    }

    private void Refresh_UI()
    {
        obj_essence.SetActive(player.ins.currency.essence.element.check_currency_unlocked());
    }

    private void Update()
    {
        // The division happens before the float cast, so 30 seconds needed of a 60 second maximum
        // gives a fill of 0.5.
        img_farm.fillAmount = (float)(player.ins.farm.reward_time_need / player.ins.farm.reward_time_max);
        img_farm_glow.gameObject.SetActive(player.ins.farm.reward_isFull);
    }

    public void Click_Amber()
    {
        ui.ins.alert.alert("alert_print", true, $"<quad class=\"amber\"> {player.ins.currency.amber.num:n0}");
    }

    public void Click_Farm()
    {
        // The reward is claimed only when reward_canGet is true, with the farm image position
        // passed along; otherwise a no-charge alert is shown.
        if (player.ins.farm.reward_canGet) player.ins.farm.Get_reward(img_farm.transform.position, false);
        else ui.ins.alert.alert("alert_no_charge", true);
    }
}
