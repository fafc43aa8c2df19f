/*
 * Announces an arcade match and then hands over to the battle. Setup fills both fighter names, the
 * map name and both portraits from the config records that GameManager's player, npc and map
 * indexes select. After the view has walked in, it starts the versus music, closes the loading
 * view and starts a coroutine. That coroutine waits waitTime seconds, then asks the global battle
 * loader to enter the battle and stops the music in the loader's callback. Walking out also stops
 * the music.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows who fights whom and where, then enters the battle scene.
/// </summary>
public class PrepareFightView : View
{
	public Text LBL_P1_NAME;
	public Text LBL_P2_NAME;
	public Text LBL_MAP_NAME;
	public Image P1Image;
	public Image P2Image;
	/// <summary>
	/// Read only when the coroutine builds its WaitForSeconds, so a change made during the wait has
	/// no effect until the next walk-in.
	/// </summary>
	public float waitTime = 2f;

	public override bool PreWalkIn()
	{
		// The arcade UI set is shown before the base check runs, whatever that check returns.
		SingletonMono<UI2DManager>.Instance.ShowUI(UI2DManager.UI2D.ARCADE);
		return base.PreWalkIn();
	}

	public override void Setup(ViewParams viewParams)
	{
		GameManager gameManager = SingletonMono<GameManager>.Instance;
		// These indexes go straight into the records lists. A player, npc or map index outside the
		// configured records throws here, before any label is set.
		ConfigFighterRecord playerRecord = ConfigDataManager.configFighter.records[gameManager.player];
		ConfigFighterRecord npcRecord = ConfigDataManager.configFighter.records[gameManager.npc];
		LBL_P1_NAME.text = playerRecord.name;
		LBL_P2_NAME.text = npcRecord.name;
		LBL_MAP_NAME.text = ConfigDataManager.configBattleMap.records[gameManager.map].name;
		// The sprite path is the format string that DecryptStringFromBytesReferenceMethod builds
		// from the byte list, with the record's image name as its argument. Resources.Load gives
		// null when nothing is at that path, which leaves P1Image without a sprite.
		P1Image.sprite = Resources.Load<Sprite>(string.Format(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("123,130,205,187,209,202,78,8,112,198,46,207,150,177,2,215,11,219,35,198,52,138,179,55,76,133,183,164,158,154,64,170,64,32,190,33,17,79,9,135,58,245,30,147,71,173,132,7,252,48,63,166,120,190,96,147,125,120,250,25,24,135,49,119,15,25,27,74,64,77,242,165,227,175,202,14,30,12,77,196,50,83,33,193,98,215,25,59,177,14,46,244,151,14,119,172,94,38,170,215,177,146,59,79,116,241,130,218,128,13,251,161,225,230,169,26,200,182,207,234,9,115,226,21,212,59,143,10", true), playerRecord.image));
		P2Image.sprite = Resources.Load<Sprite>(string.Format(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("142,217,2,34,123,3,75,254,69,177,66,69,193,186,180,118,18,221,13,247,189,195,142,208,31,168,55,4,99,213,246,185,130,144,232,106,120,1,53,15,189,232,34,209,234,198,224,249,16,38,166,180,112,227,136,155,13,228,254,223,171,90,17,192,14,191,105,202,234,152,98,96,162,209,118,195,3,202,22,217,218,119,197,115,190,49,37,243,152,241,140,159,54,110,27,71,67,65,241,154,65,200,129,10,237,137,86,236,135,10,66,25,164,179,47,126,253,31,206,14,206,65,200,26,233,29,160,243", true), npcRecord.image));
	}

	public override void WalkedIn()
	{
		SingletonMono<AudioManager>.Instance.PlayMusic(MusicIndex.VERUS);
		SingletonMono<GlobalGUI>.Instance.loadUIView.EndLoadView();
		// The coroutine runs on this view's MonoBehaviour, so it stops if that object is disabled
		// or destroyed before the wait ends.
		StartCoroutine(Co_EnterBattle());
	}

	public override void WalkedOut()
	{
		SingletonMono<AudioManager>.Instance.StopMusic();
	}

	IEnumerator Co_EnterBattle()
	{
		yield return new WaitForSeconds(waitTime);
		// The callback stops the music when the battle loader calls it; when that happens is up to
		// EnterBattle.
		SingletonMono<GlobalGUI>.Instance.loadBattle.EnterBattle(() =>
		{
			SingletonMono<AudioManager>.Instance.StopMusic();
		});
	}
}
