/*
 * Holds the hashes of the fighters' animator state names, computed once when the class is first
 * used. Animator.Play calls can then pass an int instead of hashing a string each time. A state
 * plays only if its string here matches the state name in the animator controller exactly, case
 * included. A misspelled name gives a hash that matches no state.
 */
using UnityEngine;

/// <summary>
/// The hashes of the fighters' animator states, for Animator.Play.
/// </summary>
public static class AnimationIndex
{
	/// <summary>
	/// These are static readonly rather than const because StringToHash is a runtime call.
	/// </summary>
	public static readonly int IDLE = Animator.StringToHash("IDLE");
	public static readonly int MOVE_FORWARD = Animator.StringToHash("MOVE_FORWARD");
	public static readonly int MOVE_BACK = Animator.StringToHash("MOVE_BACK");
	public static readonly int MOVE_UP = Animator.StringToHash("MOVE_UP");
	public static readonly int MOVE_DOWN = Animator.StringToHash("MOVE_DOWN");
	public static readonly int BLOCK = Animator.StringToHash("BLOCK");
	public static readonly int CHARGE = Animator.StringToHash("CHARGE");
	public static readonly int TRANSFORM = Animator.StringToHash("TRANSFORM");
	public static readonly int DASH = Animator.StringToHash("DASH");
	public static readonly int DASH_ATK_FORWARD = Animator.StringToHash("DASH_ATK_FORWARD");
	public static readonly int DASH_ATK_BACK = Animator.StringToHash("DASH_ATK_BACK");
	public static readonly int DASH_ATK_UP = Animator.StringToHash("DASH_ATK_UP");
	public static readonly int DASH_ATK_DOWN = Animator.StringToHash("DASH_ATK_DOWN");
	/// <summary>
	/// There are four combo hashes, the same count as the four NPCAtkComboState objects NpcControl
	/// creates.
	/// </summary>
	public static readonly int ATK_COMBO_0 = Animator.StringToHash("ATK_COMBO_0");
	public static readonly int ATK_COMBO_1 = Animator.StringToHash("ATK_COMBO_1");
	public static readonly int ATK_COMBO_2 = Animator.StringToHash("ATK_COMBO_2");
	public static readonly int ATK_COMBO_3 = Animator.StringToHash("ATK_COMBO_3");
	public static readonly int HIT_NORMAL_0 = Animator.StringToHash("HIT_NORMAL_0");
	public static readonly int HIT_NORMAL_1 = Animator.StringToHash("HIT_NORMAL_1");
	public static readonly int HIT_HARD = Animator.StringToHash("HIT_HARD");
	public static readonly int DEAD = Animator.StringToHash("DEAD");
	public static readonly int FALL = Animator.StringToHash("FALL");
	public static readonly int WIN = Animator.StringToHash("WIN");
	public static readonly int COUNTER = Animator.StringToHash("COUNTER");
	public static readonly int COUNTER_PREPARE = Animator.StringToHash("COUNTER_PREPARE");
	public static readonly int NORMAL_SKILL_0 = Animator.StringToHash("NORMAL_SKILL_0");
	public static readonly int NORMAL_SKILL_1 = Animator.StringToHash("NORMAL_SKILL_1");
	public static readonly int SUPER_ATK_DASH = Animator.StringToHash("SUPER_ATK_DASH");
	public static readonly int SUPER_ATK = Animator.StringToHash("SUPER_ATK");
	public static readonly int ULTIMATE_SKILL = Animator.StringToHash("ULTIMATE_SKILL");
	public static readonly int SHOW_UP = Animator.StringToHash("SHOW_UP");
	public static readonly int PREPARE = Animator.StringToHash("PREPARE");
	public static readonly int INTRO = Animator.StringToHash("INTRO");
}
