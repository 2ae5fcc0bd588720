/*
 * Shows or hides a column of notice buttons on each UI refresh while enabled. It uses connection
 * state, update state and the player's pending rewards. The connect button retries the server
 * connection, then stays non-interactable for a ten-second cooldown counted down in LateUpdate.
 * Other handlers open the market after a warning or portal the ship to the other dimension, and an
 * up/down indicator shows when the list overflows its viewport.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_notice : MonoBehaviour
{
    public Button button_connect;
    public GameObject button_version;
    public GameObject button_event;
    public GameObject button_shop;
    public GameObject button_mail;
    public GameObject button_quest;
    public GameObject button_record;
    public GameObject button_legend;
    public GameObject button_parallel;
    public GameObject button_ads;
    public Image img_parallel_isDone;
    private float cooltime;
    public ScrollRect scrollrect;
    public GameObject icon_updown;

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
        button_version.SetActive(addon.ins.www.updateState != addon_www.UpdateState.none);
        button_connect.gameObject.SetActive(!addon.ins.www.isConnected);
        // The legend button takes its rank requirement from the amber setting and also needs some
        // trace.
        button_legend.SetActive(player.ins.currency.trace.num > 0 && !(player.ins.character.base_rank < data.ins.setting.amber_need_rank));
        // The shop is hidden during a hard update or while offline.
        button_shop.SetActive(addon.ins.www.updateState != addon_www.UpdateState.hard && addon.ins.www.isConnected);
        button_event.SetActive(addon.ins.www.events.Count >= 1);
        button_mail.SetActive(player.ins.mail.list.Count > 0);
        button_quest.SetActive(player.ins.quest_group.Has_completedGroup());
        button_record.SetActive(player.ins.record.Has_Can_reward);
        button_parallel.SetActive(!player.ins.dimension.is_base_dimension());
        img_parallel_isDone.gameObject.SetActive(player.ins.character.rank >= 40);
        button_ads.SetActive(player.ins.www.Can_Get_Ads());
    }

    private void LateUpdate()
    {
        // Interactability is only updated while disconnected; once connected, the next refresh
        // hides the button.
        if (!addon.ins.www.isConnected) button_connect.interactable = cooltime <= 0;
        if (cooltime > 0) cooltime -= Time.deltaTime;
    }

    public void Need_Version()
    {
        ui.ins.warning.Add("warning_addon_www_version", "continue", "cancel", () => { addon.ins.url.Open_Market(); });
    }

    public void Click_Connect()
    {
        addon.ins.www.Connect(true, true);
        cooltime = 10;
    }

    public void Click_parallel()
    {
        player.ins.ship.Portal(player.ins.dimension.solid_other_dimension);
    }

    private void Update()
    {
        icon_updown.SetActive(scrollrect.content.rect.height > scrollrect.viewport.rect.height);
    }
}
