/*
 * A ScriptableObject asset that holds a list of QuestData records.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigDailyMission : ScriptableObject
{
	public List<QuestData> records;
}
