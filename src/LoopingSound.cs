/*
 * Wraps an AudioSource so a chosen clip loops: SetSource binds the source, sets looping and
 * assigns the clip, then Play applies volume and pitch before starting.
 */
using System;
using UnityEngine;

[Serializable]
public class LoopingSound
{
	public void SetSource(AudioSource _source)
	{
		_source.loop = true;
		this.source = _source;
		this.source.clip = this.clip;
	}

	public void Stop()
	{
		this.source.Stop();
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
	/// Null until SetSource runs, so Play and Stop must come after it.
	/// </summary>
	private AudioSource source;
}

[Serializable]
public class Music : LoopingSound
{
	public MusicIndex musicIndex;
}
