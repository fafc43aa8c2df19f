using System;

/// <summary>
/// Ultimate beam: its KI cost, the charge window, its end time, the push of each press in a beam
/// clash, and the effects and projectile it spawns.
/// </summary>
[Serializable]
public class UltimateMoveData
{
	public float kiCost;
	public float chargeEnergyTime;
	public float endTime;
	public float pushSpeed;
	public ParticleFxData[] prepareFx;
	public ParticleFxData[] auraFx;
	public ParticleFxData projectile;
}
