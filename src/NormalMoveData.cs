using System;

/// <summary>
/// Ki blast: its KI cost, its end time, the hand effect and the projectile.
/// </summary>
[Serializable]
public class NormalMoveData
{
	public float kiCost;
	public float endTime;
	public ParticleFxData particleFx;
	public ParticleFxData projectile;
}
