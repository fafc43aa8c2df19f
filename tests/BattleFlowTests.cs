using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Battle;
using Object = UnityEngine.Object;

/// <summary>The battle's flow through the host's Battle scene: start, the computer's AI, hubs and camera,
/// the result, revive, survival's next opponent, pause, and the way back to the menu.</summary>
public class BattleFlowTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public BattleFlowTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	static InGameGUI Gui { get { return (InGameGUI)Object.FindObjectOfType(typeof(InGameGUI)); } }

	static string StateName(BaseCharacter fighter)
	{
		return fighter.currentState.GetType().Name;
	}

	/// <summary>Holds the computer still, on the ground and neither blocking nor attacking, once the player is
	/// free: through InGameManager.OnPause, which freezes the computer (the player's OnPause only pauses a sound).</summary>
	static void HoldComputerStill(Session session)
	{
		NpcControl npc = Npc();
		Assert.True(Until(() => npc.moveHandler.isGrounded && Player().currentState is PlayerIdleState
			&& (npc.currentState is NPCIdleState || npc.currentState is NPCChargeEnergyState || npc.currentState is NPCMoveState), 30f));
		session.Run("InGameManager.OnPause");
	}

	/// <summary>Walks the player up to the computer, held still, and attacks until it is knocked out. For a quick
	/// KO its HP is lowered to 1 through its own HP member, so one landed hit ends it.</summary>
	static void KnockOutNpc(Session session)
	{
		NpcControl npc = Npc();
		HoldComputerStill(session);
		npc.HP = 1;
		Assert.True(Until(() => {
			float dx = npc.transform.position.x - Player().transform.position.x;
			if (Math.Abs(dx) > 50f)
				session.Run("move " + Math.Sign(dx) + " 0", "wait 0.1");
			else
				session.Run("move 0 0", "press attack", "wait 0.2");
			return npc.isDead;
		}, 20f), "the player's attacks never knocked the computer out");
		session.Run("move 0 0", "InGameManager.OnResume");
	}

	/// <summary>The player dies: its HP is set to 0 through its own HP member (as a lethal hit would).</summary>
	static void LoseFight()
	{
		Player().HP = 0;
		Assert.True(Until(() => Gui.losePanel.activeSelf, 10f), "no lose panel after the player died");
	}

	[Fact]
	public void TheBattleStartsWithTheMapBothFightersTheIntroAndTheFight()
	{
		Session session = fixture.StartAtMenu();
		session.Run("MenuView.OnPlay", "wait 2", "SelectModeView.OnNormal", "wait 2", "ArcadeView.OnFight", "BoosterDialog.OnFight");
		bool sawReady = false, sawFight = false, idleBeforeFight = true;
		Assert.True(Until(() => {
			sawReady |= Gui != null && Gui.readyFX.activeSelf;
			sawFight |= Gui != null && Gui.fightFX.activeSelf;
			if (Gui != null && !Gui.menuBtn.activeSelf && Player() != null)
				idleBeforeFight &= Player().currentState is NullState && Npc().currentState is NullState;
			return Gui != null && Gui.menuBtn.activeSelf;
		}, 15f), "the fight never started");
		Assert.True(sawReady && sawFight, "the intro did not show READY and FIGHT");
		Assert.True(idleBeforeFight, "the fighters acted during the intro");
		Assert.NotNull(Object.FindObjectOfType(typeof(MapInfo)));
		Assert.Same(Npc(), Player()._oppenent);
		Assert.Same(Player(), Npc()._oppenent);
		session.Run("wait 0.5");
		Assert.IsNotType<NullState>(Player().currentState);
		Assert.IsNotType<NullState>(Npc().currentState);
	}

	static bool Alerted(AIControl ai)
	{
		return (bool)typeof(AIControl).GetField("isAlertAttack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ai);
	}

	[Fact]
	public void TheComputerActsThroughItsAIAndBeatsAPassivePlayer()
	{
		Session session = fixture.StartBattle();
		NpcControl npc = Npc();
		PlayerControl player = Player();

		var states = new HashSet<string>();
		Func<bool> lost = () => {
			states.Add(StateName(npc));
			return Gui.losePanel.activeSelf;
		};

		// The player's attack alerts the computer's AI (held still meanwhile); the alert is cleared once it goes on.
		HoldComputerStill(session);
		session.Run("press attack");
		Assert.True(Alerted(npc.aiControl));
		session.Run("InGameManager.OnResume");
		Assert.True(Until(() => lost() || !Alerted(npc.aiControl), 30f));
		Assert.False(Alerted(npc.aiControl), "the AI's attack alert was never cleared");

		Assert.True(Until(lost, 120f), "the computer never beat the passive player");
		Assert.Contains("NPCChargeEnergyState", states);
		Assert.Contains("NPCAtkComboState", states);
		Assert.True(states.Overlaps(new[] { "NPCSuperMoveState", "NPCUltimateMoveState", "NPCNormalMoveState", "NPCDashState" }),
			"the computer used no skill or dash");
		Assert.True(player.isDead);
		Assert.True(Gui.loseFX.activeSelf);
		Assert.False(Gui.winPanel.activeSelf);
		Assert.IsType<NPCWinState>(npc.currentState);
	}

	[Fact]
	public void TheHubsFollowHPAndKIAndTheCameraFollowsAndShakes()
	{
		Session session = fixture.StartBattle();
		PlayerControl player = Player();
		NpcControl npc = Npc();
		Transform rig = SingletonMono<CameraFxHandle>.I.transform;
		Transform shaker = Camera.main.transform;
		Assert.Same(rig, shaker.parent);
		float maxHp = player.currentPowerData.maxHP;
		Assert.Equal(player.HP / maxHp, Gui.p1Hub.IMG_HP.fillAmount, 3);
		Assert.Equal(npc.HP / (float)npc.currentPowerData.maxHP, Gui.p2Hub.IMG_HP.fillAmount, 3);
		Assert.NotEqual("", Gui.p1Hub.TXT_KI.text);
		Assert.NotEqual("", Gui.p2Hub.TXT_KI.text);

		// The computer's hits cost the passive player HP, the hub's bar follows, and a hit shakes the camera.
		int hp = player.HP, framesSinceHit = 99;
		Assert.True(Until(() => {
			framesSinceHit = player.HP < hp ? 0 : framesSinceHit + 1;
			hp = player.HP;
			return framesSinceHit > 0 && framesSinceHit < 3 && shaker.localPosition != Vector3.zero;
		}, 30f), "no hit shook the camera");
		Assert.Equal(player.HP / maxHp, Gui.p1Hub.IMG_HP.fillAmount, 3);
		Assert.True(Until(() => shaker.localPosition == Vector3.zero, 1f), "the shake never settled");

		// The camera follows: the computer is held still and the player walks towards the side where the view
		// has room (the camera keeps inside the map); the camera moves along, keeping the player in view.
		HoldComputerStill(session);
		float before = rig.position.x;
		int dir = before < 0f ? 1 : -1;
		session.Run("move " + dir + " 0", "wait 2", "move 0 0", "wait 1");
		Assert.True((rig.position.x - before) * dir > 5f, "the camera stayed behind");
		float halfWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
		Assert.True(Math.Abs(player.transform.position.x - rig.position.x) < halfWidth, "the player is out of view");
	}

	[Fact]
	public void AKnockOutEndsTheFightWithTheWinResultPaysTheRewardAndNextLeadsOnAtTheSameMaxHPWhileAnOpponentIsLeft()
	{
		Session session = fixture.StartBattle();
		GameManager game = SingletonMono<GameManager>.I;
		DataManager data = SingletonMono<DataManager>.I;
		// Every fighter unlocked, so no win ends the row with an unlock.
		foreach (ConfigFighterRecord record in ConfigDataManager.configFighter.records)
			if (!data.IsUnlockCharacter(record.name))
				data.saveData.AddUnlockedCharacter(record.name);
		NpcControl npc = Npc();
		int maxHp = Player().currentPowerData.maxHP;
		var beaten = new List<int> { game.npc };
		KnockOutNpc(session);
		Assert.False(Gui.menuBtn.activeSelf);
		Assert.True(Gui.winFX.activeSelf);
		Assert.False(Gui.loseFX.activeSelf);
		Assert.True(Until(() => Gui.winPanel.activeSelf, 10f), "no win panel after the KO");
		Assert.IsType<NPCDeadState>(npc.currentState);
		Assert.IsType<PlayerWinState>(Player().currentState);
		Assert.False(Gui.losePanel.activeSelf);
		int reward = game.GetZenieReward();
		Assert.True(reward > 0);
		Assert.Equal(reward, GameFixture.ReadSave().zeni);
		Assert.Equal(reward.ToString(), Gui.rewardText.text);

		// Next in a normal fight: a new opponent, prepared in the menu; the fifth win leaves none.
		for (int win = 1; win < 5; win++) {
			Assert.True(Gui.nextBtn.activeSelf);
			session.Run("click BTN_NEXT");
			Assert.True(Until(() => session.ActiveView() == "PrepareFightView", 6f), "the menu did not prepare the next fight");
			Assert.Null(Npc());
			Assert.DoesNotContain(game.npc, beaten);
			beaten.Add(game.npc);
			Assert.True(Until(() => Gui != null && Gui.menuBtn.activeSelf, 20f), "the next fight never started");
			// The easy mode's raise of max HP is not raised again.
			Assert.Equal(maxHp, Player().currentPowerData.maxHP);
			KnockOutNpc(session);
			Assert.True(Until(() => Gui.winPanel.activeSelf, 10f), "no win panel after the KO");
		}
		Assert.Equal(5 * reward, data.zeni);
		Assert.False(Gui.nextBtn.activeSelf);
	}

	[Fact]
	public void BeatingALockedFighterUnlocksItAndTheMenuOpensOnItThenOnArcade()
	{
		Session session = fixture.StartBattle();
		int fighter = SingletonMono<GameManager>.I.npc;
		string name = ConfigDataManager.configFighter.records[fighter].name;
		SingletonMono<DataManager>.I.saveData.GetUnlockedCharacters().Remove(name);
		KnockOutNpc(session);
		Assert.True(Until(() => Gui.winPanel.activeSelf, 10f), "no win panel after the KO");
		Assert.False(Gui.nextBtn.activeSelf);
		Assert.Contains(name, GameFixture.ReadSave().unlockCharacter);

		session.Run("click BTN_WIN_MENU");
		Assert.True(Until(() => session.ActiveView() == "UnlockFighterView", 6f), "the menu did not show the new fighter");
		session.Run("click UnlockOK", "wait 1", "click ArcadeSlot" + fighter);
		Assert.Equal("ArcadeView", session.ActiveView());
		Assert.Equal("none", session.ActiveDialog());
		Assert.Equal(fighter, SingletonMono<DataManager>.I.saveData.lastHeroChoose);
	}

	[Fact]
	public void ReviveAfterALossBringsThePlayerBackWithHPIntoTheFight()
	{
		Session session = fixture.StartBattle();
		PlayerControl player = Player();
		LoseFight();
		Assert.True(Gui.reviveBtn.activeSelf);
		session.Run("click BTN_REVIVE");
		Assert.False(Gui.losePanel.activeSelf);
		Assert.False(player.isDead);
		Assert.Equal(player.currentPowerData.maxHP / 2, (int)player.HP);
		Assert.Equal(0.5f, Gui.p1Hub.IMG_HP.fillAmount, 2);
		Assert.Equal(1, SingletonMono<InGameManager>.I.RebornCounter);
		Assert.True(Until(() => Gui.menuBtn.activeSelf, 6f), "the fight did not go on after the revive");
		session.Run("wait 0.5");
		Assert.IsNotType<PlayerDeadState>(player.currentState);
		Assert.IsNotType<NPCWinState>(Npc().currentState);
	}

	[Fact]
	public void SurvivalBringsTheNextComputerFighterIntoTheBattleAndPaysOnceWhenTheRunEnds()
	{
		Session session = fixture.StartBattle("OnSurvival");
		GameManager game = SingletonMono<GameManager>.I;
		NpcControl first = Npc();
		int beaten = game.npc;
		KnockOutNpc(session);
		Assert.True(Until(() => Gui.winPanel.activeSelf, 10f), "no win panel after the KO");
		Assert.True(Gui.nextBtn.activeSelf);
		session.Run("click BTN_NEXT", "wait 1");
		Assert.NotEqual(beaten, game.npc);
		NpcControl next = null;
		foreach (NpcControl npc in Object.FindObjectsOfType(typeof(NpcControl)))
			if (npc != first)
				next = npc;
		Assert.NotNull(next);
		Assert.Same(next, Player()._oppenent);
		Assert.True(Until(() => first == null, 10f), "the beaten fighter was never removed");
		Assert.IsNotType<NullState>(next.currentState);
		Assert.False(next.isDead);
		Assert.True(Gui.menuBtn.activeSelf);
		Assert.False(Gui.winPanel.activeSelf);
		Assert.Equal(0, SingletonMono<DataManager>.I.zeni);

		// The run ends with a loss: leaving its result pays for the one opponent beaten.
		LoseFight();
		int reward = game.GetZenieReward();
		Assert.True(reward > 0);
		session.Run("click BTN_LOSE_MENU", "wait 6");
		Assert.Equal(reward, GameFixture.ReadSave().zeni);
	}

	[Fact]
	public void PauseStopsTheFightAndResumeLetsItGoOn()
	{
		Session session = fixture.StartBattle();
		PlayerControl player = Player();
		NpcControl npc = Npc();
		// A hitbox already out when the pause comes may still land its hit in the first paused frame.
		session.Run("click BTN_MENU", "wait 0.1");
		Assert.True(Gui.pausePanel.activeSelf);
		Vector3 at = npc.transform.position;
		BasicState state = npc.currentState;
		int hp = player.HP;
		session.Run("wait 5");
		Assert.Equal(at, npc.transform.position);
		Assert.Same(state, npc.currentState);
		Assert.Equal(hp, (int)player.HP);

		session.Run("click BTN_RESUME");
		Assert.False(Gui.pausePanel.activeSelf);
		Assert.True(Until(() => npc.currentState != state && npc.transform.position != at, 20f), "the fight did not go on");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void QuitReturnsToTheMenuViewThatGameManagerChose()
	{
		Session session = fixture.StartBattle();
		// Quit (from the pause panel): GameManager chooses the mode-select view, and the main scene opens on it.
		session.Run("click BTN_MENU", "click BTN_QUIT", "wait 6");
		Assert.Equal(ViewIndex.SelectModeView, SingletonMono<GameManager>.I.defaultViewIndex);
		Assert.Equal("SelectModeView", session.ActiveView());
		Assert.Null(Npc());
		Assert.Equal(1f, Time.timeScale);
	}
}
