/*
 * Tells the character it shows its front while this object is active, and its back when disabled.
 */
using UnityEngine;

public class anim_character_body : MonoBehaviour
{
    public anim_character my_Anim;

    private void OnEnable()
    {
        if(my_Anim != null) my_Anim.Set_Side(true);
    }

    private void OnDisable()
    {
        if (my_Anim != null) my_Anim.Set_Side(false);
    }
}
