/*
 * Keeps two kinds of scenery in step with player state. One is the prefab for the current special
 * place, under place_parent. The other is one decoration object per farm type under farm_parent,
 * which is shown only while the ship is at the farm. Each refresh compares against what is already
 * built and destroys and re-creates only what changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 농장 장식 : 농장에 있을 때 고른 장식(없으면 기본 장식)을 보여준다
// 특수 장소 : 그 장소에 있을 때 장소의 프리팹(미니게임, 포탈)을 보여준다
public class anim_place : MonoBehaviour
{
    public GameObject farm_parent;
    public GameObject place_parent;

    private GameObject place_object;

    private Dictionary<data_farm.Type, GameObject> farm_prefabs = new Dictionary<data_farm.Type, GameObject>();
    private Dictionary<data_farm.Type, GameObject> farm_objects = new Dictionary<data_farm.Type, GameObject>();

    private void Awake()
    {
        Refresher.Skin.AddListener(Refresh_Skin);
        Refresher.Sec.AddListener(Refresh_Sec);
        Refresher.Initiate.AddListener(Refresh_Sec);
        Refresher.Place.AddListener(Refresh_Place);
        // Place and Sec refreshes are also hooked to Initiate, so the scene is right on start
        // before any place change or second tick.
        Refresher.Initiate.AddListener(Refresh_Place);
        Refresher.UI.AddListener(Refresh_Place);
    }

    private void Refresh_Place()
    {
        data_place_element place = player.ins.ship.place_now;
        // No place, or a place that is not special, yields null, which clears any special prefab.
        // The name is also the identity check against the existing instance.
        string name = place != null && place.type == data_place.Type.special ? "prefab_" + place.name : null;
        if (place_object != null && place_object.name == name) return;

        if (place_object != null) Destroy(place_object);
        place_object = name == null ? null : Instantiate(Resources.Load(string.Format("Prefab/place/{0}", name), typeof(GameObject)) as GameObject, place_parent.transform);
        // Renaming drops the "(Clone)" suffix Unity adds, so the name check above matches on the
        // next refresh.
        if (place_object != null) place_object.name = name;
    }

    private void Refresh_Sec()
    {
        bool isFarm = player.ins.ship.isPlace(player.ins.place.farm.place);
        // Toggles only when the shown state differs.
        if (farm_parent.activeSelf != isFarm) farm_parent.SetActive(isFarm);
    }

    private void Refresh_Skin()
    {
        foreach (data_farm.Type type in Enum.GetValues(typeof(data_farm.Type)))
        {
            GameObject prefab = player.ins.farm.Get_selected_prefab(type);
            // Skipped when the same prefab, null included, is already recorded for that type.
            if (farm_prefabs.ContainsKey(type) && farm_prefabs[type] == prefab) continue;

            if (farm_objects.ContainsKey(type) && farm_objects[type] != null) Destroy(farm_objects[type]);

            farm_prefabs[type] = prefab;
            // A null prefab leaves no object for that type.
            farm_objects[type] = prefab == null ? null : Instantiate(prefab, farm_parent.transform);
        }
    }
}
