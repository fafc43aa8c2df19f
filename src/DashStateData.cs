using System;

/// <summary>
/// Teleport dash: its KI cost, the wait before the jump and the times of its chain window and end.
/// </summary>
[Serializable]
public class DashStateData
{
	public float kiCost;
	public float waitTime;
	public float changeTime;
	public float endTime;
}
