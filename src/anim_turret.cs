/*
 * Drives one ship turret slot, chosen by the serialized index no. Its skin, activation and attack
 * or upgrade animation come from the player's turret data. Refresh_Skin rebuilds the turret prefab
 * only when the slot's selected skin changes and caches its prefab_turret. Refresh_UI and
 * Anim_Play forward to that cached component and do nothing until it exists. LateUpdate copies the
 * matching ship anchor position.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class anim_turret : MonoBehaviour
{
    public enum State
    {
        attack, upgrade
    }

    /// <summary>
    /// Indexes both pos_turret on the ship prefab and player.ins.turret, so it must be valid for
    /// both.
    /// </summary>
    [SerializeField] ObscuredInt no;

    private data_skin_element skin;
    private GameObject turret_object;
    private prefab_turret turret_prefab;

    private void Awake()
    {
        Refresher.UI.AddListener(Refresh_UI);
        Refresher.Skin.AddListener(Refresh_Skin);
    }

    private void LateUpdate()
    {
        if (!player.isLoaded) return;
        if (anim.ins == null) return;

        transform.position = anim.ins.ship.myObj_prefab.pos_turret[no].transform.position;
    }

    public void Anim_Play(State state)
    {
        if (turret_prefab == null) return;
        turret_prefab.Anim_Play(state);
    }

    private void Refresh_Skin()
    {
        if (skin != player.ins.skin.selected[player.ins.turret[no].skinType])
        {
            skin = player.ins.skin.selected[player.ins.turret[no].skinType];

            if (turret_object != null) Destroy(turret_object);

            turret_object = Instantiate(skin.prefab);
            turret_object.transform.SetParent(transform);
            turret_object.transform.localPosition = Vector3.zero;
            // Rotation is zeroed as well as position, so the new turret takes the anchor holder's
            // orientation.
            turret_object.transform.localEulerAngles = Vector3.zero;
            turret_prefab = turret_object.GetComponent<prefab_turret>();
        }
        // Runs after any rebuild so a freshly instantiated turret immediately gets the correct
        // active or inactive look.
        Refresh_UI();
    }

    // 보유하지 않은 터렛 비활성화
    private void Refresh_UI()
    {
        if (turret_prefab == null) return;
        turret_prefab.Anim_activate(player.ins.turret[no].canUse);
    }
}
