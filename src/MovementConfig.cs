/*
 * Serializable movement timing, friction and speed limits; SuperMoveData extends them with push
 * and attack sound indices.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
[Serializable]
public class MovementConfig
{
	public float moveTime;
	public float endMoveTime;
	public float endAtkTime;
	public float friction;
	public float spdMax;
}

[Serializable]
public class SuperMoveData : MovementConfig
{
	public SoundIndex pushSound;
	public SoundIndex atkSound;
}
