using System;

/// <summary>
/// KI charge: the wait before the charge starts, the longer wait of a transform, and the KI gained
/// each second.
/// </summary>
[Serializable]
public class ChargeEnergyData
{
	public float waitTime;
	public float tranformTime;
	public float recoverySpd;
}
