/*
 * Maps three public calls onto the matching last-boss animator triggers; unlike the same-named
 * methods in cutscene_event_05, none of them advances the cutscene script.
 */
using UnityEngine;

public class cutscene_event_04 : MonoBehaviour
{
    public GarlicCutsceneController cutsceneController;
    public GarlicCutsceneAudioPlayer cutsceneAudioPlayer;
    public Animator lastboss_animator;

    public void lastboss_hello()
    {
        lastboss_animator.SetTrigger("lastboss_hello");
    }
    public void lastboss_frightened()
    {
        lastboss_animator.SetTrigger("lastboss_frightened");
    }
    public void lastboss_bye()
    {
        lastboss_animator.SetTrigger("lastboss_bye");
    }


}
