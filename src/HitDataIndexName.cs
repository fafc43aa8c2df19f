/// <summary>
/// The name of each hit of a fighter (HitData.index): the attack animations pass the combo,
/// dash and super attack hits through ChangeHitIndex, the skills name theirs.
/// </summary>
public enum HitDataIndexName
{
	ATK_COMBO_0,
	ATK_COMBO_1,
	ATK_COMBO_2,
	ATK_COMBO_3,
	DASH_ATK,
	SUPER_ATK,
	SUPER_ATK_PUSH,
	COUNTER,
	COUNTER_ATK,
	NORMAL_MOVE,
	ULTIMATE_MOVE_0,
	ULTIMATE_MOVE_1,
	ULTIMATE_MOVE_LOSE,
	ULTIMATE_MOVE_LOSE_HIT_FIGHT
}
