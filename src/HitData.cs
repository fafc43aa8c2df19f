using System;
using UnityEngine;

/// <summary>
/// One hit a fighter can deal: how hard it lands, where it pushes, its damage and knockback.
/// </summary>
[Serializable]
public class HitData
{
	public HitDataIndexName index;
	public HitType hitType;
	public HitDirection hitDirection;
	public int dame;
	public float pushForce;
	public float moveTime;
	public float friction;
	public float stunTime;
	public bool canCounter;
	public bool canBreakBlock;
	public Transform hitFx;
	public SoundIndex hitSound;
}
