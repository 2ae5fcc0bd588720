/*
 * Shows the record new-icon whenever a record reward can be claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ui_side_record : MonoBehaviour
{
    public GameObject icon_new;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }


    private void Refresh_UI()
    {
        icon_new.SetActive(player.ins.record.Has_Can_reward);
    }
}
