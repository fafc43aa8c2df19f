using System.Collections.Generic;
using Xunit;

/// <summary>GameManager's rules, through the game's own GameManager as the booted program holds it.</summary>
public class GameRulesTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public GameRulesTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	[Fact]
	public void ANewOpponentIsNeverThePlayerNorOneBeatenAndSurvivalEndsAfterFour()
	{
		fixture.StartAtMenu();
		GameManager game = SingletonMono<GameManager>.I;
		game.gameMode = GameMode.SURVIVAL;
		game.player = 2;
		// The draws are random: the whole run is repeated; each new match starts with no one beaten.
		for (int run = 0; run < 20; run++) {
			game.ResetNewMatch();
			var met = new List<int> { game.npc };
			Assert.NotEqual(game.player, game.npc);
			for (int beaten = 1; beaten <= 4; beaten++) {
				Assert.False(game.CheckEndSurvivalMode());
				game.NextEnemy();
				Assert.NotEqual(game.player, game.npc);
				Assert.DoesNotContain(game.npc, met);
				met.Add(game.npc);
			}
			Assert.True(game.CheckEndSurvivalMode());
		}
		game.totalBonus = 50;
		game.ClearToMenu();
		Assert.False(game.CheckEndSurvivalMode());
		Assert.Equal(0, (int)game.totalBonus);
	}

	[Fact]
	public void TheZenieRewardFollowsDifficultyModeAndTheOpponentsBeatenInSurvival()
	{
		fixture.StartAtMenu();
		GameManager game = SingletonMono<GameManager>.I;
		GameSaveData save = SingletonMono<DataManager>.I.saveData;
		List<ConfigGameModeRecord> rewards = ConfigDataManager.configGameMode.records;

		// Outside survival: the record of the difficulty (four a difficulty) and the mode.
		save.gameDifficult = GameDifficult.HARD;
		game.gameMode = GameMode.VERSUS;
		Assert.Equal(rewards[2 * 4 + 1].reward, game.GetZenieReward());

		// Survival: none beaten 0, one half, two double, then two more multiples each (four: six times).
		save.gameDifficult = GameDifficult.NORMAL;
		game.gameMode = GameMode.SURVIVAL;
		game.ResetNewMatch();
		int reward = rewards[1 * 4 + 2].reward;
		var expected = new Dictionary<int, int> { { 0, 0 }, { 1, reward / 2 }, { 2, reward * 2 }, { 4, reward * 6 } };
		for (int beaten = 0; beaten <= 4; beaten++) {
			if (expected.ContainsKey(beaten))
				Assert.Equal(expected[beaten], game.GetZenieReward());
			if (beaten < 4)
				game.NextEnemy();
		}
	}
}
