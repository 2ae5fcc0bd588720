/*
 * Exposes OnCutsceneStarted and wires it in Awake to startCutscene on a child
 * GarlicCutsceneController. In the editor, pressing P raises the event for testing.
 */
using UnityEngine;
using UnityEngine.Events;

public class cutscene_mgr : MonoBehaviour {
    public UnityEvent OnCutsceneStarted;

    void Awake()
    {
        if (OnCutsceneStarted == null) OnCutsceneStarted = new UnityEvent();
        // Needs a GarlicCutsceneController on this object or one of its children.
        OnCutsceneStarted.AddListener(GetComponentInChildren<GarlicCutsceneController>().startCutscene);
    }

    void Update()
    {
        if (Application.isEditor && Input.GetKeyDown(KeyCode.P))
        {
            this.OnCutsceneStarted.Invoke();
        }
    }
}
