/*
 * Skill asset with its icon, mana and rank requirements, duration, multipliers and linked mastery.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class data_skill_element : ScriptableObject
{
    public Sprite icon;

    public ObscuredInt need_mana, need_rank;
    public ObscuredInt time;
    public ObscuredFloat mult;
	public data_mastery_element mastery;

	public ObscuredFloat boost_mult_base;
	public ObscuredFloat boost_mult;
    
    // Serialized

    public string name_withoutPrefix
	{
		// Removes every "skill_" occurrence from the asset name.
		get{ return this.name.Replace("skill_", string.Empty); }
	}
}
