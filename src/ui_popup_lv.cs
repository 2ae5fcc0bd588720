/*
 * Shows a level-up popup with the new level and the base damage change from the previous level to
 * it; for lv 5 the line reads base dps of level 4 → level 5, as big numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using Candlelight.UI;

public class ui_popup_lv : MonoBehaviour
{
    public HyperText text_lv;
    public HyperText text_dmg;

    public void Open(int lv)
    {
        gameObject.SetActive(true);

        text_lv.text = lv.ToString();
        text_dmg.text = string.Format("{0} → {1}", stringFormat.bigNum_toString( data.ins.setting.Get_dps_base(lv-1)) , stringFormat.bigNum_toString(data.ins.setting.Get_dps_base(lv)));
    }
}
