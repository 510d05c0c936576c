/*
 * The playing state of one RefAudioClip, made and kept by SoundEventManager (findcfg). It owns
 * the AudioSources that play the clip, on the manager's object, one for each sound playing at the
 * same time; a source whose sound has ended is used again. isPlaying tells whether any of them is
 * sounding, and globalMulVolume scales the clip's own volume on all of them, at once and for later
 * plays. A one-shot ends when the clip's length has passed; a loop plays until stopped, either at
 * once or at the end of the current turn of the clip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioClipConfig {

	// One AudioSource and what it plays. serial changes at each start and end, so that a wait
	// started for an earlier sound of the source does not end a later one.
	class Voice {
		public AudioSource source;
		public bool playing;
		public bool loop;
		public bool releasing;
		public float startTime;
		public int order;
		public int serial;
		public Action onEnd;
	}

	private readonly RefAudioClip _ref;
	private readonly SoundEventManager _owner;
	private readonly List<Voice> _voices = new List<Voice>();
	private float _globalMulVolume = 1f;
	private int _order;
	// Changed by every stop, so a loop waiting for its delay knows it was stopped meanwhile.
	private int _stopSerial;

	internal AudioClipConfig(RefAudioClip reference, SoundEventManager owner) {
		_ref = reference;
		_owner = owner;
	}

	public bool isPlaying {
		get {
			foreach (Voice v in _voices) {
				if (v.playing)
					return true;
			}
			return false;
		}
	}

	public float globalMulVolume {
		get { return _globalMulVolume; }
		set {
			_globalMulVolume = value;
			foreach (Voice v in _voices) {
				if (v.playing)
					v.source.volume = Volume();
			}
		}
	}

	private AudioClip Clip() {
		return _ref != null ? _ref.clip : null;
	}

	private float Volume() {
		return (_ref != null ? _ref.volume : 1f) * _globalMulVolume;
	}

	/// <summary>
	/// Plays the clip once, or in a loop, after delay seconds (at once for 0). onEnd is called
	/// when the sound is over: a one-shot after the clip's length, a loop when it is stopped. With
	/// no clip set nothing plays and onEnd is called at once.
	/// </summary>
	internal void Play(bool loop, Action onEnd, float delay) {
		if (delay > 0f) {
			_owner.StartCoroutine(PlayLater(loop, onEnd, delay));
			return;
		}
		StartVoice(loop, onEnd);
	}

	private IEnumerator PlayLater(bool loop, Action onEnd, float delay) {
		int stops = _stopSerial;
		yield return new WaitForSeconds(delay);
		if (loop && stops != _stopSerial) {
			// Stopped before it began: the loop is over without having played.
			if (onEnd != null)
				onEnd();
			yield break;
		}
		StartVoice(loop, onEnd);
	}

	private void StartVoice(bool loop, Action onEnd) {
		AudioClip clip = Clip();
		if (clip == null) {
			if (onEnd != null)
				onEnd();
			return;
		}

		Voice voice = null;
		foreach (Voice v in _voices) {
			if (!v.playing) {
				voice = v;
				break;
			}
		}
		if (voice == null) {
			voice = new Voice();
			voice.source = _owner.gameObject.AddComponent<AudioSource>();
			_voices.Add(voice);
		}

		voice.serial++;
		voice.playing = true;
		voice.loop = loop;
		voice.releasing = false;
		voice.startTime = Time.time;
		voice.order = ++_order;
		voice.onEnd = onEnd;

		voice.source.clip = clip;
		voice.source.loop = loop;
		voice.source.volume = Volume();
		voice.source.Play();

		if (!loop)
			_owner.StartCoroutine(EndAfter(voice, voice.serial, clip.length));
	}

	private IEnumerator EndAfter(Voice voice, int serial, float seconds) {
		yield return new WaitForSeconds(seconds);
		if (voice.serial == serial && voice.playing)
			End(voice);
	}

	private void End(Voice voice) {
		voice.playing = false;
		voice.releasing = false;
		voice.serial++;
		Action onEnd = voice.onEnd;
		voice.onEnd = null;
		if (onEnd != null)
			onEnd();
	}

	// The playing loops, the latest started first; with all, also those already ending their turn.
	private List<Voice> Loops(int count, bool all) {
		List<Voice> loops = new List<Voice>();
		foreach (Voice v in _voices) {
			if (v.playing && v.loop && (all || !v.releasing))
				loops.Add(v);
		}
		loops.Sort((a, b) => b.order.CompareTo(a.order));
		if (count >= 0 && loops.Count > count)
			loops.RemoveRange(count, loops.Count - count);
		return loops;
	}

	/// <summary>
	/// Lets count playing loops (all of them for a negative count) end at the end of their
	/// current turn of the clip.
	/// </summary>
	internal void StopLoop(int count) {
		_stopSerial++;
		AudioClip clip = Clip();
		float length = clip != null ? clip.length : 0f;
		foreach (Voice v in Loops(count, false)) {
			v.releasing = true;
			v.source.loop = false;
			float left = 0f;
			if (length > 0f)
				left = length - ((Time.time - v.startTime) % length);
			_owner.StartCoroutine(EndAfter(v, v.serial, left));
		}
	}

	/// <summary>
	/// Stops count playing loops (all of them for a negative count) at once.
	/// </summary>
	internal void StopLoopNow(int count) {
		_stopSerial++;
		foreach (Voice v in Loops(count, true)) {
			v.source.Stop();
			End(v);
		}
	}
}
