/*
 * Hides the mastery panel only while the player has no mastery currency and their base rank is
 * below the required rank.
 */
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
        if (player.ins.currency.Get_dic("cur_mastery").num == 0 && data.ins.setting.mastery_need_rank > player.ins.character.base_rank) Panel.SetActive(false);
        else Panel.SetActive(true);
    }
}
