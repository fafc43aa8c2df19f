// Stands in for the Unity engine's audio (not rebuilt here): clips and sources keep their state and play time; no sound is output.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		/// <summary>A silent clip of that many samples.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
	}

	/// <summary>Plays silently: isPlaying stays true for the clip's length (scaled by pitch) unless it loops, is stopped or paused.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1f;
		float vol = 1f;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float startedAt, pausedAt, oneShotEnd;

		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
		public float time => !playing ? 0f : ((paused ? pausedAt : Time.unscaledTime) - startedAt) * Math.Abs(pitch);
		public bool isPlaying
		{
			get {
				if (Time.unscaledTime < oneShotEnd) return true;
				if (!playing || paused || clip == null) return false;
				if (loop) return true;
				if (time < clip.length) return true;
				playing = false;
				return false;
			}
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true; paused = false; startedAt = Time.unscaledTime;
		}
		public void Stop() { playing = false; paused = false; oneShotEnd = 0f; }
		public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
		public void UnPause() { if (paused) { paused = false; startedAt += Time.unscaledTime - pausedAt; } }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null) return;
			oneShotEnd = Math.Max(oneShotEnd, Time.unscaledTime + clip.length / Math.Max(Math.Abs(pitch), 1e-3f));
		}
	}
}
