/*
 * Drives the menu flow through scripted clicks and waits on a Session, then checks which view and
 * dialog are active and what game and save state each step leaves behind. Each test starts from a
 * fresh menu through the shared GameFixture, which xUnit creates once for the class and passes to
 * the constructor. Views are fetched from ViewManager by index and cast to their concrete type so
 * that their fields can be checked directly. Several tests walk the view history, with back
 * buttons or ViewManager.SwitchPrevious, to show which views stay reachable.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public MenuTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	/// <summary>
	/// A direct cast, so a view of another type throws and fails the test at once instead of
	/// yielding null.
	/// </summary>
	static T View<T>(ViewIndex index) where T : View
	{
		return (T)ViewManager.GetView(index);
	}

	[Fact]
	public void ArcadeChoosesFighterAndStageSendsALockedOneToTheShopAndTrainingStartsAtOnce()
	{
		Session session = fixture.StartAtMenu();
		GameManager game = SingletonMono<GameManager>.I;
		// Slot 1 is picked before the stage button, so the asserts below see both choices.
		// Clicking a free slot records it as lastHeroChoose and marks only that fighter's
		// OBJ_CHOOSED. One click on ArcadeStage is expected to move the stage to index 1, whose
		// configured name the stageName label then shows.
		session.Run("click MenuPlay", "wait 1", "click ModeNormal", "wait 1", "click ArcadeSlot1", "click ArcadeStage");
		ArcadeView arcade = View<ArcadeView>(ViewIndex.ArcadeView);
		Assert.Equal("ArcadeView", session.ActiveView());
		Assert.Equal(1, SingletonMono<DataManager>.I.saveData.lastHeroChoose);
		Assert.True(arcade.fighterList[1].OBJ_CHOOSED.activeSelf);
		Assert.False(arcade.fighterList[0].OBJ_CHOOSED.activeSelf);
		Assert.Equal(1, game.map);
		Assert.Equal(ConfigDataManager.configBattleMap.records[1].name, arcade.stageName.text);

		// Slot 3 (Borak) is locked: no choice, a dialog whose option opens the shop; back returns here.
		session.Run("click ArcadeSlot3");
		Assert.Equal("MessageWithOptionDialog", session.ActiveDialog());
		Assert.Equal(1, SingletonMono<DataManager>.I.saveData.lastHeroChoose);
		session.Run("click OptionButton", "wait 1");
		Assert.Equal("ShopView", session.ActiveView());
		session.Run("click ShopBack", "wait 1");
		Assert.Equal("ArcadeView", session.ActiveView());
		// The chosen fighter survives the round trip through the shop, so the arcade view is not
		// reset on return.
		Assert.True(arcade.fighterList[1].OBJ_CHOOSED.activeSelf);

		// With a free fighter chosen, Fight opens the booster dialog instead of starting the
		// match, and game.player now holds slot 1.
		session.Run("click ArcadeFight");
		Assert.Equal("BoosterDialog", session.ActiveDialog());
		Assert.Equal(1, game.player);
		// Closing the booster dialog leaves ArcadeView active, so ArcadeBack returns to mode
		// selection with no dialog left open.
		session.Run("click BoosterClose", "click ArcadeBack", "wait 1");
		Assert.Equal("SelectModeView", session.ActiveView());
		Assert.Equal("none", session.ActiveDialog());

		// Training uses the same fight button but skips the booster dialog: it goes straight to
		// PrepareFightView with gameMode set to TRANING.
		session.Run("click ModeTraining", "wait 1", "click ArcadeFight");
		Assert.Equal("PrepareFightView", session.ActiveView());
		Assert.Equal("none", session.ActiveDialog());
		Assert.Equal(GameMode.TRANING, game.gameMode);
	}

	[Fact]
	public void VersusChoosesP1ThenP2AndBackFromP2ReturnsToP1()
	{
		Session session = fixture.StartAtMenu();
		GameManager game = SingletonMono<GameManager>.I;
		// P1 picks slot 2 and confirms, then slot 1 is taken as P2's choice. The result is player
		// 2 and npc 1, with lastHeroChoose keeping P1's pick while the P2 done button shows.
		session.Run("click MenuPlay", "wait 1", "click ModeVersus", "wait 1", "click VersusSlot2", "click P1DoneBtn", "click VersusSlot1");
		VersusView versus = View<VersusView>(ViewIndex.VersusView);
		Assert.Equal(2, game.player);
		Assert.Equal(1, game.npc);
		Assert.Equal(2, SingletonMono<DataManager>.I.saveData.lastHeroChoose);
		Assert.True(versus.P2DoneBtn.activeSelf);

		// Back from the P2 step stays in VersusView and reopens P1's step, with P1's earlier pick
		// (slot 2) still marked.
		session.Run("click VersusBack", "wait 1");
		Assert.Equal("VersusView", session.ActiveView());
		Assert.True(versus.P1DoneBtn.activeSelf);
		Assert.False(versus.P2DoneBtn.activeSelf);
		Assert.True(versus.fighterList[2].OBJ_CHOOSED.activeSelf);
		Assert.False(versus.fighterList[1].OBJ_CHOOSED.activeSelf);

		// P2 is confirmed without a new click, so npc keeps the 1 chosen earlier, while player
		// becomes the new slot 0.
		session.Run("click VersusSlot0", "click P1DoneBtn", "click P2DoneBtn");
		Assert.Equal(0, game.player);
		Assert.Equal(1, game.npc);
		Assert.Equal("BoosterDialog", session.ActiveDialog());
		// Still on P2: the first back returns to P1, the second leaves.
		session.Run("click BoosterClose", "click VersusBack", "click VersusBack", "wait 1");
		Assert.Equal("SelectModeView", session.ActiveView());
	}

	[Fact]
	public void TheBoosterDialogSpendsTheBoostsSwitchedOnAndStartsTheMatch()
	{
		Session session = fixture.StartAtMenu();
		// The boost counts are set on the in-memory save before the flow starts, so the booster
		// dialog sees 2 HP boosts and 1 Ki boost.
		GameSaveData save = SingletonMono<DataManager>.I.saveData;
		save.boostHp = 2;
		save.boostKi = 1;
		// Power is held 0 times: its switch stays off.
		session.Run("click MenuPlay", "wait 1", "click ModeNormal", "wait 1", "click ArcadeFight",
			"click BoostHp", "click BoostKi", "click BoostPower", "click BoosterFight");
		// Reads the file from disk, showing that BoosterFight wrote the spent boosts: HP goes from
		// 2 to 1, Ki from 1 to 0, and Power stays 0.
		GameSaveData saved = GameFixture.ReadSave();
		Assert.Equal(new[] { 1, 0, 0 }, new[] { saved.boostHp, saved.boostKi, saved.boostPower });
		GameManager game = SingletonMono<GameManager>.I;
		// The GameManager flags record which boosts are on for the match; Power stays off because
		// there was none to spend.
		Assert.Equal(new[] { true, true, false }, new[] { game.BoostHp, game.BoostKi, game.BoostPower });

		session.Do("wait 1");
		PrepareFightView prepare = View<PrepareFightView>(ViewIndex.PrepareFightView);
		Assert.Equal("PrepareFightView", session.ActiveView());
		Assert.Equal(ConfigDataManager.configFighter.records[game.player].name, prepare.LBL_P1_NAME.text);
		Assert.Equal(ConfigDataManager.configFighter.records[game.npc].name, prepare.LBL_P2_NAME.text);
		// Player and npc come from the default selection; the check only requires that the two
		// fighters differ.
		Assert.NotEqual(game.player, game.npc);

		// After three more seconds the preparation view is gone, and the fight holds both a
		// PlayerControl and an NpcControl.
		session.Do("wait 3");
		Assert.Null(session.ActiveView());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayerControl>());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<NpcControl>());
	}

	[Fact]
	public void TutorialPagesWrapBothWaysAndBackClearsTheHistoryToTheMenu()
	{
		Session session = fixture.StartAtMenu();
		session.Run("click MenuPlay", "wait 1", "click ModeBack", "wait 1", "click MenuTutorial", "wait 1");
		TutorialView tutorial = View<TutorialView>(ViewIndex.TutorialView);
		// Index of the first active tutorial step object, or -1 if none is active.
		Func<int> page = () => Array.FindIndex(tutorial.tutorialStep, p => p.activeSelf);
		Assert.Equal(0, page());
		// Previous from page 0 wraps to the last page, and next from the last page wraps back to
		// 0.
		session.Do("click TutorialPre");
		Assert.Equal(tutorial.tutorialStep.Length - 1, page());
		session.Do("click TutorialNext");
		Assert.Equal(0, page());
		session.Do("click TutorialNext");
		Assert.Equal(1, page());

		session.Run("click TutorialBack", "wait 1");
		Assert.Equal("MenuView", session.ActiveView());
		// The views before (SelectModeView among them) are forgotten.
		ViewManager.SwitchPrevious();
		session.Do("wait 0.2");
		ViewManager.SwitchPrevious();
		session.Do("wait 0.2");
		Assert.Equal("MenuView", session.ActiveView());
	}

	[Fact]
	public void CreditAndHelpCloseToThePreviousView()
	{
		Session session = fixture.StartAtMenu();
		session.Run("click MenuCredit", "wait 1");
		Assert.Equal("CreditView", session.ActiveView());
		session.Run("click CreditClose", "wait 1");
		Assert.Equal("MenuView", session.ActiveView());
		session.Run("click MenuHelp", "wait 0.2");
		Assert.Equal("HelpView", session.ActiveView());
		session.Run("click HelpClose", "wait 0.2");
		Assert.Equal("MenuView", session.ActiveView());
		// Going back took each view off the history: nothing is left to go back to.
		ViewManager.SwitchPrevious();
		session.Do("wait 0.2");
		Assert.Equal("MenuView", session.ActiveView());
	}
}
