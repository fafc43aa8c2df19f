/// <summary>
/// The id of each fighter state (BasicState._stateID).
/// </summary>
public enum StateID
{
	NullStateID,
	IdleStateID,
	MoveStateID,
	AtkComboStateID,
	DashStateID,
	BlockStateID,
	CounterStateID,
	ChargeEnergyStateID,
	NormalMoveStateID,
	SuperMoveStateID,
	UltimateMoveStateID,
	HitNormalStateID,
	HitHardStateID
}
