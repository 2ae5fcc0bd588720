/*
 * Exposes a public method that starts playback of the assigned audio source.
 */
using UnityEngine;

public class cutscene_03_bgm : MonoBehaviour
{
    public AudioSource audiosource;

    public void Play_Audio()
    {
        audiosource.Play();
    }
}
