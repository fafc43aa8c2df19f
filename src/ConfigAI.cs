using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The computer fighter's levels, each belonging to one difficulty.
/// </summary>
public class ConfigAI : ScriptableObject
{
	public List<ConfigAIRecord> records;

	/// <summary>
	/// The records of one difficulty, in config order.
	/// </summary>
	public List<ConfigAIRecord> GetAiLevel(int difficulty)
	{
		List<ConfigAIRecord> result = new List<ConfigAIRecord>();
		for (int i = 0; i < records.Count; i++)
		{
			if ((int)records[i].difficulty == difficulty)
			{
				result.Add(records[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// The record with this id, or null when there is none.
	/// </summary>
	public ConfigAIRecord GetRecord(int id)
	{
		for (int i = 0; i < records.Count; i++)
		{
			if (records[i].id == id)
			{
				return records[i];
			}
		}
		return null;
	}
}

[Serializable]
public class ConfigAIRecord
{
	public int id;
	public GameDifficult difficulty;
}
