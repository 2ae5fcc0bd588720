/*
 * Shows the water object that matches the water quality setting and hides the other. It refreshes
 * at Start and on every Refresher.UI event.
 */
using UnityEngine;

public class anim_water : MonoBehaviour
{
    public enum Quality
    {
        low, high
    }

    public GameObject water_low;
    public GameObject water_high;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
    }

    private void Start()
    {
        Refresh_UI();
    }

    private void Refresh_UI()
    {
        water_low.SetActive(addon.ins.setting.water == Quality.low);
        water_high.SetActive(addon.ins.setting.water == Quality.high);
    }
}
