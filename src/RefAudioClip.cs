/*
 * One sound of the AudioCollection, as set in the Inspector: the clip and the volume it is played
 * at. SoundEventManager keys its AudioClipConfig on this object, so each field of the collection
 * is one sound with its own sources and its own volume setting.
 */
using System;
using UnityEngine;

[Serializable]
public class RefAudioClip {
	public AudioClip clip;
	// Base volume of the clip, multiplied by its AudioClipConfig's globalMulVolume.
	public float volume = 1f;
}
