/// <summary>
/// The values PlayerControl and NpcControl keep that BaseCharacter.cs does not declare.
/// </summary>
public partial class BaseCharacter {
	protected int def;
	/// While set, Update skips input and the state machine.
	protected bool isFrozen;
	/// The hit data of the running attack: the attack animations write it through ChangeHitIndex and
	/// SetHitDataIndex, hitOpponent reads it.
	protected HitDataIndexName _hitDataIndex;
}
