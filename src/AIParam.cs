/*
 * Holds tunable AI settings for a computer-controlled fighter: percentage rates from 0 to 100
 * grouped under Inspector headers, plus distance thresholds and an action delay. Because it is
 * serializable, it can be edited as a nested field in the Unity Inspector.
 */
using UnityEngine;

[System.Serializable]
public class AIParam  {
	[Header("Defend / Counter Rate")]
	[Range(0,100)]
	public int defendRate;
	[Range(0,100)]
	public int dashCounterRate;
	[Range(0,100)]
	public int counterAtkRate;
	[Range(0,100)]
	public int counterStrongAtkRate;
	[Range(0,100)]
	public int counterCounterRate;
	[Range(0,100)]
	public int counterBlockRate;
	[Range(0,100)]
	public int blockCounterRate;

	/// <summary>
	/// [Range] only clamps the Inspector slider; values assigned from code are not limited to
	/// 0–100.
	/// </summary>
	[Range(0, 100)]
	[Header("Melee Attack Rate")]
	public int meleeRate;
	[Range(0, 100)]
	public int atkComboRate;
	[Range(0,100)]
	public int atkStrongRate;
	[Range(0,100)]
	public int counterRate;
	[Range(0,100)]
	public int stopAtkRate;

	[Range(0, 100)]
	[Header("Skill Rate")]
	public int normalSkillRate;
	[Range(0,100)]
	public int superSkillRate;

	[Range(0, 100)]
	[Header("KI Rate")]
	public int chargeRate;
	[Range(0,100)]
	public int transormRate;

	[Header("Range Data")]
	public float meleeRange = 70f;
	public float defendMoveRange = 100f;
	public float strongAtkRange = 100f;

	[Header("Delay Time Action")]
	public float actionDelay = 0.1f;
}
