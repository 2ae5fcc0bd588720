/*
 * Relays a given audio clip to the assigned cutscene audio player's sound-effect playback.
 */
using UnityEngine;

public class CutsceneAnimSfx : MonoBehaviour
{
    public GarlicCutsceneAudioPlayer audioPlayer;

    public void Play_Sfx_Clip(AudioClip clip)
    {
        audioPlayer.Play_sfx(clip);
    }
}
