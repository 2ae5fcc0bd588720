/*
 * Lets the player collapse the right event panel. While collapsed, a new icon lights when a reward
 * or item is waiting: daily, mail, legend place, ad, a parallel dimension at rank 40 or more, a
 * completed quest group or a record reward.
 */
using UnityEngine;

public class ui_side_right : MonoBehaviour
{
    public GameObject panel_event;
    public GameObject button_mgn;
    public GameObject icon_isOn;
    public GameObject icon_isOff;
    public GameObject icon_isOff_new;
    public bool On { get; private set; }

    private void Start()
    {
        Refresher.UI.AddListener(Refresh_UI);
        On = true;
    }

    private void Refresh_UI()
    {
        if (player.isLoaded)
        {
            // The panel and management button need base rank above 0 and change only once the
            // player is loaded; the on/off icons update regardless.
            panel_event.SetActive(On && player.ins.character.base_rank > 0);
            button_mgn.SetActive(player.ins.character.base_rank > 0);
        }
        icon_isOn.SetActive(On);
        icon_isOff.SetActive(!On);
        if (!On)
        {
            bool parallel_isDone = !player.ins.dimension.is_base_dimension() && player.ins.character.rank >= 40;
            icon_isOff_new.SetActive(player.ins.www.can_daily_reward
                || player.ins.www.can_daily_vip_reward
                || player.ins.mail.list.Count > 0
                || player.ins.place.place_legend != null
                || player.ins.www.Can_Get_Ads()
                || parallel_isDone
            || player.ins.quest_group.Has_completedGroup()
            || player.ins.record.Has_Can_reward);
        }
    }

    public void OnOff()
    {
        On = !On;
        Refresher.UI.Invoke();
    }
}
