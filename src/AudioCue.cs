/*
 * Serializable audio settings (clip, volume, pitch and loop flag). SoundData inherits them and
 * adds no fields of its own.
 */
using FyberPlugin;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class AudioCue
{
	public AudioClip clip;

	public float volume;

	public float pitch;

	public bool isLoop;
}

[Serializable]
public class SoundData : AudioCue
{
}
