/*
 * Binds a serialized clip to an AudioSource through SetSource, then Play copies the stored volume
 * and pitch onto that source before starting it. Unlike the looping variant, it leaves the
 * source's loop flag as it is.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundEffect
{
	public void SetSource(AudioSource _source)
	{
		this.source = _source;
		this.source.clip = this.clip;
	}

	public void Play()
	{
		this.source.volume = this.volume;
		this.source.pitch = this.pitch;
		this.source.Play();
	}

    public AudioClip clip;

	public float volume;

	public float pitch;

	/// <summary>
	/// Null until SetSource runs, so Play throws if it is called first.
	/// </summary>
	private AudioSource source;
}

[Serializable]
public class MenuSound : SoundEffect
{
	public MenuSoundIndex soundIndex;
}
