using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary> 농장(place_farm_000) 데이터 </summary>
public class data_farm {
    public enum Type {main, sub, gold, dock}

    /// <summary> 포탈 쿨타임 (초) </summary>
    public const double PORTAL_TIME_BASE = 30 * 60;
    /// <summary> 보상을 받을 수 있는 최소 시간 (초) </summary>
    public const double REWARD_TIME_MIN = 60;
    /// <summary> 보상이 쌓이는 최대 시간 (초) </summary>
    public const double REWARD_TIME_MAX_BASE = 4 * 60 * 60;
    /// <summary> 1초당 보상 배수 (물고기 한 마리 보상 기준) </summary>
    public const double REWARD_MULT_BASE = 0.02;

    public List<data_farm_element> elements {get; private set;}

    /// <summary> 종류별 제작 레벨 1당 능력치 </summary>
    public Dictionary<Type, float> status {get; private set;}

    public double portal_time_base {get {return PORTAL_TIME_BASE;}}
    public double reward_time_min {get {return REWARD_TIME_MIN;}}
    public double reward_time_max_base {get {return REWARD_TIME_MAX_BASE;}}
    public double reward_mult_base {get {return REWARD_MULT_BASE;}}

    public void LoadAll() {
        elements = Resources.LoadAll("SO/farm", typeof(data_farm_element)).Cast<data_farm_element>().ToList();

        // A new dictionary is built on each load, so Add cannot hit an existing key.
        status = new Dictionary<Type, float>();
        status.Add(Type.main, 0.05f);
        status.Add(Type.sub, 0.1f);
        status.Add(Type.gold, 0.1f);
        status.Add(Type.dock, 0.05f);
    }

    /// <summary> name : prefix(farm_)가 없는 이름 </summary>
    public data_farm_element Get_element(string name) {
        return elements.Where(element => element.name_withoutPrefix == name).FirstOrDefault();
    }

    /// <summary> 선택한 장식이 없을 때의 프리팹 </summary>
    public GameObject prefab_default(Type type) {
        // The path uses the enum name, e.g. Type.main gives "Prefab/farm/default_main". The result
        // is null when no such asset exists.
        return Resources.Load(string.Format("Prefab/farm/default_{0}", type.ToString()), typeof(GameObject)) as GameObject;
    }
}
