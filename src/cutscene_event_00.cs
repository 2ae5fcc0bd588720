/*
 * Handles two cutscene events. event_01 sets the player's sleep_to_idle trigger. event_10 logs
 * across two half-second waits, then asks the cutscene controller to print the next script line
 * after one second in all.
 */
using UnityEngine;
using System.Collections;

public class cutscene_event_00 : MonoBehaviour
{
    public GameObject Player;
    public GarlicCutsceneController cutsceneController;

    Animator playerAnim;

    void Awake()
    {
        playerAnim = Player.GetComponent<Animator>();
    }

    public void event_01()
    {
        playerAnim.SetTrigger("sleep_to_idle");
    }

    public void event_10()
    {
        StartCoroutine(event10Coroutine());
    }

    IEnumerator event10Coroutine()
    {
        MyDebug.Log("Event10 / 0");
        yield return new WaitForSeconds(0.5f);
        MyDebug.Log("Event10 / .5");
        yield return new WaitForSeconds(0.5f);
        MyDebug.Log("Event10 / 1");
        cutsceneController.PrintNextScript();
    }
}
