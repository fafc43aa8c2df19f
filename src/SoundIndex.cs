/// <summary>
/// The battle sounds of a fighter (AudioHandle); each SoundData of a CharacterInfo plays one of them, in this order.
/// </summary>
public enum SoundIndex
{
	JUMP,
	TELEPORT,
	GROUND_SMASH,
	COUNTER,
	COUNTER_PREPARE,
	TRANSFORM,
	HIT_3,
	HIT_5,
	NORMAL_SKILL,
	NORMAL_MOVE_01,
	FINAL_SKILL_CHARGE,
	FINAL_SKILL_LAUNCH,
	KI_CHARGE_LOOP
}
