using UnityEngine;
using UnityEngine.Events;

public class cutscene_mgr : MonoBehaviour {
    public UnityEvent OnCutsceneStarted;

    void Update()
    {
        if (Application.isEditor && Input.GetKeyDown(KeyCode.P))
        {
            this.OnCutsceneStarted.Invoke();
        }
    }
}
