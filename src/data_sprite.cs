/*
 * Preloads UI sprites from Resources Sprite into a dictionary: one per skin Type, one per fish
 * Type, and two fixed map icons.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> UI에서 쓰는 스프라이트 모음 </summary>
public class data_sprite {
    public Dictionary<string, Sprite> dic {get; private set;}

    public void Set_Dic() {
        dic = new Dictionary<string, Sprite>();

        foreach (data_skin.Type type in System.Enum.GetValues(typeof(data_skin.Type))) {
            // For example, Type.hat stores the key "skin_hat", loaded from "Sprite/skin_hat".
            Add("skin_" + type.ToString());
        }
        foreach (data_fish.Type type in System.Enum.GetValues(typeof(data_fish.Type))) {
            Add("text_" + type.ToString());
        }
        Add("map_charge_fish");
        Add("map_boss");
    }

    void Add(string key) {
        // Add throws on a duplicate key. A missing sprite is stored as null.
        dic.Add(key, Resources.Load<Sprite>("Sprite/" + key));
    }
}
