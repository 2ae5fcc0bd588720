/*
 * Plays cutscene audio clips looked up by name, either as one-shots on the shared audioSource or
 * on looping channel objects created on demand as children. Start builds the name-to-clip table
 * from audioClips, and initAudioNames can reload clips from a Resources path and rebuild that
 * table. Loops are keyed by clip name, so replaying a name restarts the same channel, and
 * fadeOutAll ramps every channel created so far.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GarlicCutsceneAudioPlayer : MonoBehaviour 
{
	public string audioSourcePath;
	public AudioClip[] audioClips;
	public AudioSource audioSource;
	/// <summary>
	/// Maps a channel key to the AudioSource on its child object; it is filled lazily by
	/// Get_Channel.
	/// </summary>
	Dictionary<string, AudioSource> audioLoopChannels;
	Dictionary<string, AudioClip> audioClipDict;

	void Start () 
	{
		audioLoopChannels = new Dictionary<string, AudioSource>();
		setupAudioDict();
	}
	
	/// <summary>
	/// One-shots all share audioSource, so a fade-in here also ramps the volume of anything else
	/// already playing on it.
	/// </summary>
	public void Play(AudioClip clip, bool loop, bool fadeIn)
	{
		if (loop == false)
		{
			audioSource.PlayOneShot(clip);
			if (fadeIn)
			{
				StartCoroutine(audioSourceFadeIn(audioSource));
			}
		}
		else
		{
			AudioSource loopChannel = Play_Channel(clip.name, clip.name, true);
			if (fadeIn)
			{
				StartCoroutine(audioSourceFadeIn(loopChannel));
			}
		}
	}

	public AudioSource Play_Channel(string chan, string clip_name, bool loop)
	{
		AudioSource source = Get_Channel(chan);
		AudioClip clip = audioClipDict[clip_name];
		source.loop = loop;
		// The clip is stopped before it is swapped, so reusing a channel key starts the new clip
		// from its beginning.
		source.Stop();
		source.clip = clip;
		source.Play();
		return source;
	}

	/// <summary>
	/// The first time a key is seen, this creates a child GameObject named "channel_" plus the key
	/// and adds an AudioSource to it. Later calls return that same source.
	/// </summary>
	AudioSource Get_Channel(string chan)
	{
		if (audioLoopChannels.ContainsKey(chan) == false)
		{
			GameObject channel = new GameObject("channel_" + chan);
			channel.AddComponent(typeof(AudioSource));
			channel.transform.SetParent(this.transform);
			audioLoopChannels.Add(chan, channel.GetComponent<AudioSource>());
		}
		return audioLoopChannels[chan];
	}

	/// <summary>
	/// Raises the volume linearly from 0 to 1 over 3 seconds, so at 1.5 s the volume is 0.5.
	/// </summary>
	IEnumerator audioSourceFadeIn(AudioSource audioSource)
	{
		audioSource.volume = 0f;
		float fadeInTime = 3f;
		float fadeTimeCount = 0f;
		while (fadeTimeCount < fadeInTime)
		{
			float percentage = fadeTimeCount / fadeInTime;
			audioSource.volume = percentage;
			fadeTimeCount += Time.deltaTime;
			yield return null;
		}
		// The loop exits just before full volume is reached, so this sets it to exactly 1.
		audioSource.volume = 1f;
	}

	IEnumerator audioSourceFadeOut(AudioSource audioSource)
	{
		audioSource.volume = 0f;
		float fadeInTime = 3f;
		float fadeTimeCount = 0f;
		while (fadeTimeCount < fadeInTime)
		{
			float percentage = fadeTimeCount / fadeInTime;
			audioSource.volume = 1f - percentage;
			fadeTimeCount += Time.deltaTime;
			yield return null;
		}
		audioSource.volume = 0f;
	}

	public void Play_sfx(AudioClip clip)
	{
		Play(clip, false, false);
	}

	/// <summary>
	/// Throws KeyNotFoundException for a name that is not in the table.
	/// </summary>
	public void Play(string clipName, bool loop = false, bool fadeIn = false)
	{
		Play(audioClipDict[clipName], loop, fadeIn);
	}

	public void initAudioNames(string path)
	{
		audioSourcePath = path;
		audioClips = Resources.LoadAll<AudioClip>(audioSourcePath);
		setupAudioDict();
	}

	public void fadeOutAll()
	{
		foreach (var source in audioLoopChannels.Values)
		{
			StartCoroutine(audioSourceFadeOut(source));
		}
	}

	void setupAudioDict()
	{
		audioClipDict = new Dictionary<string, AudioClip>();
		
		foreach (AudioClip clip in audioClips)
		{
			// Add throws if two clips share a name, because the table is keyed by clip name.
			audioClipDict.Add(clip.name, clip);
		}
	}
}
