/*
 * Lets a boss animation event call Attatch on the assigned core object, snapping it onto its
 * target.
 */
using UnityEngine;

public class Cutscene_05_Lastboss_AnimEvent : MonoBehaviour {

    public GameObject core;

    public void Attatch_Core_To_Hand()
    {
        core.GetComponent<Cutscene_05_Core_Attatched>().Attatch();
    }

}
