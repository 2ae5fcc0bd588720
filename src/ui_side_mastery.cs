using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class ui_side_mastery : MonoBehaviour
{
    public GameObject Panel;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }


    private void Refresh_UI()
    {
        player_currency_element t1 = player.ins.currency.Get_dic("cur_mastery");
        if (t1.num == 0 && data.ins.setting.mastery_need_rank > player.ins.character.base_rank) Panel.SetActive(false);
        else Panel.SetActive(true);
    }
}
