/*
 * One item that unlocks at a rank, as built by data_rank_unlock_info_holder: its kind, an icon,
 * and either an asset or a turret index.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class RankUnlockObject
{
    public enum Type
    {
        Place, Turret, Skill, Currency, Manual
    }
    // SO 데이터
    public Type type;
    public Object obj;
    [ConditionalEnumShowAttribute("type", Type.Turret)]
    public int turret_no;
    public Sprite icon;

    public RankUnlockObject(Type type, Object obj, Sprite icon){
        this.type = type;
        this.obj = obj;
        this.icon = icon;
    }
    /// <summary>
    /// Turret entries leave obj null, and the holder's log relies on that null to print turret_no
    /// instead.
    /// </summary>
    public RankUnlockObject(Type type, int turret_no, Sprite icon){
        this.type = type;
        this.turret_no = turret_no;
        this.icon = icon;
    }
    public RankUnlockObject(Type type, Sprite icon){
        this.type = type;
        this.icon = icon;
    }
};
