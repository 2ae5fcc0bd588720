/*
 * Keeps a skill-effect object pinned to the ship's skill anchor and swaps it when the selected
 * skill skin changes. Refresh_Skin runs on Refresher.Skin events, and LateUpdate follows the
 * anchor once the player and anim.ins exist.
 */
using UnityEngine;

public class anim_skill : MonoBehaviour
{
    public ParticleSystem particle_skill;

    private GameObject myObj;
    private data_skin_element skin_skill;

    private void Awake()
    {
        Refresher.Skin.AddListener(Refresh_Skin);
    }

    private void LateUpdate()
    {
        if (!player.isLoaded) return;
        if (anim.ins == null) return;

        transform.position = anim.ins.ship.myObj_prefab.pos_skill.position;
    }

    private void Refresh_Skin()
    {
        // Reference comparison, so the prefab is rebuilt only when a different skin asset is
        // selected.
        if (skin_skill != player.ins.skin.selected[data_skin.Type.skill])
        {
            skin_skill = player.ins.skin.selected[data_skin.Type.skill];

            // The old instance is destroyed before the new one is created, so only one skill
            // visual stays under this transform.
            if (myObj != null) Destroy(myObj);

            myObj = Instantiate(skin_skill.prefab);
            myObj.transform.SetParent(transform);
            myObj.transform.localPosition = Vector3.zero;
        }
    }
}
