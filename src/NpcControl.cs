/*
 * The computer-controlled fighter, built on BaseCharacter. InitFighter reads the game mode and
 * power data, finds its child objects and components, and creates one NPC state of each kind bound
 * to this fighter. It loads the current power level's animator, HP, KI and defence, and only then
 * starts its AIControl child. Until StartFight the fighter sits in a NullState; after that, Update
 * runs the current state and ChangeState swaps it, alerting the opponent's AI each time. Hits flow
 * from hitOpponent on the attacker to OnGetHit on the target, which blocks, counters or enters a
 * hit state and loses HP through minusHp.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Obfuscator;
using System;
using UnityEngine;

/// <summary>
/// The computer's fighter: the same body as the player's, with the NPC* states, whose choices its
/// AIControl child makes in their CheckNextState.
/// </summary>
public class NpcControl : BaseCharacter
{
	[HideInInspector]
	public AIControl aiControl;

	public NPCIdleState idleState;

	public NPCMoveState moveState;

	public NPCAtkComboState[] atkComboState;

	public NPCDashState dashState;

	public NPCBlockState blockState;

	public NPCCounterState counterState;

	public NPCChargeEnergyState chargeEnergyState;

	public NPCNormalMoveState normalMoveState;

	public NPCUltimateMoveState ultimateMoveState;

	public NPCSuperMoveState superMoveState;

	public NPCHitNormalState hitNormalState;

	public NPCHitHardState hitHardState;

	public NPCDeadState deadState;

	public NPCWinState winState;

	public override void InitFighter(CharacterInfo[] _lvPowerInfo)
	{
		// The training flag is read once here; minusHp uses it to skip all damage.
		this._isTraining = (SingletonMono<GameManager>.I.gameMode == GameMode.TRANING);
		this.powerInfos = _lvPowerInfo;
		// The computer's values are shown on player two's hub.
		this.hub = SingletonMono<InGameGUI>.I.p2Hub;
		// initComponents must run first. It finds the animator and prepares effectSpam and
		// audioHandle, which LoadLevelPower at the end of adjustComponents uses to load the
		// controller and register hit effects.
		this.initComponents();
		this.adjustComponents();
		// The AI reads the map and its owner, so it starts once the fighter is complete.
		this.aiControl = base.GetComponentInChildren<AIControl>();
		this.aiControl.InitData();
	}

	/// <summary>
	/// The same children and components as the player's fighter.
	/// </summary>
	private void initComponents()
	{
		// The object's name is a fixed prefix followed by the fighter name from the current power
		// data.
		base.gameObject.name = Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("108,178,199,119,111,13,184,202,5,50,23,50,178,102,89,128,19,191,243,25,225,0,190,237,144,144,45,96,1,7,243,251,36,78,1,10,241,217,158,198,191,190,2,205,138,183,135,242,70,182,123,4,246,217,175,29,182,122,119,59,99,160,143,165,51,42,46,149,110,66,90,95,60,236,119,36,83,79,158,62,174,253,149,51,34,115,234,151,184,118,120,216,196,32,24,46,250,74,175,31,178,127,224,8,31,117,106,224,190,53,97,197,220,75,216,126,2,164,217,97,143,246,106,76,182,246,36,37", true) + this.currentPowerData.fighterName;
		this._trans = base.transform;
		this.pivotTransform = this._trans.Find(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("76,138,252,114,169,122,46,58,43,35,223,54,138,215,191,124,227,161,240,65,75,159,117,163,190,245,208,21,75,149,201,5,122,232,14,103,56,142,242,36,158,20,53,211,83,254,70,53,201,221,93,53,149,15,106,110,127,147,41,83,97,192,172,235,184,112,2,207,27,165,77,196,203,254,89,252,143,137,39,225,187,254,51,58,2,19,227,16,33,30,144,164,79,198,94,156,173,20,137,241,79,141,143,226,147,98,56,200,109,174,203,143,148,125,111,45,54,23,79,54,109,222,24,204,40,50,30,161", true));
		// An empty marker goes under the pivot so that CalculatorSpawnPosition can turn offsets in
		// the pivot's frame into world positions. SetParent keeps world position by default, so
		// the marker's local position and scale are reset afterwards to sit exactly on the pivot.
		GameObject root = new GameObject();
		root.transform.SetParent(this.pivotTransform);
		root.transform.localPosition = Vector3.zero;
		root.transform.localScale = Vector3.one;
		this.rootTransform = root.transform;
		this.effectSpam = base.GetComponent<FighterEffectSpam>();
		// effectSpam is initialised here, before setFighterData registers hit effect prefabs with
		// it.
		this.effectSpam.Init();
		this.audioHandle = base.GetComponent<AudioHandle>();
		this.audioHandle.InitAudio(this.currentPowerData.soundData);
		this.ghostEffect = base.GetComponentInChildren<GhostEffect>();
		this.animator = base.GetComponent<Animator>();
		this.moveHandler = base.GetComponent<FighterMoveController2D>();
		this.pivotTransform.Find(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("39,132,155,120,84,205,224,97,183,196,65,195,114,221,153,150,156,151,243,43,147,181,44,116,99,31,200,162,115,191,59,251,170,24,156,211,41,238,57,148,55,91,56,3,67,170,167,226,207,45,37,88,28,201,68,212,71,181,4,157,252,189,14,241,234,16,24,233,235,221,218,42,16,206,36,203,242,83,1,65,25,252,190,244,113,188,97,175,23,116,254,230,227,245,114,16,207,246,154,240,153,184,198,75,88,16,35,82,183,179,215,162,60,158,130,248,114,114,163,2,134,58,87,213,72,207,247,96", true)).localScale = new Vector3(0.3f, 0.3f, 1f);
		// The pivot's scale is set to a size of 2 on x and y while each axis keeps its sign, so
		// (-0.5, 1, 1) becomes (-2, 2, 1) and stays mirrored; the facing methods use the same ±2.
		Vector3 localScale = this.pivotTransform.localScale;
		this.pivotTransform.localScale = new Vector3(localScale.x / Mathf.Abs(localScale.x) * 2f, localScale.y / Mathf.Abs(localScale.y) * 2f, localScale.z);
	}

	private void adjustComponents()
	{
		// Each state holds this fighter, and the four combo states get indexes 0 to 3.
		this.idleState = new NPCIdleState(this);
		this.moveState = new NPCMoveState(this);
		this.atkComboState = new NPCAtkComboState[4];
		for (int i = 0; i < 4; i++)
		{
			this.atkComboState[i] = new NPCAtkComboState(this, i);
		}
		this.dashState = new NPCDashState(this);
		this.blockState = new NPCBlockState(this);
		this.counterState = new NPCCounterState(this);
		this.chargeEnergyState = new NPCChargeEnergyState(this);
		this.normalMoveState = new NPCNormalMoveState(this);
		this.ultimateMoveState = new NPCUltimateMoveState(this);
		this.superMoveState = new NPCSuperMoveState(this);
		this.hitNormalState = new NPCHitNormalState(this);
		this.hitHardState = new NPCHitHardState(this);
		this.deadState = new NPCDeadState(this);
		this.winState = new NPCWinState(this);
		// LoadLevelPower must come after every state exists, because setFighterData calls LoadData
		// on them.
		this.LoadLevelPower();
		// Nothing runs in Update until StartFight swaps this for idleState.
		this.currentState = new NullState();
	}

	private void setFighterData()
	{
		// Only the states listed here reload their data for a power level; the block, charge, hit,
		// dead and win states are not touched. This runs at load and again on each PowerUpLevel.
		this.idleState.LoadData();
		this.moveState.LoadData();
		for (int i = 0; i < 4; i++)
		{
			this.atkComboState[i].LoadData();
		}
		this.dashState.LoadData();
		this.superMoveState.LoadData();
		this.counterState.LoadData();
		this.normalMoveState.LoadData();
		this.ultimateMoveState.LoadData();
		// Every hit entry that has a hit effect gets its prefab registered with effectSpam;
		// entries without one are skipped.
		int hitCount = this.currentPowerData.hitDataList.Length;
		for (int j = 0; j < hitCount; j++)
		{
			if (this.currentPowerData.hitDataList[j].hitFx != null)
			{
				this.effectSpam.AddNewPrefab(this.currentPowerData.hitDataList[j].hitFx, 1, 10);
			}
		}
	}

	/// <summary>
	/// Unlike the player, the computer gets no boosts and carries no HP between fights.
	/// </summary>
	public void LoadLevelPower()
	{
		this.loadRunTimeAnimator(this.currentPowerData.animatorController);
		// kiValue holds the level's maximum while KI starts at half of it, so a maxKI of 100
		// starts the fight at 50; HP starts full.
		this.kiValue = this.currentPowerData.maxKI;
		this.KI = this.kiValue / 2f;
		this.maxHitPoints = this.currentPowerData.maxHP;
		this.HP = this.maxHitPoints;
		this.def = (int)this.currentPowerData.def;
		this.setFighterData();
	}

	public void PowerUpLevel()
	{
		// The level goes up by one. Past the last entry of powerInfos it is set back to the last
		// and nothing reloads, so with three levels a fighter at level 2 stays at 2.
		this.powerLevel++;
		if (this.powerLevel < this.powerInfos.Length)
		{
			// The controller is reloaded only when its path differs from the previous level's.
			if (!this.previousPowerData.animatorController.Equals(this.currentPowerData.animatorController))
			{
				this.loadRunTimeAnimator(this.currentPowerData.animatorController);
			}
			// Only the KI maximum changes here; the current KI is kept.
			this.kiValue = this.currentPowerData.maxKI;
			this.maxHitPoints = this.currentPowerData.maxHP;
			// Damage already taken carries over to the new level.
			this.HP += this.maxHitPoints - this.previousPowerData.maxHP;
			this.def = (int)this.currentPowerData.def;
			this.setFighterData();
			this.audioHandle.LoadAudio(this.currentPowerData.soundData);
		}
		else
		{
			this.powerLevel = this.powerInfos.Length - 1;
		}
	}

	private void loadRunTimeAnimator(string path)
	{
		// The path is placed into a fixed format and loaded with Resources.Load. If nothing is
		// found there, Resources.Load returns null and the animator is left with no controller.
		string controllerPath = string.Format(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("165,113,233,77,44,205,200,224,190,166,116,146,96,247,50,10,196,165,32,17,140,95,31,14,157,208,252,73,7,107,254,26,51,59,221,189,190,3,75,198,133,207,25,25,143,237,113,62,10,11,43,225,132,86,172,125,115,51,242,162,116,38,36,54,199,46,126,46,240,52,16,155,18,87,34,28,119,115,43,235,140,31,238,57,143,70,199,217,236,254,16,191,18,238,33,59,132,219,105,196,200,74,242,180,224,170,201,11,201,25,125,122,178,244,131,151,221,89,206,30,202,211,14,88,33,174,189,203", true), path);
		this.animator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load(controllerPath);
	}

	/// <summary>
	/// The state runs, then its CheckNextState asks the AI what comes next. Alerts that the
	/// thinking of the move and charge states has read are cleared after it.
	/// </summary>
	private void Update()
	{
		if (this.isFrozen)
		{
			return;
		}
		// The state is read once before it runs, because ExcuseState or CheckNextState can call
		// ChangeState. The alert reset below therefore tests the state that just ran, not the one
		// it switched to.
		BasicState state = this.currentState;
		state.ExcuseState();
		state.CheckNextState();
		if (state == this.moveState || state == this.chargeEnergyState)
		{
			this.aiControl.ResetAlertData();
		}
	}

	public void UpdateFacingEnemy()
	{
		Vector3 direction;
		// Facing is decided on x alone, and the pivot's x scale of 2 or -2 mirrors the fighter, so
		// on the ground right is the same vector either way. In the air the pivot tilts along the
		// line to the opponent, and that vector is reversed when facing left to undo the mirror.
		// With the opponent at (10, 10) and this fighter at (0, 0), the pivot's right becomes
		// about (0.71, 0.71).
		if (this._oppenent._trans.position.x > this._trans.position.x)
		{
			this.isFacingRight = true;
			this.pivotTransform.localScale = new Vector3(2f, 2f, 1f);
			if (this.moveHandler.isGrounded)
			{
				direction = Vector3.right;
			}
			else
			{
				direction = (this._oppenent._trans.position - this._trans.position).normalized;
			}
		}
		else
		{
			this.isFacingRight = false;
			this.pivotTransform.localScale = new Vector3(-2f, 2f, 1f);
			if (this.moveHandler.isGrounded)
			{
				direction = Vector3.right;
			}
			else
			{
				direction = (this._trans.position - this._oppenent._trans.position).normalized;
			}
		}
		this.pivotTransform.right = direction;
	}

	public void ForceFacingEnemy()
	{
		// Unlike UpdateFacingEnemy, this tilts toward the opponent even on the ground and leaves
		// isFacingRight unchanged.
		bool opponentOnRight = this._oppenent._trans.position.x > this._trans.position.x;
		this.pivotTransform.localScale = new Vector3(opponentOnRight ? 2f : -2f, 2f, 1f);
		Vector3 direction = opponentOnRight ? (this._oppenent._trans.position - this._trans.position) : (this._trans.position - this._oppenent._trans.position);
		this.pivotTransform.right = direction.normalized;
	}

	public void StopFacingEnemy()
	{
		this.pivotTransform.right = Vector3.right;
	}

	public Vector3 GetOpDirection()
	{
		return (this._oppenent._trans.position - this._trans.position).normalized;
	}

	public Vector3 GetAtkDirection()
	{
		// On the ground attacks go level along the transform's right, negated when facing left; in
		// the air they go straight at the opponent.
		if (this.moveHandler.isGrounded)
		{
			if (this.isFacingRight)
			{
				return this._trans.right;
			}
			return -this._trans.right;
		}
		return (this._oppenent._trans.position - this._trans.position).normalized;
	}

	/// <summary>
	/// Skills are fired straight at the opponent, on the ground as in the air.
	/// </summary>
	public Vector3 GetSkillDirection()
	{
		return (this._oppenent._trans.position - this._trans.position).normalized;
	}

	public Vector3 CalculatorSpawnPosition(Vector3 offset)
	{
		// The offset is in the pivot's frame, so it follows the mirroring and tilt. With the pivot
		// scaled (-2, 2, 1) and no tilt, an offset of (1, 0, 0) lands 2 units left of the pivot.
		// The marker stays at the offset after the call.
		this.rootTransform.localPosition = offset;
		return this.rootTransform.position;
	}

	public void RecoveryKI()
	{
		// KI rises by 5 per call with no cap here; IsMaxKi tells when it has reached the level's
		// maximum.
		this.KI += 5f;
	}

	public bool IsMaxKi()
	{
		return this.KI >= this.currentPowerData.maxKI;
	}

	public void ChangeState(BasicState nextState)
	{
		// A dead fighter never changes state again.
		if (this.dead)
		{
			return;
		}
		this.currentState.ExitState();
		this.currentState = nextState;
		this.currentState.EnterState();
		// Every change sends the new state ID to the opponent's AlertAI.
		this._oppenent.AlertAI(this.currentState.ID);
	}

	public override void AlertAI(StateID stateID)
	{
		this.aiControl.Alert(stateID);
	}

	public override void AlertUltimateMove()
	{
		this.aiControl.AlertUltimateMove();
	}

	public override void hitOpponent(Vector3 position)
	{
		// A super move landing while the opponent is in a combo does nothing at all, not even call
		// the opponent's OnGetHit.
		if (this.stateID == StateID.SuperMoveStateID && this._oppenent.stateID == StateID.AtkComboStateID)
		{
			return;
		}
		HitData hitData = base.GetHitData(this._hitDataIndex);
		// An opponent countering is left to its own OnGetHit, which still runs at the end of this
		// method.
		if (this._oppenent.canCounterAtk && this._oppenent.stateID == StateID.CounterStateID && hitData.canCounter)
		{
		}
		else if (this._oppenent.stateID == StateID.BlockStateID && !hitData.canBreakBlock)
		{
			// A hit the opponent blocks without breaking the block calls ReloadState on the
			// current state, and the block effect and sound play only from a combo.
			AtkReloadParam reloadParam = new AtkReloadParam(false, true);
			this.currentState.ReloadState(reloadParam);
			if (this.stateID == StateID.AtkComboStateID)
			{
				this.effectSpam.SpawnBlockFX(position);
				this.audioHandle.PlaySound(SoundIndex.HIT_3);
			}
		}
		else
		{
			// The hit effect is placed 10 units past the contact point, toward the opponent.
			if (hitData.hitFx != null)
			{
				Transform hitFx = this.effectSpam.SpawnPrefab(hitData.hitFx);
				hitFx.position = position + this.GetOpDirection() * 10f;
			}
			this.audioHandle.PlaySound(hitData.hitSound);
			if (this.stateID == StateID.AtkComboStateID)
			{
				AtkReloadParam atkReloadParam = new AtkReloadParam(true, false);
				this.currentState.ReloadState(atkReloadParam);
			}
		}
		// A SUPER_ATK_PUSH hit reloads the current state whichever branch above ran.
		if (this._hitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
		{
			this.currentState.ReloadState(null);
		}
		this._oppenent.OnGetHit(hitData, position);
	}

	/// <summary>
	/// In training the computer is a dummy that takes no damage; once dead it loses no more. While
	/// the player's power boost is on, each hit takes 1.5 times its damage.
	/// </summary>
	private void minusHp(int amount)
	{
		// For example, 33 damage under the boost gives 49.5, which is truncated to 49; without the
		// boost it stays 33.
		if (this._isTraining || this.dead)
		{
			return;
		}
		this.HP -= (int)(amount * ((!SingletonMono<GameManager>.I.BoostPower) ? 1f : 1.5f));
	}

	public override void OnWin()
	{
		this.aiControl.ForceStopTask();
		this.ChangeState(this.winState);
	}

	public override void OnDead()
	{
		// The early return stops a second call from ending the battle twice. ChangeState is called
		// before base.OnDead, because with dead already true ChangeState would return without
		// entering the dead state.
		if (this.dead)
		{
			return;
		}
		SingletonMono<InGameManager>.I.BattleEnd(true);
		SingletonMono<InGameGUI>.I.ActEndFight(true);
		this.aiControl.ForceStopTask();
		this._oppenent.OnWin();
		this.ChangeState(this.deadState);
		base.OnDead();
	}

	public override void OnGetHit(HitData hit, Vector3 position)
	{
		// Hits of any other type change nothing here, but any hit with a direction still shakes
		// the camera, blocked and countered hits included.
		if (hit.hitType == HitType.Normal)
		{
			this.onGetNormalHit(hit, position);
		}
		else if (hit.hitType == HitType.Hard)
		{
			this.onGetHardHit(hit, position);
		}
		else if (hit.hitType == HitType.Broken)
		{
			this.onGetBrokenHit(hit, position);
		}
		if (hit.hitDirection != HitDirection.None)
		{
			SingletonMono<CameraFxHandle>.I.ShakeShort();
		}
	}

	/// <summary>
	/// A blocked hit lets the AI react through the block state; the alerts are cleared after.
	/// </summary>
	private void reloadBlock()
	{
		this.currentState.ReloadState(null);
		this.aiControl.ResetAlertData();
	}

	private void onGetNormalHit(HitData hit, Vector3 position)
	{
		if (this.currentState.ID == StateID.BlockStateID)
		{
			this.reloadBlock();
		}
		else if (this.canCounterAtk && this.currentState.ID == StateID.CounterStateID && hit.canCounter)
		{
			// A counter sends the COUNTER hit back to the opponent and reloads the counter state,
			// and this fighter takes no damage. The effect sits one unit toward the opponent, not
			// ten as in hitOpponent.
			HitData hitData = base.GetHitData(HitDataIndexName.COUNTER);
			this._oppenent.OnGetHit(hitData, Vector3.zero);
			this.currentState.ReloadState(null);
			if (hitData.hitFx != null)
			{
				Transform hitFx = this.effectSpam.SpawnPrefab(hitData.hitFx);
				hitFx.position = position + this.GetOpDirection();
			}
		}
		else if (this.currentState.ID == StateID.HitNormalStateID)
		{
			// Already in the normal-hit state, the new hit reloads that state instead of entering
			// it again through ChangeState, so the opponent's AI gets no new alert.
			this.minusHp(hit.dame);
			this.hitNormalState.hitData = hit;
			this.hitNormalState.ReloadState(null);
		}
		else
		{
			this.minusHp(hit.dame);
			this.hitNormalState.hitData = hit;
			this.ChangeState(this.hitNormalState);
		}
	}

	private void onGetHardHit(HitData hit, Vector3 position)
	{
		if (this.currentState.ID == StateID.BlockStateID)
		{
			this.reloadBlock();
		}
		else if (this.canCounterAtk && this.currentState.ID == StateID.CounterStateID && hit.canCounter)
		{
			// This works as for a normal hit, except that a countered hard hit spawns no effect.
			HitData hitData = base.GetHitData(HitDataIndexName.COUNTER);
			this._oppenent.OnGetHit(hitData, Vector3.zero);
			this.currentState.ReloadState(null);
		}
		else if (this.currentState.ID == StateID.HitHardStateID)
		{
			this.minusHp(hit.dame);
			this.hitHardState.hitData = hit;
			this.hitHardState.ReloadState(null);
		}
		else
		{
			this.minusHp(hit.dame);
			this.hitHardState.hitData = hit;
			this.ChangeState(this.hitHardState);
		}
	}

	private void onGetBrokenHit(HitData hit, Vector3 position)
	{
		// A broken hit ignores block and counter: it always deals damage and uses the normal-hit
		// state.
		if (this.currentState.ID == StateID.HitNormalStateID)
		{
			this.minusHp(hit.dame);
			this.hitNormalState.hitData = hit;
			this.hitNormalState.ReloadState(null);
		}
		else
		{
			this.minusHp(hit.dame);
			this.hitNormalState.hitData = hit;
			this.ChangeState(this.hitNormalState);
		}
	}

	/// <summary>
	/// The computer stops thinking and acting while the game is paused.
	/// </summary>
	public override void OnPause()
	{
		this.isFrozen = true;
		// Only the KI charge loop sound is paused here, and OnResume resumes only that one.
		this.audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
	}

	public override void OnResume()
	{
		this.isFrozen = false;
		this.audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
	}

	public override void StartFight()
	{
		// Swapping the NullState set in adjustComponents for idleState starts the state machine
		// and alerts the opponent. The body size comes from a child's SpriteRenderer bounds, so
		// that child must carry a SpriteRenderer.
		this.ChangeState(this.idleState);
		this.effectSpam.SetBodySize(this.pivotTransform.Find(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("96,27,221,54,87,226,74,189,232,131,82,176,182,70,91,97,161,172,234,13,26,171,62,234,81,113,67,96,96,33,177,82,218,132,59,70,26,136,206,233,217,255,165,228,7,31,57,10,151,87,48,136,145,48,94,13,46,44,249,146,6,126,89,49,30,182,165,78,135,239,26,41,137,41,197,182,131,32,212,104,88,11,19,173,28,23,191,139,248,118,38,200,102,147,69,181,217,64,52,51,207,140,203,207,19,203,190,5,35,122,182,4,132,96,4,164,23,82,167,125,50,52,188,144,75,13,173,86", true)).GetComponent<SpriteRenderer>().bounds.size);
	}
}
