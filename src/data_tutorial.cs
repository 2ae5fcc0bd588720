using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_tutorial {
    public Dictionary<string, data_tutorial_element> dic {get; private set;}

    public void Set_Dic() {
        Object[] array = Resources.LoadAll("SO/tutorial", typeof(data_tutorial_element));

        dic = new Dictionary<string, data_tutorial_element>();

        foreach (data_tutorial_element element in array) {
            if (!dic.ContainsKey(element.name))
                dic.Add(element.name, element);
        }
    }

    /// <summary> code : 튜토리얼 이름. 페이지들을 자식으로 가진 프리팹, 없으면 null </summary>
    public GameObject Get_Dic(string code) {
        // Returns null both for an unknown code and for an element whose prefab is unset.
        if (dic.ContainsKey(code))
            return dic[code].prefab;
        return null;
    }

    /// <summary> 이 rank에 도달했을 때 보여줄 튜토리얼들 </summary>
    public List<data_tutorial_element> Get_Reached_Rank_Tutorial(int rank) {
        // Matches rank exactly, so elements left at -1 never come back for a real rank. Sorting by
        // name fixes the order in which they are shown.
        return dic.Values.Where(element => element.reached_rank == rank).OrderBy(element => element.name).ToList();
    }
}
