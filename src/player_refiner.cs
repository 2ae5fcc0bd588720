/*
 * Upgrades a stored save string to the current JSON layout before the player components read it.
 * Each block runs when the stored version is below its threshold, and the blocks run in ascending
 * order, so an old save passes through every later step in turn. The version field itself is never
 * changed here, so each block sees the original version; player.Save writes the current one on the
 * next save.
 */
using SimpleJSON_Ex;
using System;
using System.Collections.Generic;
using System.Linq;

public class player_refiner
{

    public static JSONNode Refine(string data_now)
    {
        JSONNode json_new = JSONNode.Parse(data_now);


        // Saves from before 1.0 get the character rank reset, the ship moved to the default
        // position with no place, and record history removed.
        if (json_new["version"].AsFloat < 1f)
        {

            json_new["character"]["rank"].AsInt = 0;
            json_new["ship"]["position"]["x"].AsFloat = data.ins.setting.default_position.x;
            json_new["ship"]["position"]["y"].AsFloat = data.ins.setting.default_position.y;
            json_new["ship"]["place"].Value = string.Empty;
            json_new.Remove("record");

            UnityEngine.Debug.Log("v1");
        }


        // The old coupon flag is copied to both setting flags, then the coupon section is removed.
        if (json_new["version"].AsFloat < 1.103f)
        {
            json_new["setting"]["starter_rewarded"].AsBool = json_new["coupon"]["coupon_starter"].AsBool;
            json_new["setting"]["starter"].AsBool = json_new["coupon"]["coupon_starter"].AsBool;
            json_new.Remove("coupon");

            UnityEngine.Debug.Log("v1.103");
        }


        // A true starter flag is folded into starter_rewarded before starter is removed; for saves
        // already changed by the block above, both flags hold the same value.
        if (json_new["version"].AsFloat < 1.105f)
        {
            if (json_new["setting"]["starter"].AsBool)
            {
                json_new["setting"]["starter_rewarded"].AsBool = true;
            }
            json_new["setting"].Remove("starter");

        }


        if (json_new["version"].AsFloat < 1.12f)
        {
            #region Add_item_need_bool
            if (json_new["inven"]["item"] != null)
            {
                // The old list is kept aside first, because the next line replaces the node.
                JSONNode temp_old_item = json_new["inven"]["item"];
                json_new["inven"]["item"] = new JSONArray();

                for (int i = temp_old_item.Count, j = 0; j < i; j++)
                {
                    JSONNode temp_new_item = new JSONClass();
                    // Each plain string becomes an object with the "item_" prefix stripped and "l"
                    // set to false; for example, "item_abc" becomes {"e":"abc","l":false}.
                    temp_new_item["e"] = temp_old_item[j].Value.Replace("item_", string.Empty);
                    temp_new_item["l"].AsBool = false;
                    json_new["inven"]["item"].Add(temp_new_item);
                }
            }
            #endregion
            #region Change_fish_to_class
            if (json_new["fish"] != null)
            {
                JSONNode temp_old_fish = json_new["fish"];
                json_new["fish"] = new JSONClass();

                string[] temp_name_list = temp_old_fish.Keys.ToArray();

                for (int i = temp_name_list.Length, j = 0; j < i; j++)
                {
                    // A flat key with exactly three parts, such as "fish_a_b" with value 3,
                    // becomes fish/a/b = 3. Keys with any other number of parts are dropped, since
                    // the whole fish node was replaced.
                    string[] temp_name_slice = temp_name_list[j].Split('_');
                    if (temp_name_slice.Length == 3)
                    {
                        json_new["fish"][temp_name_slice[1]][temp_name_slice[2]].AsInt = temp_old_fish[temp_name_list[j]].AsInt;
                    }
                }
            }
            #endregion
        }

        if (json_new["version"].AsFloat < 1.2f)
        {
            // The monument value is copied to the portal key; the old key is not removed.
            if (json_new["mastery"]["mastery_monument"] != null)
            {
                json_new["mastery"]["mastery_portal"].AsInt = json_new["mastery"]["mastery_monument"].AsInt;
            }

            if (json_new["setting"]["starter_rewarded"] != null && json_new["setting"]["starter_rewarded"].AsBool)
            {
                if (json_new["iap"]["purchased"] == null)
                {
                    json_new["iap"]["purchased"] = new JSONArray();
                }
                // Saves with the starter reward get a purchase entry and a mail holding a gem
                // reward, with the mail list created first if absent.
                json_new["iap"]["purchased"].Add("starter_000");

                if (json_new["mail"] == null)
                {
                    json_new["mail"] = new JSONArray();
                }
                json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_gem\",\"num\":150},\"text\":\"초급 스타터팩 상향에 따른 추가 보상.\"}"));
            }
        }


        if (json_new["version"].AsFloat < 1.24f)
        {
            string temp_json_new = string.Empty;
            List<string> tempKeys = new List<string>();
            JSONNode temp_skill;
            int temp_count = 0;

            // Renames by plain text replacement over the whole serialized save, so every
            // occurrence changes, in keys or values, including inside longer text.
            temp_json_new = json_new.ToString();
            temp_json_new = temp_json_new.Replace("halloween", "events_001");
            temp_json_new = temp_json_new.Replace("exam", "events_002");
            json_new = JSONNode.Parse(temp_json_new);

            // skill/skill/skill_<id> holding a float becomes skill/<id>/time, and the old nesting
            // is dropped.
            tempKeys = json_new["skill"]["skill"].Keys.ToList();
            temp_skill = new JSONClass();
            temp_count = tempKeys.Count;
            for (int i = 0; i < temp_count; i++)
            {
                temp_skill[tempKeys[i].Replace("skill_", string.Empty)] = new JSONClass();
                temp_skill[tempKeys[i].Replace("skill_", string.Empty)]["time"].AsFloat = json_new["skill"]["skill"][tempKeys[i]].AsFloat;
            }
            json_new["skill"] = temp_skill;

            // Strips the "quest_" prefix everywhere inside the quest subtree.
            temp_json_new = json_new["quest"].ToString();
            temp_json_new = temp_json_new.Replace("quest_", string.Empty);
            json_new["quest"] = JSONNode.Parse(temp_json_new);

            // For each skin type, removes the "skin_<type>_" prefix inside that type's subtree and
            // from the selected skin of that type.
            tempKeys = json_new["skin"].Keys.ToList();
            temp_count = tempKeys.Count;
            foreach (string element in tempKeys)
            {
                temp_json_new = json_new["skin"][element].ToString();
                temp_json_new = temp_json_new.Replace(string.Format("skin_{0}_", element), string.Empty);
                json_new["skin"][element] = JSONNode.Parse(temp_json_new);
                json_new["skin_selected"][element] = json_new["skin_selected"][element].Value.Replace(string.Format("skin_{0}_", element), string.Empty);

            }
        }

        // Inclusive of 1.26. The flat character, pet, ship and fish sections move under a "base"
        // key; no parallel section is written, so player_character loads parallel progress at its
        // defaults.
        if (json_new["version"].AsFloat <= 1.26f)
        {
            if (json_new["character"]["rank"] != null)
            {
                int exRank = json_new["character"]["rank"].AsInt;
                int exLv = json_new["character"]["lv"].AsInt;
                int exRodLv = json_new["character"]["rod_lv"].AsInt;
                float exExp = json_new["character"]["exp"].AsFloat;

                // Values are read into locals first, because Remove discards the whole subtree.
                json_new.Remove("character");

                json_new["character"]["base"]["rank"].AsInt = exRank;
                json_new["character"]["base"]["lv"].AsInt = exLv;
                json_new["character"]["base"]["rod_lv"].AsInt = exRodLv;
                json_new["character"]["base"]["exp"].AsFloat = exExp;
            }

            if(json_new["pet"]["lv"] != null)
            {
                int exLv = json_new["pet"]["lv"].AsInt;
                float exExp = json_new["pet"]["exp"].AsFloat;

                json_new.Remove("pet");

                json_new["pet"]["base"]["lv"].AsInt = exLv;
                json_new["pet"]["base"]["exp"].AsFloat = exExp;
            }

            if(json_new["ship"]["position"] != null)
            {
                float exPos_x = json_new["ship"]["position"]["x"].AsFloat;
                float exPos_y = json_new["ship"]["position"]["y"].AsFloat;
                string exPlace = json_new["ship"]["place"].Value;

                json_new.Remove("ship");

                json_new["ship"]["base"]["position"]["x"].AsFloat = exPos_x;
                json_new["ship"]["base"]["position"]["y"].AsFloat = exPos_y;
                json_new["ship"]["base"]["place"] = exPlace;
            }

            // The fish section is copied by serializing and re-parsing, so the node placed under
            // "base" is separate from the one removed.
            if(json_new["fish"]["boss"]["000"] != null)
            {
                JSONNode exFish = new JSONNode();
                exFish = JSONNode.Parse(json_new["fish"].ToString());

                json_new.Remove("fish");
                json_new["fish"]["base"] = exFish;
            }

            // The used-potion counter is set to zero only when it already exists.
            if(json_new["currency_used"]["cur_potion"] != null)
            {
                json_new["currency_used"]["cur_potion"].AsInt = 0;
            }
        }

        // Converts purchase codes into objects with reward tracking, and folds the old dimension
        // clear counter into a list.
        if(json_new["version"].AsFloat < 1.301f)
        {
            if(json_new["iap"]["purchased"] != null)
            {
                if(json_new["mail"] == null)
                {
                    json_new["mail"] = new JSONArray();
                }

                // The purchase list is copied by re-parsing before "iap" is removed.
                JSONNode exIap = new JSONNode();
                string temp_str = json_new["iap"]["purchased"].ToString();
                exIap = JSONNode.Parse(temp_str);

                // Runs only when the first entry has a non-empty string value.
                if(exIap.Count > 0 && !string.IsNullOrEmpty(exIap[0].Value))
                {
                    json_new.Remove("iap");

                    for(int i =0; i<exIap.Count; i++)
                    {
                        json_new["iap"]["purchased"][i]["item_code"] = exIap[i].Value;
                        json_new["iap"]["purchased"][i]["rewarded"].AsBool = false;
                    }


                    // Each listed code adds one mail with its diamond reward and is marked
                    // rewarded; any other code is marked not rewarded and gets no mail.
                    for(int i =0; i<exIap.Count; i++)
                    {
                        string itemCode = json_new["iap"]["purchased"][i]["item_code"].Value;

                        bool rewarded = true;

                        if(itemCode == "starter_000")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":150},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "starter_001")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":900},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "starter_002")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":1800},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "starter_003")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":3000},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "potion_010")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":50},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "potion_027")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":125},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "potion_060")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":250},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "potion_215")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":750},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "potion_415")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":1250},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else if(itemCode == "potion_1000")
                        {
                            json_new["mail"].Add(JSONNode.Parse("{\"reward\":{\"cur\":\"cur_diamond\",\"num\":2500},\"text\":\"인앱결제 상품 변경에 따른 보상\"}"));
                        }
                        else
                        {
                            rewarded = false;
                        }

                        json_new["iap"]["purchased"][i]["rewarded"].AsBool = rewarded;
                    }
                }
            }

            // Only saves without clear_info are converted: the highest cleared difficulty and the
            // clear count become entry 0, and highest_cleared_dimension is kept.
            if(json_new["dimension"] != null)
            {
                if(json_new["dimension"]["clear_info"] == null)
                {
                    int hcDimension = json_new["dimension"]["highest_cleared_dimension"].AsInt;
                    int clearCount = json_new["dimension"]["clear_count"].AsInt;

                    json_new["dimension"].Remove("clear_count");
                    json_new["dimension"]["clear_info"][0]["difficulty"].AsInt = hcDimension;
                    json_new["dimension"]["clear_info"][0]["clear_count"].AsInt = clearCount;
                }
            }
        }

        return json_new;
    }

}
