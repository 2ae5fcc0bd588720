/*
 * Plays one-shot effects through the shared sfx source, and single or looping clips on named
 * channels. Each channel is an AudioSource on a child object, created the first time its name is
 * used. Clips load from Resources under Sound/ and are cached by name; a failed load is cached as
 * null and is then skipped on play. Every frame, Update rewrites each channel's volume from its
 * group's setting, so a settings change applies without replaying. Mute forces every volume to
 * zero.
 */
using System.Collections.Generic;
using UnityEngine;

// 소리 : 효과음 (sfx, 한 번씩) 과 이름 붙은 채널 (배경음, 환경음, 반복 효과음)
// 그룹별 볼륨과 음소거는 설정 (addon.ins.setting) 에서 읽는다
public class sound : MonoBehaviour {
	public static sound ins;

	public enum group_type {
		sfx, bgm, ambient
	}

	const string CLIP_PATH = "Sound/";

	// 효과음 소스 (volume 은 연출이 직접 줄였다 올린다 : player_cutscene)
	public AudioSource sfx;

	Dictionary<string, AudioSource> channels = new Dictionary<string, AudioSource>();
	Dictionary<string, group_type> channel_groups = new Dictionary<string, group_type>();
	Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	void Awake() {
		// Only the first instance becomes ins; any later copy removes this component.
		if (ins == null) ins = this;
		else Destroy(this);
	}

	void Update() {
		foreach (KeyValuePair<string, AudioSource> pair in channels) {
			// Every channel has a group entry because Play_Channel records it in the same call
			// that creates the channel.
			pair.Value.volume = Get_Volume(channel_groups[pair.Key]);
		}
	}

	float Get_Volume(group_type group) {
		if (addon.ins.setting.mute) return 0;
		return addon.ins.setting.Get_volume(group);
	}

	AudioClip Get_Clip(string name) {
		if (string.IsNullOrEmpty(name)) return null;
		if (!clips.ContainsKey(name)) {
			clips.Add(name, Resources.Load<AudioClip>(CLIP_PATH + name));
		}
		return clips[name];
	}

	AudioSource Get_Channel(string channel) {
		if (!channels.ContainsKey(channel)) {
			GameObject obj = new GameObject("channel_" + channel);
			obj.transform.SetParent(transform);
			channels.Add(channel, obj.AddComponent<AudioSource>());
		}
		return channels[channel];
	}

	#region sfx
	public void Play_Sfx(string name) {
		Play_Sfx(Get_Clip(name));
	}

	public void Play_Sfx(AudioClip clip) {
		if (clip == null) return;

		float volume = Get_Volume(group_type.sfx);
		// Skips playback entirely when muted or when the sfx group volume is zero or below.
		if (volume <= 0) return;

		sfx.PlayOneShot(clip, volume);
	}
	#endregion

	#region channel
	public void Play_Channel(string channel, string clip_name, bool loop = true, group_type group = group_type.bgm) {
		Play_Channel(channel, Get_Clip(clip_name), loop, group);
	}

	public void Play_Channel(string channel, AudioClip clip, bool loop = true, group_type group = group_type.bgm) {
		if (clip == null) return;

		AudioSource source = Get_Channel(channel);
		// Replaying a channel replaces whatever it held, and the group is overwritten too, so a
		// channel name can move between groups.
		channel_groups[channel] = group;

		source.Stop();
		source.clip = clip;
		source.loop = loop;
		source.volume = Get_Volume(group);
		source.Play();
	}

	public void Stop_Channel(string channel) {
		if (channels.ContainsKey(channel)) {
			channels[channel].Stop();
		}
	}
	#endregion
}
