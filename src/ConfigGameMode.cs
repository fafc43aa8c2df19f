using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewards, four records a difficulty and one a game mode, in GameMode order inside each
/// difficulty: the record of a match is difficulty * 4 + mode.
/// </summary>
public class ConfigGameMode : ScriptableObject
{
	public List<ConfigGameModeRecord> records;

	public ConfigGameModeRecord GetRecord(int index)
	{
		return records[index];
	}
}

[Serializable]
public class ConfigGameModeRecord
{
	public int reward;
}
