/*
 * Loads NPC assets from SO/npc into a list and a name-keyed dictionary. The first asset of each
 * name wins, and unknown names return null. Each NPC finds its dialogue by scanning the keys of
 * stringFormat.lang_json for ones shaped as its name, then a numeric rank, then more parts. It
 * caches those keys and returns the ones up to a given rank, sorted by key string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class data_npc {
    public List<data_npc_element> list;
    public Dictionary<string, data_npc_element> dic {get; protected set;}


    public void Set_Dic() {
        UnityEngine.Object[] array = Resources.LoadAll("SO/npc", typeof(data_npc_element));

        list = new List<data_npc_element>();
        dic = new Dictionary<string, data_npc_element>();

        foreach (data_npc_element element in array) {
            list.Add(element);
            if (!dic.ContainsKey(element.name)) 
                dic.Add(element.name, element);
        }
    }

    public data_npc_element Get_Dic(string name) {
        if (dic.ContainsKey(name))
            return dic[name];
        return null;
    }

    public data_npc_element Get_Default {
        get {return Get_Dic("npc_default");}
    }
}

[System.Serializable]
public class data_npc_element : ScriptableObject {
    public Sprite icon_small {get {return Resources.Load(icon_small_load_path, typeof(Sprite)) as Sprite;}}
    public Sprite icon_big {get {return Resources.Load(icon_big_load_path, typeof(Sprite)) as Sprite;}}
    
    public string icon_small_load_path {get {return string.Format("Icon/npc/small/{0}",name);}}
    public string icon_big_load_path {get {return string.Format("Icon/npc/big/{0}",name);}}


    [System.NonSerialized]
    private List<string> _dialogue_id_list;
    private List<string> dialogue_id_list {
        get {
            // An empty cache is also rebuilt, so an NPC with no matching keys rescans the whole
            // language table on every read.
            if (_dialogue_id_list == null || _dialogue_id_list.Count == 0) {
                _dialogue_id_list = new List<string>();

                foreach (string key in stringFormat.lang_json.Keys) {
                    if (validity_check(key, name)) {
                        _dialogue_id_list.Add(key);
                    }
                }
            }
            return _dialogue_id_list;
        }
    }

    private static bool validity_check(string key, string data_npc_elem_name) {
        if (parse_rank_and_index(key, data_npc_elem_name) == null) return false;
        return true;
    }

    private static string[] parse_rank_and_index(string key, string data_npc_elem_name) {
        if (key.StartsWith(data_npc_elem_name + "_")) {
            // Example for an NPC named npc_a: key npc_a_3_01 leaves "3_01", which splits into
            // ["3","01"] and passes with rank 3. npc_a_x_01 fails the integer check, and npc_a_3
            // has too few parts.
            string[] splits = key.Replace(data_npc_elem_name + "_", string.Empty).Split('_');
            if (splits == null || splits.Length < 2 || !int.TryParse(splits[0], out _)) return null;
            return splits;
        } else {
            return null;
        }
    }

    /// <summary>
    /// key -> {data_npc_elem_name}_{rank}_{index}
    /// </summary>
    private static int parse_rank(string key, string data_npc_elem_name) {
        string[] parsed = parse_rank_and_index(key, data_npc_elem_name);
        if (parsed == null) return -1;
        return int.Parse(parsed[0]);
    }

    public List<string> get_dialogues_by_rank(int minRank) {
        // minRank works as an inclusive upper bound: with minRank 2, only keys whose parsed rank
        // is 2 or lower are kept.
        return dialogue_id_list.Where(dialog => parse_rank(dialog, name) <= minRank).OrderBy(dialog => dialog).ToList();
    }
}
