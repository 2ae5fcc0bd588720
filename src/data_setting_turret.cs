/*
 * Per-turret tuning stored in data_setting.turret; gold_need multiplies the shared gold curve by
 * this turret's own exponential factor.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class data_setting_turret
{
    public ObscuredFloat attack_term; // 공격딜레이
    public ObscuredInt attack_split; // 동시 몇마리까지 공격할 수 있는지.

    public ObscuredFloat dps_base, dps_mult;
    public ObscuredInt need_rank;

    public ObscuredFloat gold_base, gold_mult; // 작살 구매 비용
    public double gold_need(int lv){return data.ins.setting.Get_gold (lv) * (gold_base * Mathf.Pow (gold_mult, lv));}

    public data_enhance_element enhance;
    
    public Sprite icon;

    /// <summary>
    /// Index of this instance in data_setting.turret, or -1 when it is not in that array.
    /// </summary>
    public int no
    {
        get { return System.Array.IndexOf(data.ins.setting.turret, this); }
    }
}
