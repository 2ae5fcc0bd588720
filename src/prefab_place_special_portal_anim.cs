/*
 * Runs in edit mode too, each frame writing emission as a grey emission colour into each
 * renderer's shared material and fading the audio with distance from x = 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class prefab_place_special_portal_anim : MonoBehaviour
{
    public MeshRenderer[] meshRenderers;
    public AudioSource audioSource;
    public float emission;
    public float volume;

    float distance_max = 20f; // Don't change this, ever.
    Color color = new Color();

    private void Update()
    {
        for(int i=0,cnt=meshRenderers.Length;i<cnt;i++)
        {
            color.r = emission;
            color.g = emission;
            color.b = emission;
            color.a = 1;
            meshRenderers[i].sharedMaterial.SetColor("_EmissionColor", color);
        }
        // Example: at x = 5 the volume is 0.75 of volume.
        audioSource.volume = volume * ((distance_max - Mathf.Abs(transform.position.x)) / distance_max);
    }
}
