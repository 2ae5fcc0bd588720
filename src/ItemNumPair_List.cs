/*
 * A list of item amounts that Add merges by item, summing the amounts of repeats. It is read from
 * and written to a JSON object keyed by the item name without prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SimpleJSON_Ex;

// 아이템 갯수 페어 목록 (아이템마다 하나의 페어)
[Serializable]
public class ItemNumPair_List
{
    public List<ItemNumPair> lists = new List<ItemNumPair>();

    public ItemNumPair_List()
    {
    }

    /// <summary> json : { 아이템 이름(prefix 없이) : 갯수 } </summary>
    public ItemNumPair_List(JSONNode json)
    {
        foreach (string key in json.Keys)
        {
            // When the lookup returns null, the key is skipped and its amount is dropped.
            data_item_element item = data.ins.item.Get_element(key, false);
            if (item != null)
                Add(new ItemNumPair(item, json[key].AsInt));
        }
    }

    public void Add(ItemNumPair pair)
    {
        // Adding 3 and then 2 of the same item leaves one entry of 5. A copy of the first pair is
        // stored, so the caller's object is never changed by later merges.
        ItemNumPair same = lists.Where(p => p.element == pair.element).FirstOrDefault();
        if (same == null)
            lists.Add(new ItemNumPair(pair.element, pair.num));
        else
            same.num = same.num + pair.num;
    }

    public int Get_num(data_item_element item)
    {
        // Sums over matches, so an absent item gives 0.
        return lists.Where(p => p.element == item).Sum(p => (int)p.num);
    }

    public JSONNode Get_Json()
    {
        JSONNode json = new JSONClass();
        foreach (ItemNumPair pair in lists)
        {
            json[pair.element.name_noPrefix].AsInt = pair.num;
        }
        return json;
    }
}
