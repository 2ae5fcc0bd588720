using System.Collections.Generic;
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class data_fish {
    public enum Type {
        nor, 
        rare, 
        boss, 
        legend, 
        hidden,
        infinite}

    /// <summary>이벤트로 로드되지 않는, 고유(무한어-unique라는 의미로 이름 정했다big_boss)에 쓰이는 list</summary>
    public List<data_fish_element> list;

    public Dictionary<string, data_fish_element> dic {get; protected set;}

    public void Set_Dic() {
        UnityEngine.Object[] array = Resources.LoadAll("SO/fish", typeof(data_fish_element));

        list = new List<data_fish_element>();
        dic = new Dictionary<string, data_fish_element>();

        foreach (data_fish_element element in array) {
            // Assets flagged prevent_load go into neither list nor dic.
            if (element.prevent_load) continue;
            list.Add(element);
            // Every kept element goes into list, duplicates included. For dic, a duplicate name
            // keeps the first element loaded.
            if (!dic.ContainsKey(element.name)) 
                dic.Add(element.name, element);
        }
    }
}

[Serializable]
public class data_fish_element : ScriptableObject {
    public ObscuredBool prevent_load = false;
    public ObscuredInt rank_min;
    public data_fish.Type type;
    /// <summary> 시간의 배수 </summary>
    public ObscuredFloat time_mult = 1;
    /// <summary>출현해야하는 place element</summary>
    public data_place_element_field need_place;
    /// <summary>
    /// 출현해야하는 차원축
    /// </summary>
    public Dimension_Type appear_dimension;
    /// <summary>
    /// 가짜 각성 상태로도
    /// </summary>
    public ObscuredBool deceived_by_fake_dimension;

    /// <summary>
    /// 등장 컷씬, null일 경우 컷씬 없이 바로 낚시 시작.
    /// </summary>
    public data_cutscene_element cutscene;
    /// <summary>
    /// 보상으로 주는 아이템.
    /// </summary>
    public data_item_element reward_item;

    /// <summary>
    /// 이 물고기가 나왔을 때 나올 배경음.
    /// </summary>
    public AudioClip bgm;

    /// <summary>
    /// Google Play Games 도전과제 식별자
    /// </summary>
    public ObscuredString gpgs_acheivement;
    /// <summary>
    /// Game Center 도전 과제 식별자
    /// </summary>
    public ObscuredString gc_acheivement;

    /// <summary> 낚시 성공 시, 받는 시간 기본 값. 물고기의 종류에 따라 다름. </summary>
    public float time {
        // The base seconds depend on type, then are scaled by time_mult and floored. For example,
        // rare with time_mult 1.5 gives FloorToInt(22.5) = 22. The hidden type falls to the
        // default base of 10.
        get {
            switch (type) {
                case data_fish.Type.nor:
                    return Mathf.FloorToInt(10 * time_mult);
                case data_fish.Type.rare:
                    return Mathf.FloorToInt(15 * time_mult);
                case data_fish.Type.boss:
                    return Mathf.FloorToInt(20 * time_mult);
                case data_fish.Type.legend:
                    return Mathf.FloorToInt(30 * time_mult);
                case data_fish.Type.infinite:
                    return Mathf.FloorToInt(30 * time_mult);
                default:
                    return Mathf.FloorToInt(10 * time_mult);
            }
        }
    }

    /// <summary>
    /// Each access calls Resources.Load again, using the type folder and the full asset name. If
    /// the asset is missing, the result is null.
    /// </summary>
    public GameObject prefab {get {return Resources.Load(string.Format("Prefab/fish/{0}/{1}",type.ToString(),name), typeof(GameObject)) as GameObject;}}
    public Sprite icon {get {return Resources.Load(string.Format("Icon/fish/{0}/{1}",type.ToString(),name), typeof(Sprite)) as Sprite;}}
    public Sprite icon_big {get {return Resources.Load(string.Format("Res/fish/{0}/{1}",type.ToString(),name), typeof(Sprite)) as Sprite;}}

    public string PREFIX {get {return string.Format("fish_{0}_", type.ToString());}}
    /// <summary>
    /// Replace removes "fish_&lt;type&gt;_" anywhere in the name, so the asset name must use the
    /// prefix of its current type.
    /// </summary>
    public string name_noPrefix {get {return name.Replace(PREFIX, string.Empty);}}

    public bool resides_in_right_dimension {
        get {
            return player.ins.dimension.is_in_target_dimension(appear_dimension, deceived_by_fake_dimension);
        }
    }
}
