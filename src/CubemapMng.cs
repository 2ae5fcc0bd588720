/*
 * Renders the scene around this object into a cubemap once on Awake and makes it the scene's
 * custom reflection.
 */
using UnityEngine;

public class CubemapMng : MonoBehaviour
{
    public Camera mainCam;
    public GameObject[] obj_Fader;
    Camera bakerCam;
    Cubemap myCubemap;

    void Awake()
    {

        myCubemap = new Cubemap(64,TextureFormat.RGB24, true);
        // The bake camera must be a Camera on this same GameObject.
        bakerCam = GetComponent<Camera>();
        BakeCubemap();
    }


    public void BakeCubemap()
    {
        bakerCam.enabled = true;
        bakerCam.backgroundColor = mainCam.backgroundColor;

        int tmpCnt = obj_Fader.Length;
        // Every fader object is switched on just for the capture, so it shows in the reflection.
        if (tmpCnt > 0) {
            for (int i = 0; i < tmpCnt; i++) {
                obj_Fader[i].SetActive (true);
            }
        }

        bakerCam.RenderToCubemap(myCubemap);
        RenderSettings.customReflection = myCubemap;

        if (tmpCnt > 0) {
            for (int i = 0; i < tmpCnt; i++) {
                // Faders end up inactive after each bake, whatever state they had before.
                obj_Fader[i].SetActive (false);
            }
        }

        bakerCam.enabled = false;

    }
}
