/*
 * Relic asset holding its level cap, rank requirement, cost growth and stat multiplier.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class data_relic_element : ScriptableObject
{
    public string info;

    public ObscuredInt lv_max;
    public ObscuredInt need_rank;

    public ObscuredInt need_base;
    public ObscuredFloat need_mult;
    
    public ObscuredFloat stat_mult;
    public ItemNumPair needItem;

    public Sprite icon;

    public int Get_needNum(int lv_now)
    {
        // Cost grows geometrically and rounds up: base 10 and mult 1.5 at level 2 give 10 × 2.25 =
        // 22.5, so 23.
        return (int)System.Math.Ceiling((int)need_base * System.Math.Pow((double)need_mult, lv_now));
    }
    public string name_withoutPrefix
    {
        get { return this.name.Replace("relic_", string.Empty);}
    }
}
