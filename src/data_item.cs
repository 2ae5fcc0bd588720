/*
 * Loads item assets from SO/item and finds one by full asset name or by the name with "item_"
 * removed. It returns null for an empty or null name or when nothing matches. An item's reward
 * total adds up the num of each currency pair it grants.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class data_item {
    public List<data_item_element> list {get; private set;}

    public void Load() {
        list = Resources.LoadAll("SO/item", typeof(data_item_element)).Cast<data_item_element>().ToList();
    }

    public data_item_element Get_element(string name, bool withPrefix) {
        if (string.IsNullOrEmpty(name)) return null;

        if (withPrefix) return list.Where(item => item.name == name).FirstOrDefault();
        // name_noPrefix removes every "item_" occurrence in the name, not only a leading one.
        return list.Where(item => item.name_noPrefix == name).FirstOrDefault();
    }
}

[System.Serializable]
public class data_item_element : ScriptableObject {
    public const string PREFIX = "item_";
    public string name_noPrefix {get {return name.Replace(PREFIX, string.Empty);}}


    public Sprite icon;

    /// <summary>
    /// 아이템을 사용했을 때 받는 보상.
    /// </summary>
    public List<CurNumPair> reward;
    public double Get_Reward_NumSum
    {
        get
        {
            // An empty reward list returns 0, which the loop alone would also give.
            if (reward.Count == 0)
                return 0;
            else             
            {
                double result = 0;               
                     
                foreach (var re in reward)
                    result += re.num;

                return result;
            }
        }
    }

    /// <summary>
    /// 이 아이템이 다중 소지가 가능한지.
    /// </summary>
    public ObscuredBool stackable;
}
