using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class data_mastery {
    public Dictionary<string, data_mastery_element> dic {get; private set;}

    public void Set_Dic() {
        UnityEngine.Object[] array = Resources.LoadAll("SO/mastery", typeof(data_mastery_element));

        dic = new Dictionary<string, data_mastery_element>();

        foreach (data_mastery_element element in array) {
            if (!dic.ContainsKey(element.name))
                dic.Add(element.name, element);
        }

        /* 오름차순으로 저장*/
        dic = dic.OrderBy(item => item.Value.order).ToDictionary(v => v.Key, v => v.Value);
        
    }
}
    

[System.Serializable]
public class data_mastery_element : ScriptableObject {
    [System.Serializable]
    public struct level {
        public ObscuredInt price;
        public data_tutorial_element tutorial;
    }

    /// <summary> mastery ui상에서 나오는 스킬 별 icon </summary>
    public Sprite icon;

    public level[] levels;

    /// <summary> 낮은 order인 element부터 mastery_ui에 등록되어 표시됨 </summary>
    public int order;
    public int need_rank;
    /// <summary>
    /// 다음 단계 레벨(lv_now + 1)로 올리면 누출되는 튜토리얼.
    /// Q. 근데 다음 단계로 갈때, 반드시 구입을 해야하는가? 아니다. 
    /// 596번째줄 mastery_upgrade -> 610번째줄 update_ui가 호출되면서 구입했으면 다음단계 튜토리얼, 아니면 현재 단계 튜토리얼을 출력한다.
    /// </summary>
    public data_tutorial_element tutorial;
    public data_tutorial_element Get_tutorial(int lv_now) {
        // An lv_now at or past the last level gives null. A level without its own tutorial falls
        // back to the shared tutorial.
        if (levels.Length > lv_now) {
            if (levels[lv_now].tutorial != null) return levels[lv_now].tutorial;
            return tutorial;
        }
        return null;
    }

    
    public bool isSeriesLevel;
    /// <summary>
    /// Equal to the number of levels, so valid lv_now indices run from 0 to lv_max - 1.
    /// </summary>
    public int lv_max {get {return levels.Length;}}
}
