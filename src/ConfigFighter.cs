using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fighters, in the order of the fighter slots. A fighter with unlock_price 0 is free from
/// the start.
/// </summary>
public class ConfigFighter : ScriptableObject
{
	public List<ConfigFighterRecord> records;
}

[Serializable]
public class ConfigFighterRecord
{
	public string name;
	public string image;
	public int unlock_price;
	/// <summary>
	/// One name for each power level, the weakest first; InGameManager loads one CharacterInfo for each.
	/// </summary>
	public string[] levelData;

	public string[] GetLevelData()
	{
		return levelData;
	}
}
