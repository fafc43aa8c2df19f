/*
 * Serializable quest record with an id, description text, and target and reward amounts.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class QuestData
{
	public int id;
	public string desciption;
	public int target;
	public int reward;
}
