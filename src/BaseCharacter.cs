/*
 * Base class for fighters. It holds per-power-level character data, hit points, ki and the current
 * state, and leaves the fight, hit and AI hooks as virtual methods for subclasses. The HP and KI
 * setters push each change to the hub display, and an HP at or below zero goes to OnDead. Attack
 * data comes from looking up the hit index set during an attack in the current power level's hit
 * list. hub must be assigned before HP or KI is written.
 */
using UnityEngine;
using DG.Tweening;

using CodeStage.AntiCheat.ObscuredTypes;

public class BaseCharacter: MonoBehaviour {
	[HideInInspector]
	public BaseCharacter _oppenent;

	public LayerMask opMask;

	/// <summary>
	/// Indexes powerInfos by powerLevel, so powerLevel must stay between 0 and powerInfos.Length -
	/// 1.
	/// </summary>
	public CharacterInfo 	currentPowerData	{get{return powerInfos[powerLevel];}}
	/// <summary>
	/// Reads the level below the current one, so powerLevel must be at least 1.
	/// </summary>
	public CharacterInfo 	previousPowerData	{get{return powerInfos[powerLevel - 1];}}
	public bool 				isMaxPowerLevel		{get{return powerLevel == powerInfos.Length -1;}}
	public bool 				showPowerAura		{get{return powerLevel > 0;}}

	public bool				isDead				{get{return dead;}}
	public StateID			stateID				{get { return currentState.ID;}}
	public bool				isTraining			{get{return _isTraining;}}

	[HideInInspector]
	public Animator 			animator;
	[HideInInspector]
	public FighterEffectSpam 	effectSpam;
	[HideInInspector]
	public GhostEffect			ghostEffect;
	[HideInInspector]
	public AudioHandle			audioHandle;
	[HideInInspector]
	public FighterMoveController2D	moveHandler;

	/// Powerlevel Data
	protected CharacterInfo[] powerInfos;
	protected int powerLevel = 0;	

	/// Basic
	protected Transform rootTransform;
	protected Transform pivotTransform;
	[HideInInspector]
	public Transform _trans;

	[HideInInspector]
	public bool isFacingRight = false;
	[HideInInspector]
	public bool canBeAtkCombo = true;
	[HideInInspector]
	public bool canBeDashAtk = false;
	[HideInInspector]
	public bool canCounterAtk = false;
	protected bool dead = false;

	public BasicState currentState;
	protected bool _isTraining;

	protected bool inFight;
	/// While set, Update skips input and the state machine.
	protected bool isFrozen;

	[HideInInspector]
	public Hub hub;

	/// player aspect
	protected ObscuredInt	maxHitPoints;
	private ObscuredInt	_HP;
	/// <summary>
	/// Any write of zero or below calls OnDead, even a repeat while already dead. Otherwise the hub
	/// gets the fraction of maxHitPoints: 30 of 120 shows 0.25.
	/// </summary>
	public ObscuredInt HP{
		get { return _HP; }
		set { 
			_HP = value;
			if (_HP <= 0) {
				OnDead ();
			} else {
				hub.SetHp ((float)_HP / (float)maxHitPoints);
			}
		}
	}
	protected ObscuredFloat	kiValue;
	protected ObscuredInt	hitPointsCap;
	protected int def;
	/// player aspect
	private ObscuredFloat _KI = 0f;
	public ObscuredFloat KI{
		get { return _KI; }
		set { 
			_KI = value;
			hub.SetKi (_KI);
		}
	}

	/// The hit data of the running attack: the attack animations write it through ChangeHitIndex and
	/// SetHitDataIndex, hitOpponent reads it.
	protected HitDataIndexName _hitDataIndex;

	public void ChangeHitIndex(HitDataIndexName index) {_hitDataIndex = index;}

	public virtual void Reborn() {
		// Restores half of maxHitPoints through the HP setter: 100 gives 50 and the hub shows 0.5.
		// dead is cleared afterwards because the setter never touches it.
		HP = maxHitPoints / 2;
		dead = false;
	}

	public virtual void InitFighter(CharacterInfo[] _lvPowerInfo) { }

	public virtual void StartFight() { }

	public virtual void PlayAnimation(int animHash) { animator.Play( animHash);}

	public virtual void PlaySound(SoundIndex sound) {audioHandle.PlaySound(sound);}

	public virtual void OnGetHit (HitData hit, Vector3 position) { }

	public virtual void hitOpponent (Vector3 position) { }

	/// <summary>
	/// Leaves _HP as written and only forces the hub bar to zero.
	/// </summary>
	public virtual void OnDead(){
		dead = true;
		hub.SetHp(0f);
	}

	public virtual void OnWin() { }

	public virtual void OnPause() { }

	public virtual void OnResume() { }

	public void SetHitDataIndex(HitDataIndexName index) {_hitDataIndex = index;}

	/// <summary>
	/// Searches the current power level's list in order and returns the first match, or null when
	/// none matches, so callers must check.
	/// </summary>
	public HitData GetHitData(HitDataIndexName index)
	{
		int hitCount = currentPowerData.hitDataList.Length;
		for(int i = 0; i < hitCount; ++i)
		{
			if( currentPowerData.hitDataList[i].index == index)
				return currentPowerData.hitDataList[i];
		}
		return null;
	}

	public virtual void AlertAI(StateID stateID) { }

	public virtual void AlertUltimateMove() { }

	public CharacterInfo GetCurrentPowerData() {return currentPowerData;}

	public CharacterInfo GetPreviousPowerData() {return previousPowerData;}

	public bool GetIsMaxPowerLevel() {return isMaxPowerLevel;}

	public bool GetShowPowerAura() {return showPowerAura;}

	public bool GetIsDead() {return isDead;}

	public StateID GetStateID() {return stateID;}

	public bool GetIsTraining() {return isTraining;}

	public ObscuredInt GetHP() {return HP;}

	public ObscuredFloat GetKI() {return KI;}

	public void SetHP(ObscuredInt value) {HP = value;}

	public void SetKI(ObscuredFloat value) {KI = value;}

	public HitData FindHitData(HitDataIndexName index) {return GetHitData(index);}
}
