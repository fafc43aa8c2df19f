using UnityEngine;

/// <summary>
/// One power level of a fighter: its stats, sounds, hits and the data of each of its states.
/// InGameManager loads one for each level name of the fighter's record.
/// </summary>
public class CharacterInfo : ScriptableObject
{
	public string fighterName;
	/// <summary>
	/// The name PlayerControl formats into the animator controller path.
	/// </summary>
	public string animatorController;
	/// <summary>
	/// One entry for each SoundIndex, in its order.
	/// </summary>
	public SoundData[] soundData;

	public int maxHP;
	public float maxKI;
	public float def;
	public Color kiColor = Color.white;
	public Color ghostColor = Color.white;
	public Vector2 moveSpd = new Vector2(150, 100);

	public HitData[] hitDataList;

	public AtkStateData[] atkData;
	public DashStateData dashStateData;
	public CounterStateData counterStateData;
	public NormalMoveData normalMoveData;
	public SuperMoveData superMoveData;
	public UltimateMoveData ultimateMoveData;
	public ChargeEnergyData chargeEnergyData;
}
