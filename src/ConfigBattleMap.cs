using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stages. A record's prefab is the name InGameManager formats into the map prefab path.
/// </summary>
public class ConfigBattleMap : ScriptableObject
{
	public List<ConfigBattleMapRecord> records;
}

[Serializable]
public class ConfigBattleMapRecord
{
	public string name;
	public string prefab;
}
