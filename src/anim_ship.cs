/*
 * Builds the ship model from the selected ship skin under this object and keeps its particles in
 * step with the ship's moving flag. It switches between the move and idle states only when that
 * flag changes.
 */
using UnityEngine;

public class anim_ship : MonoBehaviour
{
    public prefab_ship myObj_prefab { get; private set; }

    private GameObject myObj;
    private data_skin_element skin_ship;
    private prefab_ship.State state_now;

    private void Awake()
    {
        Refresher.Skin.AddListener(Refresh_Skin);
    }

    private void Update()
    {
        if (!player.isLoaded) return;
        if (myObj_prefab == null) return;

        prefab_ship.State state = player.ins.ship.moving ? prefab_ship.State.move : prefab_ship.State.idle;
        // Set_particles runs only on a change, not every frame.
        if (state_now != state)
        {
            state_now = state;
            myObj_prefab.Set_particles((int)state_now);
        }
    }

    private void Refresh_Skin()
    {
        if (skin_ship != player.ins.skin.selected[data_skin.Type.ship])
        {
            skin_ship = player.ins.skin.selected[data_skin.Type.ship];

            if (myObj != null) Destroy(myObj);

            myObj = Instantiate(skin_ship.prefab);
            myObj.transform.SetParent(transform);
            myObj.transform.localPosition = Vector3.zero;
            myObj.transform.localEulerAngles = Vector3.zero;
            myObj_prefab = myObj.GetComponent<prefab_ship>();

            // The state is applied straight after a rebuild because the new instance has no
            // particles set yet, and Update would see no change if the state matched the old one.
            state_now = player.ins.ship.moving ? prefab_ship.State.move : prefab_ship.State.idle;
            myObj_prefab.Set_particles((int)state_now);
        }
    }
}
