/*
 * Snaps this object onto a target transform when Attatch is called, so it then follows that
 * target.
 */
using UnityEngine;

public class Cutscene_05_Core_Attatched : MonoBehaviour {

    public Transform attatch_target;
    bool attatched;
    public void Attatch()
    {
        attatched = true;
        this.transform.SetParent(attatch_target);
        // SetParent keeps the world position by default, so the local offset is cleared to land on
        // the target's pivot.
        this.transform.localPosition = Vector3.zero;
    }

    void Update()
    {
    }

}
