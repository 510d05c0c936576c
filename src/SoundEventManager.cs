/*
 * Plays the game's sounds, the RefAudioClips of the AudioCollection, through AudioSources on its
 * own object. It lives in the Loading scene and, like Globals, the first copy is kept across scene
 * loads and later copies remove themselves; scripts reach it through the static I. Each clip gets
 * one AudioClipConfig (findcfg) which knows whether the clip plays and its volume. Play plays a
 * clip once, calling back when it has played; PlayLoop loops it until StopLoop lets the loop end
 * its turn or StopLoopNow cuts it. The optional float is a delay in seconds before the sound
 * starts, and the int of the stops the number of loops to stop, the latest first (-1: all).
 * It does not look at the player's sound and music settings: its callers do.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundEventManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake or by the I getter. Any later SoundEventManager whose Awake finds a
	/// different value here removes itself.
	/// </summary>
	private static SoundEventManager _instance;

	private readonly Dictionary<RefAudioClip, AudioClipConfig> configs = new Dictionary<RefAudioClip, AudioClipConfig>();
	// The config of a missing RefAudioClip: it never plays.
	private AudioClipConfig nullConfig;

	void Awake() {
		if (_instance != null && _instance != this) {
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		else {
			_instance = this;
			DontDestroyOnLoad(this);
		}
	}

	public static SoundEventManager I {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<SoundEventManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The playing state of a clip, made the first time it is asked for and the same ever after.
	/// </summary>
	public AudioClipConfig findcfg(RefAudioClip clip) {
		if (clip == null) {
			if (nullConfig == null)
				nullConfig = new AudioClipConfig(null, this);
			return nullConfig;
		}
		AudioClipConfig cfg;
		if (!configs.TryGetValue(clip, out cfg)) {
			cfg = new AudioClipConfig(clip, this);
			configs[clip] = cfg;
		}
		return cfg;
	}

	/// <summary>
	/// Plays the clip once, after delay seconds.
	/// </summary>
	public void Play(RefAudioClip clip, float delay = 0f) {
		findcfg(clip).Play(false, null, delay);
	}

	/// <summary>
	/// Plays the clip once and calls onPlayed when it has played, after the clip's length.
	/// </summary>
	public void Play(RefAudioClip clip, Action onPlayed) {
		findcfg(clip).Play(false, onPlayed, 0f);
	}

	/// <summary>
	/// Plays the clip in a loop, after delay seconds, until it is stopped.
	/// </summary>
	public void PlayLoop(RefAudioClip clip, float delay = 0f) {
		findcfg(clip).Play(true, null, delay);
	}

	/// <summary>
	/// Plays the config's clip in a loop, after delay seconds, and calls onStopped once the loop
	/// has been stopped and is over.
	/// </summary>
	public void PlayLoop(AudioClipConfig cfg, Action onStopped, float delay) {
		cfg.Play(true, onStopped, delay);
	}

	/// <summary>
	/// Lets count loops of the clip (-1: all) play to the end of their turn, and stop there.
	/// </summary>
	public void StopLoop(RefAudioClip clip, int count) {
		findcfg(clip).StopLoop(count);
	}

	/// <summary>
	/// Stops every loop of the clip at once.
	/// </summary>
	public void StopLoopNow(RefAudioClip clip) {
		findcfg(clip).StopLoopNow(-1);
	}

	/// <summary>
	/// Stops count loops of the config's clip (-1: all) at once, the latest started first.
	/// </summary>
	public void StopLoopNow(AudioClipConfig cfg, int count) {
		cfg.StopLoopNow(count);
	}
}
