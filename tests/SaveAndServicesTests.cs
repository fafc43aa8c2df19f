/*
 * Checks the save file's life cycle, the sound and music switches, the ads service, analytics
 * logging and the leak overlay, each starting from the menu through the shared GameFixture. The
 * save tests point the game at a new folder from NewFolder so that no earlier save leaks in. They
 * then read the file back with GameFixture.ReadSave, or restart the game on the same folder.
 * EngineHost drives the pause events and collects the GUI output that the overlay draws.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveAndServicesTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public SaveAndServicesTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	[Fact]
	public void ANewSaveUnlocksExactlyTheFreeFightersAndSurvivesARestart()
	{
		string dir = fixture.NewFolder();
		Session session = fixture.StartAtMenu(dir);
		DataManager data = SingletonMono<DataManager>.I;
		// A fresh folder has no save, so the defaults apply: the three free fighters are unlocked
		// and there are 40 diamonds.
		Assert.Equal(new[] { "Kaito", "Ryuga", "Mirel" }, data.saveData.unlockCharacter);
		Assert.Equal(40, data.diamond);
		data.AddZeni(5);
		// Kept in memory only until the game quits.
		data.saveData.UnlockNewCharacter("Borak");
		data.saveData.lastHeroChoose = 3;
		// Quitting is what writes the save; restarting on the same folder then reads back zeni 5,
		// diamond 40 and lastHeroChoose 3.
		session.Quit();

		fixture.StartAtMenu(dir);
		data = SingletonMono<DataManager>.I;
		Assert.Equal(new[] { 5, 40, 3 }, new[] { data.zeni, data.diamond, data.saveData.lastHeroChoose });
		Assert.True(data.IsUnlockCharacter("Borak"));
		Assert.False(data.IsUnlockCharacter("Vessa"));
	}

	[Fact]
	public void ASaveIsLoadedAsWritten()
	{
		string dir = fixture.NewFolder();
		// A partial save: fields absent from the JSON load as zero, so diamond is 0 rather than a
		// new save's 40.
		File.WriteAllText(Path.Combine(dir, "save.json"), "{\"zeni\":7,\"unlockCharacter\":[\"Kaito\"]}");
		fixture.StartAtMenu(dir);
		GameSaveData save = SingletonMono<DataManager>.I.saveData;
		Assert.Equal(new[] { 7, 0 }, new[] { save.zeni, save.diamond });
		Assert.Equal(new[] { "Kaito" }, save.unlockCharacter);
	}

	[Fact]
	public void TheSaveIsWrittenWhenTheGamePausesNotWhenItResumes()
	{
		fixture.StartAtMenu();
		SingletonMono<DataManager>.I.saveData.zeni = 9;
		// Pause(false) is the resume event and writes nothing, so the file still holds 0;
		// Pause(true) then writes zeni 9.
		EngineHost.Pause(false);
		Assert.Equal(0, GameFixture.ReadSave().zeni);
		EngineHost.Pause(true);
		Assert.Equal(9, GameFixture.ReadSave().zeni);
	}

	static AudioSource Source(string clip)
	{
		// Single throws unless exactly one child source has that clip, so each clip name must be
		// unique under the AudioManager.
		return SingletonMono<AudioManager>.I.GetComponentsInChildren<AudioSource>().Single(s => s.clip.name == clip);
	}

	[Fact]
	public void MenuSoundsAndMusicPlayByIndexAndNotWhenSwitchedOff()
	{
		Session session = fixture.StartAtMenu();
		Assert.True(Source("music_MAIN").isPlaying);
		Assert.False(Source("music_ARCADE").isPlaying);

		session.Do("click MenuSound");   // off before its own click sound
		Assert.False(Source("sound_CLICK").isPlaying);
		// Turning sound back on plays this button's click, and not the back sound.
		session.Do("click MenuSound");
		Assert.True(Source("sound_CLICK").isPlaying);
		Assert.False(Source("sound_BACK").isPlaying);

		// Music off stops the main theme, and opening SelectModeView does not restart it.
		session.Do("click MenuMusic");
		Assert.False(Source("music_MAIN").isPlaying);
		session.Run("click MenuPlay", "wait 1");   // SelectModeView would play the menu music
		Assert.Equal("SelectModeView", session.ActiveView());
		Assert.False(Source("music_MAIN").isPlaying);
	}

	[Fact]
	public void AdsTellARegisteredListenerThatNoVideoIsAvailableAndShowNone()
	{
		fixture.StartAtMenu();
		AdsManager ads = SingletonMono<AdsManager>.I;
		var heard = new List<bool>();
		// Registering calls back at once with the current availability, which is false here.
		ads.RegisterAdsAvailableCallback(heard.Add);
		Assert.Equal(new[] { false }, heard);
		bool ended = false;
		// With no video ready, ShowRewardedVideo returns false and never runs the end callback.
		Assert.False(ads.ShowRewardedVideo(e => ended = true));
		Assert.False(ended);

		// Each heard.Add makes a new delegate, but delegates for the same method and target
		// compare equal, so this removes the one added above. The later RequestVideo then adds no
		// entry.
		ads.UnRegisterAdsAvailableCallback(heard.Add);
		ads.RequestVideo();
		Assert.Single(heard);
	}

	[Fact]
	public void TheBattleStartEventReachesTheLogThroughTheAnalytics()
	{
		Session session = fixture.StartAtMenu();
		session.Run("click MenuPlay", "wait 1", "click ModeTraining", "wait 1", "click ArcadeSlot2", "click ArcadeFight");
		// Do returns the step log; exactly one line of it must carry the app event once the fight
		// starts.
		string line = session.Do("wait 3").Split('\n').Single(l => l.StartsWith("App event: "));
		// The event and key are the game's hidden strings, as they are.
		Assert.StartsWith("App event: 2,189,87,85,", line);
		// The event ends with the chosen fighter's name, Mirel for slot 2.
		Assert.EndsWith("=Mirel}", line.Trim());
	}

	[Fact]
	public void WithLeaksTheOverlayCountsTheLoadedObjectsByType()
	{
		Session session = fixture.StartAtMenu(leaks: true);
		session.Do("wait 1.5");
		List<string> gui = EngineHost.GuiLog.ToList();
		// Each type's label is followed by a label holding its count, so the row after GameObject
		// must match the live GameObject count.
		int row = gui.FindIndex(l => l.StartsWith("label: UnityEngine.GameObject"));
		Assert.Equal("label: " + Object.FindObjectsOfType(typeof(GameObject)).Length, gui[row + 1]);
		// Labels that are purely digits are taken as the counts, and the overlay must list them in
		// descending order.
		int[] counts = gui.Where(l => l.StartsWith("label: ") && l.Substring(7).All(char.IsDigit)).Select(l => int.Parse(l.Substring(7))).ToArray();
		Assert.Equal(counts.OrderByDescending(c => c), counts);
		Assert.Contains("leaks: ", session.Summary());
	}
}
