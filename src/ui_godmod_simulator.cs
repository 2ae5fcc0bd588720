/*
 * Debug form for editing the player's levels. Awake indexes every child InputField, inactive ones
 * included, by GameObject name; OnEnable fills the fields from the loaded player, and Click_Submit
 * writes them back and fires Refresher.UI. Field names must match the keys used: fixed ones for
 * character, rod, pet and four turrets, plus "input_" and each enhance name and each monument
 * place name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ui_godmod_simulator : MonoBehaviour
{
    private Dictionary<string, InputField> inputDic = new Dictionary<string, InputField>();

    void Awake()
    {
        List<InputField> inputs = GetComponentsInChildren<InputField>(true).ToList();

        foreach(InputField input in inputs)
        {
            // Two fields with the same object name make Add throw, so names must be unique.
            inputDic.Add(input.gameObject.name, input);
        }
    }

    void OnEnable()
    {
        // Before the player is loaded the fields keep whatever text they had.
        if (!player.isLoaded)
        {
            return;
        }
        inputDic["input_lv"].text = player.ins.character.lv.ToString();
        inputDic["input_rod"].text = player.ins.character.rod_lv.ToString();
        inputDic["input_pet"].text = player.ins.pet.lv.ToString();
        inputDic["input_turret_0"].text = player.ins.turret[0].lv.ToString();
        inputDic["input_turret_1"].text = player.ins.turret[1].lv.ToString();
        inputDic["input_turret_2"].text = player.ins.turret[2].lv.ToString();
        inputDic["input_turret_3"].text = player.ins.turret[3].lv.ToString();

        var enhanceList = data.ins.enhance.list;
        foreach(data_enhance_element enhance in enhanceList)
        {
            // A missing field for any enhance or monument makes the lookup throw, so each new data
            // entry needs a matching field.
            inputDic["input_" + enhance.name].text = player.ins.enhance.Get_element(enhance).lv.ToString();
        }

        var monumentList = data.ins.place.list.Where(place => place.type == data_place.Type.monument).ToList();
        foreach(data_place_element monument in monumentList)
        {
            inputDic["input_" + monument.name].text = player.ins.place.Get_dic(monument).lv.ToString();
        }

    }

    public void Click_Submit()
    {
        if (inputDic.Values.Any(input => !int.TryParse(input.text, out _)))   // a field empty or not a number: nothing is written
            return;
        // Values are written without range checks; a negative number passes the parse check and is
        // stored as is.
        player.ins.character.lv = int.Parse(inputDic["input_lv"].text);
        player.ins.character.rod_lv = int.Parse(inputDic["input_rod"].text);
        player.ins.pet.lv = int.Parse(inputDic["input_pet"].text);
        player.ins.turret[0].lv = int.Parse(inputDic["input_turret_0"].text);
        player.ins.turret[1].lv = int.Parse(inputDic["input_turret_1"].text);
        player.ins.turret[2].lv = int.Parse(inputDic["input_turret_2"].text);
        player.ins.turret[3].lv = int.Parse(inputDic["input_turret_3"].text);

        var enhanceList = data.ins.enhance.list;
        foreach (data_enhance_element enhance in enhanceList)
        {
            player.ins.enhance.Get_element(enhance).lv = int.Parse(inputDic["input_" + enhance.name].text);
        }

        var monumentList = data.ins.place.list.Where(place => place.type == data_place.Type.monument).ToList();
        foreach (data_place_element monument in monumentList)
        {
            player.ins.place.Get_dic(monument).lv = int.Parse(inputDic["input_" + monument.name].text);
        }

        Refresher.UI.Invoke();
    }
}
