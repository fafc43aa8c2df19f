using UnityEngine;

/// <summary>
/// A fighter's sounds: one AudioClipPlayer on its own AudioSource for each SoundData of its
/// CharacterInfo, played by SoundIndex (the data's order). Silent while sound is off.
/// </summary>
public class AudioHandle : MonoBehaviour
{
	private AudioClipPlayer[] players = new AudioClipPlayer[0];

	public void InitAudio(SoundData[] soundData)
	{
		LoadAudio(soundData);
	}

	/// <summary>
	/// Binds the data to the players; a level with more sounds gets more sources, and the sources
	/// already made are reused.
	/// </summary>
	public void LoadAudio(SoundData[] soundData)
	{
		if (soundData == null)
		{
			return;
		}
		if (players.Length < soundData.Length)
		{
			AudioClipPlayer[] newPlayers = new AudioClipPlayer[soundData.Length];
			for (int i = 0; i < players.Length; i++)
			{
				newPlayers[i] = players[i];
			}
			players = newPlayers;
		}
		for (int i = 0; i < soundData.Length; i++)
		{
			if (soundData[i] == null)
			{
				continue;
			}
			if (players[i] == null)
			{
				AudioSource source = base.gameObject.AddComponent<AudioSource>();
				players[i] = new AudioClipPlayer();
				players[i].soundData = soundData[i];
				players[i].SetSource(source);
			}
			else
			{
				players[i].SetSoundData(soundData[i]);
			}
		}
	}

	private AudioClipPlayer getPlayer(SoundIndex sound)
	{
		int index = (int)sound;
		if (index < 0 || index >= players.Length)
		{
			return null;
		}
		return players[index];
	}

	public void PlaySound(SoundIndex sound)
	{
		if (!SingletonMono<DataManager>.I.isSoundOn)
		{
			return;
		}
		AudioClipPlayer player = getPlayer(sound);
		if (player != null)
		{
			player.Play();
		}
	}

	public void PauseSound(SoundIndex sound)
	{
		AudioClipPlayer player = getPlayer(sound);
		if (player != null)
		{
			player.Pause();
		}
	}

	public void ResumeSound(SoundIndex sound)
	{
		if (!SingletonMono<DataManager>.I.isSoundOn)
		{
			return;
		}
		AudioClipPlayer player = getPlayer(sound);
		if (player != null)
		{
			player.Resume();
		}
	}
}
