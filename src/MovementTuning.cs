/*
 * Serializable movement timing and speed values; AtkStateData adds an attack sound index to these
 * inherited fields.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
[Serializable]
public class MovementTuning
{
	public float moveTime;
	public float endTime;
	public float changeTime;
	public float friction;
	public float spdMax;
}

[Serializable]
public class AtkStateData : MovementTuning
{
	public SoundIndex atkSound;
}
