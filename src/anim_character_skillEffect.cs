/*
 * Each frame, shows a skill's particle only while the player is loaded, skill effects are enabled
 * and that skill is on.
 */
using UnityEngine;

public class anim_character_skillEffect : MonoBehaviour
{
    public data_skill_element skill;
    public GameObject particle;

    void Update()
    {
        if(!player.isLoaded || !addon.ins.setting.skill_effect)
        {
            if (particle.activeSelf) particle.SetActive(false);
            return;
        }

        particle.SetActive(player.ins.skill.dic[skill].isOn);
    }
}
