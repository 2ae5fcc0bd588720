using System;
using System.Collections.Generic;
using UnityEngine;

// 농장 장식 : 농장에 있을 때 고른 장식(없으면 기본 장식)을 보여준다
public class anim_place : MonoBehaviour
{
    public GameObject farm_parent;

    private Dictionary<data_farm.Type, GameObject> farm_prefabs = new Dictionary<data_farm.Type, GameObject>();
    private Dictionary<data_farm.Type, GameObject> farm_objects = new Dictionary<data_farm.Type, GameObject>();

    private void Awake()
    {
        Refresher.Skin.AddListener(Refresh_Skin);
        Refresher.Sec.AddListener(Refresh_Sec);
        Refresher.Initiate.AddListener(Refresh_Sec);
    }

    private void Refresh_Sec()
    {
        bool isFarm = player.ins.ship.isPlace(player.ins.place.farm.place);
        if (farm_parent.activeSelf != isFarm) farm_parent.SetActive(isFarm);
    }

    private void Refresh_Skin()
    {
        foreach (data_farm.Type type in Enum.GetValues(typeof(data_farm.Type)))
        {
            GameObject prefab = player.ins.farm.Get_selected_prefab(type);
            if (farm_prefabs.ContainsKey(type) && farm_prefabs[type] == prefab) continue;

            if (farm_objects.ContainsKey(type) && farm_objects[type] != null) Destroy(farm_objects[type]);

            farm_prefabs[type] = prefab;
            farm_objects[type] = prefab == null ? null : Instantiate(prefab, farm_parent.transform);
        }
    }
}
