/*
 * Once the player is loaded, keeps this object on the ship's inventory anchor. When the selected
 * inventory skin changes, it swaps its child model for a new instance of that skin's prefab.
 */
using UnityEngine;

public class anim_inven : MonoBehaviour
{
    private GameObject myObj;
    private data_skin_element skin_inven;

    private void Awake()
    {
        Refresher.Skin.AddListener(Refresh_Skin);
    }

    private void LateUpdate()
    {
        if (!player.isLoaded) return;
        if (anim.ins == null) return;

        // LateUpdate runs after every Update, so it picks up an anchor position changed in Update
        // this frame.
        transform.position = anim.ins.ship.myObj_prefab.pos_inven.position;
    }

    private void Refresh_Skin()
    {
        // Comparing with the last applied skin avoids rebuilding when a skin refresh leaves this
        // slot unchanged.
        if (skin_inven != player.ins.skin.selected[data_skin.Type.inven])
        {
            skin_inven = player.ins.skin.selected[data_skin.Type.inven];

            if (myObj != null) Destroy(myObj);

            myObj = Instantiate(skin_inven.prefab);
            myObj.transform.SetParent(transform);
            myObj.transform.localPosition = Vector3.zero;
        }
    }
}
