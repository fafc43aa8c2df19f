using System;

/// <summary>
/// Counter: the lunge (spd, moveTime, friction as a per-frame multiplier), the times, and what
/// spawns once the counter is armed.
/// </summary>
[Serializable]
public class CounterStateData
{
	public float spd;
	public float moveTime;
	public float friction;
	public float endTime;
	public float counterTime;
	public ParticleFxData[] particleFx;
	public ParticleFxData[] projectile;
}
