using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the player's save: loaded from a JSON file in the persistent data folder, or made new
/// on the first start, and written back whenever the currencies change and when the game pauses
/// or quits.
/// </summary>
public class DataManager : SingletonMono<DataManager>
{
	const string SAVE_FILE = "save.json";

	[HideInInspector]
	public GameSaveData saveData;

	public bool isMusicOn = true;
	public bool isSoundOn = true;

	public int zeni
	{
		get { return saveData.zeni; }
	}

	public int diamond
	{
		get { return saveData.diamond; }
	}

	/// <summary>
	/// The first purchase bonus stays on offer until a pack has been bought.
	/// </summary>
	public bool hasFirstPurchaseBonus
	{
		get
		{
			foreach (var pair in saveData.iapPurchased)
			{
				if (pair.Value > 0)
				{
					return false;
				}
			}
			return true;
		}
	}

	string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SAVE_FILE); }
	}

	/// <summary>
	/// Needs the fighter config: a new save unlocks the free fighters.
	/// </summary>
	public void Init(Action _callback)
	{
		LoadData();
		if (_callback != null)
		{
			_callback();
		}
	}

	void LoadData()
	{
		saveData = null;
		if (File.Exists(SavePath))
		{
			saveData = JsonConvert.DeserializeObject<GameSaveData>(File.ReadAllText(SavePath));
		}
		if (saveData == null)
		{
			saveData = new GameSaveData();
			saveData.InitData();
			SaveData();
		}
	}

	public void SaveData()
	{
		if (saveData == null)
		{
			return;
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonConvert.SerializeObject(saveData, Formatting.Indented));
	}

	public bool IsUnlockCharacter(string name)
	{
		return saveData.unlockCharacter != null && saveData.unlockCharacter.Contains(name);
	}

	public void AddZeni(int value)
	{
		saveData.zeni += value;
		SaveData();
	}

	public void SpendZeni(int value)
	{
		saveData.zeni -= value;
		SaveData();
	}

	public void SpendDiamond(int value)
	{
		saveData.diamond -= value;
		SaveData();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			SaveData();
		}
	}

	void OnApplicationQuit()
	{
		SaveData();
	}
}
