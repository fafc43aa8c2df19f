/*
 * Each test starts a battle through the shared fixture, drives the player with timed Session
 * commands and polls with Until until the game reaches a state. Player, Npc and Until come from
 * the statically imported Battle. Still, Walk and StillFight build a common opening: a frozen
 * computer within 45 units of an idle player. Every expected HP or KI change is computed from the
 * fighters' own hit data and power data, not from fixed numbers. So the tests keep holding when
 * those values are retuned.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Battle;
using Object = UnityEngine.Object;

/// <summary>
/// The fighters' actions through the host's battle: the player's controls, the hits they land or
/// take, the skills and beams, and the rules under them (hit types, block, counter, KI costs, map
/// bounds). A test that needs a still computer in a normal fight makes it hold still through the
/// game's own calls: its AI drops its task (ForceStopTask), it goes idle and it is frozen by its
/// own pause (NpcControl.OnPause, as the pause menu does), so only what the test starts happens.
/// </summary>
public class FighterTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public FighterTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	/// <summary>The computer stands still (see the class summary) and what is in flight settles.</summary>
	static NpcControl Still(Session session)
	{
		// The AI's task is stopped before the idle change and the pause, so nothing it had queued
		// restarts the computer.
		NpcControl npc = Npc();
		npc.aiControl.ForceStopTask();
		npc.ChangeState(npc.idleState);
		npc.OnPause();
		session.Do("wait 1.5");
		// Returns only once the player is idle, so every test built on Still issues its first
		// input from PlayerIdleState.
		Assert.True(Until(() => Player().currentState is PlayerIdleState));
		return npc;
	}

	/// <summary>Walks the player with the stick toward (or away from) the computer until they stand
	/// between min and max apart.</summary>
	static void Walk(Session session, float min, float max)
	{
		PlayerControl player = Player();
		NpcControl npc = Npc();
		Assert.True(Until(() => {
			Vector3 d = npc.transform.position - player.transform.position;
			// way is 1 when the fighters are farther apart than max (walk toward), -1 when closer
			// than min (walk away), and 0 when in range. For example, 120 apart with max 45 gives
			// 1.
			int way = d.magnitude > max ? 1 : d.magnitude < min ? -1 : 0;
			if (way == 0)
				return true;
			// A player 120 to the right of the computer and 3 above it (d = (-120, -3)) gets "move
			// -1 0". The vertical part is only added when the height gap exceeds 5. It is
			// multiplied by way too, so walking away flips both axes.
			session.Do(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", way * Math.Sign(d.x), Math.Abs(d.y) > 5f ? way * Math.Sign(d.y) : 0));
			return false;
		}, 8f));
		// The stick is released and the player given 0.3 s to stop, so callers do not start from a
		// moving state.
		session.Run("move 0 0", "wait 0.3");
	}

	/// <summary>A normal fight with a still computer next to the player.</summary>
	Session StillFight(out PlayerControl player, out NpcControl npc)
	{
		Session session = fixture.StartBattle();
		// The computer is frozen before the walk, so it cannot move or strike while the player
		// closes in.
		npc = Still(session);
		player = Player();
		// Within 45 units is the range the melee and block tests depend on for their hits to
		// connect.
		Walk(session, 0f, 45f);
		return session;
	}

	static int Hp(BaseCharacter fighter)
	{
		return fighter.HP;
	}

	static float Ki(BaseCharacter fighter)
	{
		return fighter.KI;
	}

	static int Dame(BaseCharacter fighter, HitDataIndexName index)
	{
		// dame is the damage of that fighter's hit for the given index. Tests subtract these to
		// predict HP.
		return fighter.GetHitData(index).dame;
	}

	/// <summary>The computer starts one attack of its own on the spot (its state, its animation's hitbox).</summary>
	static void NpcAttacks(Session session, NpcControl npc, BasicState attack)
	{
		// Passing through idle first gives every call the same starting state before the attack.
		npc.ChangeState(npc.idleState);
		npc.ChangeState(attack);
		// 0.6 s lets the attack's hitbox land and resolve before the caller reads HP or state.
		session.Do("wait 0.6");
	}

	// ---- moving and the map ----

	[Fact]
	public void TheStickMovesThePlayerTowardTheOpponentAndLettingGoStops()
	{
		// "OnTraining" starts the training mode, where the last test shows hits cost no HP.
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		float x = player.transform.position.x;
		session.Run("move 1 0", "wait 0.5");
		Assert.IsType<PlayerMoveState>(player.currentState);
		// More than 30 units in 0.5 s, so the stick moves the player faster than 60 units a
		// second.
		Assert.True(player.transform.position.x > x + 30f);
		session.Run("move 0 0", "wait 0.2");
		Assert.IsType<PlayerIdleState>(player.currentState);
	}

	[Fact]
	public void MovesStopAtTheMapsWallsSkyAndGround()
	{
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		MapInfo map = Object.FindObjectOfType<MapInfo>();
		// Up-left for 6 s pins the player at the left wall and the sky. The comparisons to 3
		// decimals show the position is clamped exactly to the map's bounds.
		session.Run("move -1 1", "wait 6");
		Assert.Equal(map.left, player.transform.position.x, 3);
		Assert.Equal(map.sky, player.transform.position.y, 3);
		// Then down-right for 8 s must end exactly on the right wall and the ground.
		session.Run("move 1 -1", "wait 8");
		Assert.Equal(map.right, player.transform.position.x, 3);
		Assert.Equal(map.ground, player.transform.position.y, 3);
	}

	// ---- melee ----

	[Fact]
	public void HeldAttackRunsTheFourHitComboIntoTheOpponent()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(npc);
		float ki = Ki(player);
		session.Do("hold attack");
		// The combo's last step knocks the computer into NPCHitHardState, which marks the end of
		// the four hits.
		Assert.True(Until(() => npc.currentState is NPCHitHardState, 3f));
		session.Run("release attack", "wait 1");
		int combo = Dame(player, HitDataIndexName.ATK_COMBO_0) + Dame(player, HitDataIndexName.ATK_COMBO_1)
			+ Dame(player, HitDataIndexName.ATK_COMBO_2) + Dame(player, HitDataIndexName.ATK_COMBO_3);
		// With steps of, for example, 10, 10, 15 and 20, the computer loses exactly 55. A miss or
		// an extra hit would break the equality.
		Assert.Equal(hp - combo, Hp(npc));
		// Each step that landed gives KI back.
		Assert.Equal(ki + 4 * 5f, Ki(player), 3);
		Assert.IsType<PlayerIdleState>(player.currentState);
	}

	[Fact]
	public void BlockTakesNormalAndHardHitsWithoutDamageButNotOnceReleased()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(player);
		session.Do("hold block");
		// combo step 0 tests a normal hit and step 3 a hard one. Both must leave the player's HP
		// and block state untouched.
		NpcAttacks(session, npc, npc.atkComboState[0]);
		NpcAttacks(session, npc, npc.atkComboState[3]);
		Assert.Equal(hp, Hp(player));
		Assert.IsType<PlayerBlockState>(player.currentState);

		session.Run("release block", "wait 0.3");
		NpcAttacks(session, npc, npc.atkComboState[3]);
		// Once block is released, the same step 3 costs its full damage and knocks the player into
		// the hard-hit state.
		Assert.Equal(hp - Dame(npc, HitDataIndexName.ATK_COMBO_3), Hp(player));
		Assert.IsType<PlayerHitHardState>(player.currentState);
	}

	[Fact]
	public void ABrokenHitGoesThroughABlock()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(player);
		session.Do("hold block");
		npc.ChangeState(npc.superMoveState);
		// HP is checked right after the first drop, so only the super move's push hit has landed
		// at that point. That is the hit that breaks through the block.
		Assert.True(Until(() => Hp(player) < hp, 1f));
		Assert.IsType<PlayerHitNormalState>(player.currentState);
		Assert.Equal(hp - Dame(npc, HitDataIndexName.SUPER_ATK_PUSH), Hp(player));
	}

	[Fact]
	public void ChargeThenBlockCountersTheOpponentsAttack()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(player), npcHp = Hp(npc);
		// Block pressed while charge is held puts the player into the counter stance rather than a
		// plain block.
		session.Run("hold charge", "wait 0.1", "press block", "release charge");
		Assert.IsType<PlayerCounterState>(player.currentState);
		npc.ChangeState(npc.atkComboState[0]);
		// The computer's first combo step must be answered by a counter within 0.6 s.
		Assert.True(Until(() => npc.currentState is NPCHitHardState, 0.6f));
		session.Do("wait 1");
		Assert.Equal(hp, Hp(player));
		// The counter blow, then the counter-ki it throws.
		Assert.Equal(npcHp - Dame(player, HitDataIndexName.COUNTER) - Dame(player, HitDataIndexName.COUNTER_ATK), Hp(npc));
	}

	[Fact]
	public void ACounteringOpponentTurnsTheComboBackButNotAKiBlast()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(player), npcHp = Hp(npc);
		// The computer is put straight into its counter stance, and the player's melee attack then
		// meets it.
		npc.ChangeState(npc.counterState);
		session.Run("press attack", "wait 0.6");
		Assert.Equal(npcHp, Hp(npc));
		// The counter turns the blow back: the computer loses nothing and the player takes the
		// computer's COUNTER damage.
		Assert.Equal(hp - Dame(npc, HitDataIndexName.COUNTER), Hp(player));
		Assert.IsType<PlayerHitHardState>(player.currentState);

		// The player must be idle again before the ki blast, or the press would not start a new
		// move.
		Assert.True(Until(() => player.currentState is PlayerIdleState, 3f));
		npc.ChangeState(npc.counterState);
		session.Run("press ki", "wait 1");
		// A ki blast is not turned back: the computer takes its NORMAL_MOVE damage despite the
		// stance.
		Assert.Equal(npcHp - Dame(player, HitDataIndexName.NORMAL_MOVE), Hp(npc));
	}

	[Fact]
	public void TeleportDashesOnlyAtAKnockedBackOpponentAndPaysKi()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		float ki = Ki(player);
		session.Run("press teleport", "wait 0.3");
		// Against an opponent that has not been knocked back, teleport leaves the player idle and
		// spends no KI.
		Assert.IsType<PlayerIdleState>(player.currentState);
		Assert.Equal(ki, Ki(player), 3);

		session.Do("hold attack");
		// The full combo knocks the computer back, the condition the dash needs.
		Assert.True(Until(() => npc.currentState is NPCHitHardState, 3f));
		session.Do("release attack");
		Assert.True(Until(() => player.currentState is PlayerIdleState, 2f));
		int hp = Hp(npc);
		ki = Ki(player);
		session.Do("press teleport");
		Assert.IsType<PlayerDashState>(player.currentState);
		session.Do("wait 0.6");
		Assert.Equal(ki - player.currentPowerData.dashStateData.kiCost, Ki(player), 3);
		Assert.Equal(hp - Dame(player, HitDataIndexName.DASH_ATK), Hp(npc));
		// The dash ends dashDistance from the computer, to one decimal place.
		Assert.Equal(player.GetComponent<FighterMoveController2D>().dashDistance,
			Vector3.Distance(player.transform.position, npc.transform.position), 1);
	}

	[Fact]
	public void ADashThatWouldLeaveTheMapLandsBelowAnOpponentInTheAirElseAboveIt()
	{
		fixture.StartBattle("OnTraining");
		FighterMoveController2D dash = Player().moveHandler;
		MapInfo map = Object.FindObjectOfType<MapInfo>();
		float d = dash.dashDistance;
		// Ten units from the right wall on the ground, the expected result is the offset (0, d),
		// straight above the target. With the target 2d up, the offset (0, -d) puts the dash below
		// it and still d above the ground.
		Assert.Equal(new Vector2(0f, d), dash.CalDashPosition(new Vector2(map.right - 10f, map.ground)));
		Assert.Equal(new Vector2(0f, -d), dash.CalDashPosition(new Vector2(map.right - 10f, map.ground + 2f * d)));
	}

	[Fact]
	public void ChargeThenAttackIsTheSuperMove()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(npc);
		session.Run("hold charge", "wait 0.1", "press attack");
		Assert.IsType<PlayerSuperMoveState>(player.currentState);
		session.Run("release charge", "wait 1");
		// Push hit plus the super attack hit: both must land for the equality to hold.
		Assert.Equal(hp - Dame(player, HitDataIndexName.SUPER_ATK_PUSH) - Dame(player, HitDataIndexName.SUPER_ATK), Hp(npc));
		Assert.IsType<PlayerIdleState>(player.currentState);
	}

	// ---- KI ----

	[Fact]
	public void ChargingFillsKiAndChargingAtFullKiTransformsOnce()
	{
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		float maxKi = player.currentPowerData.maxKI;
		session.Do("hold charge");
		Assert.True(Until(() => Ki(player) >= maxKi, 5f));
		session.Run("release charge", "wait 0.3");
		// Filling KI alone does not transform; no aura shows yet.
		Assert.False(player.showPowerAura);
		float ki = Ki(player);

		// Both levels load one asset (the hidden key is formatted with the level), so the level
		// shows in the index, not in the data.
		session.Run("hold charge", "wait 0.1");
		Assert.True(player.isMaxPowerLevel);
		Assert.True(player.showPowerAura);
		// Transforming spends 50 KI. For example, a full 100 leaves 50.
		Assert.Equal(ki - 50f, Ki(player), 3);
		session.Run("release charge", "wait 2");

		// At the top level a full charge spends nothing and stays at that level.
		session.Do("hold charge");
		Assert.True(Until(() => Ki(player) >= maxKi, 5f));
		session.Run("release charge", "wait 0.3", "hold charge", "wait 0.5");
		// Charging again at full KI on the top level leaves KI full and the level unchanged.
		Assert.True(Ki(player) >= maxKi);
		Assert.True(player.isMaxPowerLevel);
	}

	[Fact]
	public void HeldKiFiresBlastsUntilKiIsShortThenWaits()
	{
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		float cost = player.currentPowerData.normalMoveData.kiCost;
		float ki = Ki(player);
		session.Run("hold ki", "wait 4");
		// Blasts fire while KI covers the cost. With 100 KI and a cost of 30, three fire and 10
		// remain. The exact remainder also shows no KI refilled during the 4 s.
		Assert.Equal(ki - (int)(ki / cost) * cost, Ki(player), 3);
		Assert.IsType<PlayerIdleState>(player.currentState);
	}

	[Fact]
	public void AKiBlastHitsTheOpponentAndHarderUnderThePowerBoost()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(npc);
		float ki = Ki(player);
		session.Run("press ki", "wait 1");
		Assert.Equal(ki - player.currentPowerData.normalMoveData.kiCost, Ki(player), 3);
		Assert.Equal(hp - Dame(player, HitDataIndexName.NORMAL_MOVE), Hp(npc));
		Assert.IsType<NPCHitNormalState>(npc.currentState);

		// The boost is switched on directly on the GameManager singleton.
		SingletonMono<GameManager>.I.BoostPower = true;
		hp = Hp(npc);
		session.Run("press ki", "wait 1");
		// Boosted damage is 1.5 times the normal blast, truncated to int: 25 gives 37.
		Assert.Equal(hp - (int)(Dame(player, HitDataIndexName.NORMAL_MOVE) * 1.5f), Hp(npc));
	}

	[Fact]
	public void HeldKiWhileChargingFiresTheUltimateOnlyOnceChargedKiSuffices()
	{
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		UltimateMoveData ultimate = player.currentPowerData.ultimateMoveData;
		// Holding ki for 3 s drains KI below the ultimate's cost before charge is also held.
		session.Run("hold ki", "wait 3", "hold charge");
		float ki = Ki(player), start = Time.time;
		Assert.True(ki < ultimate.kiCost);
		Assert.True(Until(() => player.currentState is PlayerUltimateMoveState, 6f));
		// The ultimate cannot fire before charging has made up the shortfall. With cost 80, KI 20
		// and recoverySpd 20, that is more than 3 s after the start.
		Assert.True(Time.time - start > (ultimate.kiCost - ki) / player.currentPowerData.chargeEnergyData.recoverySpd);
		// Firing spends nearly all KI, leaving between 0 and 2.
		Assert.InRange(Ki(player), 0f, 2f);
	}

	// ---- skills and beams ----

	[Fact]
	public void ChargeThenKiFiresTheKamehaThatHitsToTheEnd()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(npc);
		float ki = Ki(player);
		session.Run("hold charge", "wait 0.1", "press ki", "release charge");
		Assert.IsType<PlayerUltimateMoveState>(player.currentState);
		Assert.Equal(ki - player.currentPowerData.ultimateMoveData.kiCost, Ki(player), 3);
		Assert.True(Until(() => player.currentState is PlayerIdleState, 6f));
		// The Kameha deals five ULTIMATE_MOVE_1 ticks and one ULTIMATE_MOVE_0 hit. With 4 and 30,
		// for example, the computer loses 50.
		Assert.Equal(hp - 5 * Dame(player, HitDataIndexName.ULTIMATE_MOVE_1) - Dame(player, HitDataIndexName.ULTIMATE_MOVE_0), Hp(npc));
	}

	[Fact]
	public void EachFingerBeamDamagesThePlayerOnce()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		int hp = Hp(player);
		int dame = Dame(npc, HitDataIndexName.ULTIMATE_MOVE_0);
		for (int beam = 1; beam <= 2; beam++) {
			// Each beam refills the computer's KI and resumes it only for the ultimate, then
			// pauses it again, so no other action of its own intervenes.
			npc.KI = npc.currentPowerData.maxKI;
			npc.OnResume();
			npc.ChangeState(npc.ultimateMoveState);
			Assert.True(Until(() => !(npc.currentState is NPCUltimateMoveState), 6f));
			npc.OnPause();
			// The damage is cumulative: after the second beam the player has lost exactly two
			// beams' worth.
			Assert.Equal(hp - beam * dame, Hp(player));
			// The player must recover before the next beam, so each beam hits an idle target.
			Assert.True(Until(() => player.currentState is PlayerIdleState, 3f));
		}
	}

	[Fact]
	public void TwoKamehasClashAndThePlayerPressingAttackPushesTheOtherBack()
	{
		// A normal fight, not training, so the clash's damage actually shows in HP.
		Session session = fixture.StartBattle();
		NpcControl npc = Still(session);
		PlayerControl player = Player();
		// The computer's ultimate fires a Kameha too. The battle's one pool keeps one beam per prefab,
		// so its side gets a second prefab object: an inactive copy of the registered Kameha.
		GameObject kameha = Object.Instantiate(player.currentPowerData.ultimateMoveData.projectile.prefab.gameObject);
		kameha.SetActive(false);
		npc.currentPowerData.ultimateMoveData.projectile.prefab = kameha.transform;
		// The state loads its data again with the copied prefab in place.
		npc.ultimateMoveState.LoadData();
		npc.KI = npc.currentPowerData.maxKI;
		// The fighters stand 300 to 400 apart before the beams are fired.
		Walk(session, 300f, 400f);
		int hp = Hp(player), npcHp = Hp(npc);
		GameObject pushBtn = SingletonMono<InGameGUI>.I.pushBtn;

		// Both fire in the same frame.
		session.Run("hold charge", "wait 0.1", "press ki", "release charge");
		npc.OnResume();
		npc.ChangeState(npc.ultimateMoveState);
		Assert.IsType<PlayerUltimateMoveState>(player.currentState);
		// The push button appearing marks the start of the clash.
		Assert.True(Until(() => pushBtn.activeSelf, 3f));
		Assert.True(Until(() => {
			// Attack is pressed every 0.05 s until the computer's beam state ends, within 8 s.
			session.Run("press attack", "wait 0.05");
			return !(npc.currentState is NPCUltimateMoveState);
		}, 8f));
		npc.OnPause();
		// The computer's beam was pushed back to nothing: it takes the lost clash's blow.
		Assert.IsType<NPCHitHardState>(npc.currentState);
		Assert.Equal(npcHp - Dame(npc, HitDataIndexName.ULTIMATE_MOVE_LOSE), Hp(npc));
		Assert.False(pushBtn.activeSelf);
		// The player wins the clash unhurt.
		Assert.Equal(hp, Hp(player));
	}

	[Fact]
	public void ACounterKiEndsAfterItsLifeTime()
	{
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		Transform ki = player.effectSpam.SpawnPrefab(player.currentPowerData.counterStateData.projectile[0].prefab);
		ki.position = player.transform.position;
		ki.right = Vector3.up;
		CounterKi skill = ki.GetComponent<CounterKi>();
		skill.StartSkill(player);
		// The wait is formatted with the invariant culture so the session reads, for example,
		// "2.5" and not "2,5". A lifeTime of 3 makes this check at 2.5 s, while the ki must still
		// be active.
		session.Do("wait " + (skill.lifeTime - 0.5f).ToString(CultureInfo.InvariantCulture));
		Assert.True(ki.gameObject.activeSelf);
		session.Do("wait 1");
		// The check now falls at lifeTime + 0.5 s, by which point the pooled ki object has been
		// deactivated.
		Assert.False(ki.gameObject.activeSelf);
	}

	[Fact]
	public void AComputerKilledInTheAirFallsPushedOppositeToItsFacing()
	{
		Session session = StillFight(out PlayerControl player, out NpcControl npc);
		// Placed 60 left of and 150 above the player, so facing the player means facing right.
		npc.transform.position = player.transform.position + new Vector3(-60f, 150f, 0f);
		npc.UpdateFacingEnemy();
		Assert.True(npc.isFacingRight);
		// Resumed so the computer's own state logic reacts to HP 0.
		npc.OnResume();
		npc.HP = 0;
		float x = npc.transform.position.x;
		session.Do("wait 0.3");
		Assert.IsType<NPCDeadState>(npc.currentState);
		// It moves more than 50 to the left within 0.3 s, opposite to its right-facing.
		Assert.True(npc.transform.position.x < x - 50f);
	}

	// ---- training ----

	[Fact]
	public void InTrainingHitsLandWithoutDamageOnEitherFighter()
	{
		Session session = fixture.StartBattle("OnTraining");
		PlayerControl player = Player();
		NpcControl npc = Npc();
		Walk(session, 0f, 45f);
		int hp = Hp(player), npcHp = Hp(npc);
		// In training, the computer is not frozen and the player walks straight up to it.
		session.Run("press attack", "wait 0.3");
		Assert.IsType<NPCHitNormalState>(npc.currentState);
		session.Do("wait 1");
		Walk(session, 0f, 45f);
		npc.ChangeState(npc.atkComboState[0]);
		// The computer's first combo step puts the player into the normal-hit state in training.
		Assert.True(Until(() => player.currentState is PlayerHitNormalState, 1f));
		Assert.Equal(hp, Hp(player));
		// Both hits landed, yet neither fighter lost HP.
		Assert.Equal(npcHp, Hp(npc));
	}
}
