/*
 * Holds one instance of each game data container and fills them all from Resources when the
 * component wakes. Other code reaches the data through the static ins. The Awake guard keeps ins
 * pointing at the first instance. A later duplicate removes itself before Load runs, so nothing is
 * loaded twice. Load builds each container and then calls its own loader: Set_Dic for name-keyed
 * dictionaries, and LoadAll or Load for lists. Every property is set only here.
 */
using UnityEngine;

/// <summary>
/// 게임 데이터 허브. 씬에 하나 있으며, Awake에서 Resources의 모든 데이터를 불러온다 (Main.Start 전에).
/// </summary>
public class data : MonoBehaviour {
    public static data ins;

    public data_setting setting;
    /// <summary> 씬의 data_rank_unlock_info_holder </summary>
    public data_rank_unlock_info_holder rank_unlock_info;

    public data_currency currecny {get; private set;}
    public data_skin skin {get; private set;}
    public data_skill skill {get; private set;}
    public data_place place {get; private set;}
    public data_fish fish {get; private set;}
    public data_farm farm {get; private set;}
    public data_sprite sprite {get; private set;}
    public data_quest quest {get; private set;}
    public data_mastery mastery {get; private set;}
    public data_iap iap {get; private set;}
    public data_hidden hidden {get; private set;}
    public data_enhance enhance {get; private set;}
    public data_item item {get; private set;}
    public data_tutorial tutorial {get; private set;}
    public data_craft craft {get; private set;}
    public data_relic relic {get; private set;}
    public data_npc npc {get; private set;}
    public data_events events {get; private set;}
    public data_cutscene cutscene {get; private set;}
    public data_record record {get; private set;}

    void Awake() {
        if (ins == null) {
            ins = this;
        } else {
            // Only the component is destroyed, not its GameObject. The return skips Load for the
            // duplicate.
            Destroy(this);
            return;
        }

        Load();
    }

    void Load() {
        // Overwrites any inspector-assigned setting with the asset from Resources. Resources.Load
        // yields null if the path has no such asset.
        setting = Resources.Load<data_setting>("SO/setting/data_setting");

        currecny = new data_currency();
        currecny.Set_Dic();

        skin = new data_skin();
        skin.Set_Dic();

        skill = new data_skill();
        skill.Set_Dic();

        place = new data_place();
        place.Set_Dic();

        fish = new data_fish();
        fish.Set_Dic();

        farm = new data_farm();
        // farm, iap, hidden, enhance, craft, relic, events and cutscene are filled with LoadAll
        // rather than Set_Dic.
        farm.LoadAll();

        sprite = new data_sprite();
        sprite.Set_Dic();

        quest = new data_quest();
        quest.Set_Dic();

        mastery = new data_mastery();
        mastery.Set_Dic();

        iap = new data_iap();
        iap.LoadAll();

        hidden = new data_hidden();
        hidden.LoadAll();

        enhance = new data_enhance();
        enhance.LoadAll();

        item = new data_item();
        item.Load();

        tutorial = new data_tutorial();
        tutorial.Set_Dic();

        craft = new data_craft();
        craft.LoadAll();

        relic = new data_relic();
        relic.LoadAll();

        npc = new data_npc();
        npc.Set_Dic();

        events = new data_events();
        events.LoadAll();

        cutscene = new data_cutscene();
        cutscene.LoadAll();

        record = new data_record();
        record.Set_Dic();
    }
}
