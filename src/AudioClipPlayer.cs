using DG.Tweening;
using UnityEngine;

public class AudioClipPlayer
{
    public SoundData soundData;
    private AudioSource audioSource;

    public void SetSource(AudioSource _source)
    {
        // Reads soundData, so that must be assigned before this call; clip and loop are copied
        // here, while volume and pitch wait until a play call.
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }

    public void SetSoundData(SoundData _data)
    {
        // Writes to audioSource at once, so a source must already be set through SetSource or
        // ReplaceSourceAndApply.
        soundData = _data;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }

    public void ApplySoundData(SoundData _data)
    {
        soundData = _data;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }

    public void ReplaceSourceAndApply(AudioSource _source)
    {
        audioSource = _source;
        audioSource.clip = soundData.clip;
        audioSource.loop = soundData.isLoop;
    }

    public void StopSmooth()
    {
        // Tweens the volume to 0 over 0.3 seconds, then FinishFade stops the source; the volume
        // stays at 0 until a play method restores it.
        audioSource.DOFade(0f, 0.3f).OnComplete(FinishFade);
    }

    public void Pause()
    {
        audioSource.Pause();
    }

    public void StopPlayback()
    {
        audioSource.Stop();
    }

    private void FinishFade()
    {
        audioSource.Stop();
    }

    public void Resume()
    {
        // UnPause continues from the paused position rather than restarting the clip.
        audioSource.UnPause();
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    public void PlayClean()
    {
        // Kills any fade still running, so its completion callback cannot stop this new playback;
        // volume then resets from soundData, undoing a fade's 0.
        audioSource.DOKill();
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }

    public void Play()
    {
        audioSource.DOKill();
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }

    public void FadeAndStop()
    {
        // Same 0.3-second fade to silence as StopSmooth, ending in FinishFade.
        audioSource.DOFade(0f, 0.3f).OnComplete(FinishFade);
    }


    public void PauseSource()
    {
        audioSource.Pause();
    }

    public void ResumeSource()
    {
        audioSource.UnPause();
    }

    public void ResumePlayback()
    {
        audioSource.UnPause();
    }

    public void PlayFresh()
    {
        audioSource.DOKill();
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }

    public void PlayRestart()
    {
        audioSource.DOKill();
        audioSource.volume = soundData.volume;
        audioSource.pitch = soundData.pitch;
        audioSource.Play();
    }

    public void UnpauseSource()
    {
        audioSource.UnPause();
    }
}
