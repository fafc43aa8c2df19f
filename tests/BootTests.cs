/*
 * Boots to the menu through the shared fixture and checks that the save and fighter data loaded. A
 * tap on a method MenuView lacks must print one line naming it while the menu stays up.
 */
using System;
using Xunit;

public class BootTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public BootTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	[Fact]
	public void BootEndsOnTheMenuAndAMissingTapPrintsOneLine()
	{
		Session session = fixture.StartAtMenu();
		Assert.NotNull(SingletonMono<DataManager>.I.saveData);
		Assert.NotEmpty(ConfigDataManager.configFighter.records);
		Assert.Contains("view: MenuView", session.Summary());

		string output = session.Do("MenuView.NoSuchMethod");
		Assert.Single(output.Split('\n', StringSplitOptions.RemoveEmptyEntries));
		Assert.Contains("NoSuchMethod", output);
		session.Do("wait 0.5");
		Assert.Equal("MenuView", session.ActiveView());
	}
}
