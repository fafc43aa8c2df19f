/// <summary>
/// What the AI wants to do next (AIControl.currentTask).
/// </summary>
public enum TaskIndex
{
	None,
	WantToAtk,
	WantToStrongAtk,
	WantToCounter,
	WantToTransform,
	WantToChargeEnergy,
	WantToNormalMove,
	WantToUltimateMove
}
