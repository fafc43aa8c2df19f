/*
 * Runs one player-versus-computer fight scene. Start builds the map, spawns both fighters from the
 * config records that GameManager's player, npc and map indices select, links each fighter to the
 * other as its opponent, and plays the timed intro that starts the fight. CreateMaps must run
 * before the fighters are spawned, because spawning reads the map's spawn points. Pause, resume
 * and rebirth are passed on to the fighter objects. Battle results go to GameManager and the GUI.
 * A later opponent replaces the current one through a coroutine that keeps the old fighter until
 * the new one has taken over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obfuscator;

public class InGameManager : SingletonMono<InGameManager>
{
    [HideInInspector]
    public bool isMute;
    [HideInInspector]
    public int RebornCounter;
    public static int sMaxReborn = 3;
    /// <summary>
    /// Set in CreateMaps; InputCharacter and InputOppenent read its spawn points, so it must be
    /// assigned first.
    /// </summary>
    private MapInfo mMap;
    private BaseCharacter mNpcPlayer;
    private BaseCharacter mMainPlayer;

    private void Awake()
    {
        GameObject spawnPoolGo = new GameObject(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("1,24,128,84,164,96,73,53,183,54,143,40,84,197,35,68,6,137,205,188,165,32,220,245,131,4,52,232,146,172,17,51,98,221,249,15,54,202,178,211,162,234,48,189,132,202,62,192,98,201,164,45,158,112,130,3,253,247,138,173,2,15,135,163,66,186,52,202,197,207,97,18,196,72,155,98,175,229,135,47,40,24,76,145,96,235,4,36,129,47,129,100,232,151,223,6,248,46,85,76,70,172,244,249,41,117,161,75,24,25,208,116,242,211,247,243,46,0,250,165,7,44,162,54,18,193,71,59", true));
        spawnPoolGo.transform.localPosition = Vector3.zero;
        spawnPoolGo.transform.localScale = Vector3.one;
        // The pool object is created empty at the origin, and the SpawnPool component is added in
        // code.
        spawnPoolGo.AddComponent<PathologicalGames.SpawnPool>();
        // Read once here, so a later change to the sound setting does not update this flag.
        isMute = !(SingletonMono<DataManager>.I.isSoundOn);
    }

    private void InputCharacter()
    {
        // The selected index must be in range, or the indexer throws before anything is spawned.
        ConfigFighterRecord mainPlayerRecord = ConfigDataManager.configFighter.records[
            SingletonMono<GameManager>.I.player];
        GameObject mainPlayerGo = (GameObject)Instantiate(Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("49,39,89,71,68,183,131,190,154,212,117,33,195,92,88,8,195,170,223,208,36,45,25,2,210,31,174,29,14,100,8,182,143,167,63,70,196,182,164,81,228,164,147,17,58,58,164,55,218,60,207,102,34,41,67,230,58,60,174,161,133,99,202,215,176,217,92,207,204,47,216,55,212,157,143,222,203,39,105,96,154,216,60,117,50,167,1,102,31,173,95,222,159,50,209,237,12,30,148,71,169,196,69,55,254,231,77,212,109,170,59,231,173,44,168,146,212,201,17,154,90,149,2,160,192,85,210,127", true)));
        mMainPlayer = mainPlayerGo.GetComponent<BaseCharacter>();
        // Each entry returned here becomes one CharacterInfo in the array passed to InitFighter.
        string[] info = mainPlayerRecord.GetLevelData();
        int len = info.Length;
        CharacterInfo[] chiStrenght = new CharacterInfo[len];
        for (int i = 0; i < len; ++i)
        {
            var infoPath = string.Format(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("7,242,229,243,130,49,172,9,108,111,3,66,199,31,201,117,136,159,17,85,59,172,56,213,49,145,103,127,35,148,105,79,159,143,30,171,192,137,99,176,170,227,27,165,149,20,61,8,38,227,232,218,204,141,227,6,203,216,79,42,119,147,38,76,129,236,238,231,152,129,178,72,88,8,127,141,133,81,175,77,160,122,137,35,4,155,211,125,226,70,131,34,4,73,43,97,214,215,40,58,174,54,230,207,112,149,122,4,35,35,58,72,85,156,165,50,109,43,234,137,19,6,13,133,207,47,72,87", true), info[i]);
            // The loaded asset is copied with Instantiate, so the HP scaling below changes only
            // this copy and not the shared resource.
            chiStrenght[i] = Instantiate((CharacterInfo)Resources.Load(infoPath));
            if (SingletonMono<DataManager>.I.saveData.gameDifficult == GameDifficult.EASY)
            {
                // Easy mode raises max HP by 20% and truncates the result: 100 becomes 120, and 83
                // becomes 99 because 99.6 is cut down.
                chiStrenght[i].maxHP = (int)(chiStrenght[i].maxHP * 1.2f);
            }
        }
        SingletonMono<InGameGUI>.I.p1Hub.SetAvatar(mainPlayerRecord.image);
        mMainPlayer.InitFighter(chiStrenght);
        // The position is set after InitFighter, using the player-one spawn point of the map
        // loaded in CreateMaps.
        mainPlayerGo.transform.position = mMap.p1SpawmPoint.position;
    }

    private void InputOppenent()
    {
        ConfigFighterRecord opponentRecord = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        GameObject opponentPlayerGo = (GameObject)Instantiate(Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("28,138,254,111,155,28,211,201,221,95,249,199,45,247,48,153,37,84,107,228,69,152,134,178,153,198,161,6,12,170,4,135,166,181,250,217,32,33,169,53,181,194,76,200,137,120,223,235,94,237,118,2,1,205,201,28,67,172,220,116,38,46,251,126,93,211,57,136,250,228,242,176,61,63,5,144,11,2,212,13,117,5,154,145,248,84,39,175,165,73,6,9,173,110,148,37,104,227,116,140,122,3,196,140,163,89,40,66,250,185,126,164,140,17,21,241,197,15,131,71,206,207,106,143,107,232,219,209", true)) as GameObject);
        mNpcPlayer = opponentPlayerGo.GetComponent<BaseCharacter>();
        string[] info = opponentRecord.GetLevelData();
        int len = info.Length;
        CharacterInfo[] chiStrenght = new CharacterInfo[len];
        for (int i = 0; i < len; ++i)
        {
            var infoPath = string.Format(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("43,119,79,150,241,226,202,36,228,210,3,48,90,5,207,142,206,13,90,65,223,140,186,229,191,113,183,53,239,234,63,142,251,166,74,145,52,17,251,174,198,176,101,35,204,177,30,13,177,241,203,103,36,252,42,204,234,163,251,129,172,27,76,51,197,69,118,52,148,105,44,66,241,96,10,192,161,187,87,75,142,70,66,86,111,145,24,197,68,233,88,149,158,102,69,254,175,22,222,49,248,143,145,121,99,132,63,36,191,174,197,66,197,240,153,34,136,152,66,175,51,136,155,38,93,29,28,47", true), info[i]);
            // The loaded assets are used as they are, with no copy and no difficulty scaling,
            // unlike the main player's.
            chiStrenght[i] = (CharacterInfo)Resources.Load(infoPath);
        }
        SingletonMono<InGameGUI>.I.p2Hub.SetAvatar(opponentRecord.image);
        mNpcPlayer.InitFighter(chiStrenght);
        opponentPlayerGo.transform.position = mMap.p2SpawmPoint.position;
    }

    private void CreateMaps() 
    { 
        string mapPrefab = ConfigDataManager.configBattleMap.records[SingletonMono<GameManager>.I.map].prefab;
        // The record's prefab name is put into a format string to build the Resources path, and
        // the map is placed at the world origin.
        GameObject mapObject = Instantiate(Resources.Load(string.Format(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("42,95,178,61,188,187,148,72,73,187,174,73,114,48,193,66,221,128,103,160,148,20,8,6,244,8,192,100,165,39,251,78,79,108,199,47,153,116,129,183,99,213,179,104,203,68,78,187,79,143,171,99,19,87,194,76,239,22,5,12,26,46,163,165,236,123,158,67,46,16,124,21,171,99,199,40,238,52,235,167,192,83,23,115,181,112,25,103,53,253,166,220,180,23,45,72,24,175,246,122,175,130,22,56,213,206,177,216,36,54,204,52,205,99,78,193,59,66,48,248,227,139,93,105,178,75,69,39", true), mapPrefab))) as GameObject;
        mapObject.transform.position = Vector3.zero;
        mMap = mapObject.GetComponent<MapInfo>();
        // The map comes first so that its spawn points exist, and both fighters come next so that
        // the cross links below have two objects to point at.
        InputCharacter();
        InputOppenent();
        mMainPlayer._oppenent = mNpcPlayer;
        mNpcPlayer._oppenent = mMainPlayer;
        // The camera tracks both fighters' transforms.
        SingletonMono<CameraFxHandle>.I.SetP(mMainPlayer.transform, mNpcPlayer.transform);
    }

    private IEnumerator Co_WaitNextNpcBattle()
    {
        // Waits one frame, so GameManager's npc index, already advanced by NextEnemy, is read only
        // after the call that started this coroutine has returned.
        yield return null;
        // The old fighter is kept here because InputOppenent overwrites mNpcPlayer.
        BaseCharacter oldEnemy = mNpcPlayer;
        InputOppenent();
        // Overrides the spawn point: the newcomer appears 30 units above the old enemy, so a
        // defeated foe at (5, 0, 0) puts the new one at (5, 30, 0).
        mNpcPlayer.transform.position = new Vector3(oldEnemy.transform.position.x, oldEnemy.transform.position.y + 30f, oldEnemy.transform.position.z);
        mMainPlayer._oppenent = mNpcPlayer;
        mNpcPlayer._oppenent = mMainPlayer;
        // Another frame passes before the teleport sound and the show-up animation play.
        yield return null;
        mNpcPlayer.PlaySound(SoundIndex.TELEPORT);
        mNpcPlayer.PlayAnimation(AnimationIndex.SHOW_UP);
        // The show-up plays for 3 seconds before the new enemy fights, and the camera is then
        // pointed at the new transform.
        yield return new WaitForSeconds(3f);
        mNpcPlayer.StartFight();
        SingletonMono<CameraFxHandle>.I.SetP(mMainPlayer.transform, mNpcPlayer.transform);
        yield return new WaitForSeconds(3f);
        // The old enemy stays in the scene about 6 seconds after the swap, then is destroyed at
        // once.
        DestroyImmediate(oldEnemy.gameObject);
    }

    /// <summary>
    /// Intro timeline: prepare at 0 s, music and the loading screen hidden at 0.5 s, ready effect
    /// and intro animations at 1.5 s, fight effect at 2.7 s, and the menu button with both fighters
    /// starting at 3.5 s.
    /// </summary>
    private IEnumerator Co_WaitForStarting()
    {
        mMainPlayer.PlayAnimation(AnimationIndex.PREPARE);
        mNpcPlayer.PlayAnimation(AnimationIndex.PREPARE);
        yield return new WaitForSeconds(0.5f);
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.BATTLE);
        SingletonMono<GlobalGUI>.I.loadBattle.HideLoadBattle();
        yield return new WaitForSeconds(1f);
        SingletonMono<InGameGUI>.I.ExcuteReadyFX();
        mMainPlayer.PlayAnimation(AnimationIndex.INTRO);
        mNpcPlayer.PlayAnimation(AnimationIndex.INTRO);
        yield return new WaitForSeconds(1.2f);
        SingletonMono<InGameGUI>.I.ExcuteFightFX();
        yield return new WaitForSeconds(0.8f);
        SingletonMono<InGameGUI>.I.menuBtn.SetActive(true);
        mMainPlayer.StartFight();
        mNpcPlayer.StartFight();
    }

    public void ChangeScene()
    {
        // Music is stopped first, then the main-menu loading background is shown for MainScene.
        SingletonMono<AudioManager>.I.StopMusic();
        SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }

    public void OnResume()
    {
        // Both fighters must already exist, which is the case only after Start has run CreateMaps.
        mMainPlayer.OnResume();
        mNpcPlayer.OnResume();
    }

    public void OnPause()
    {
        mMainPlayer.OnPause();
        mNpcPlayer.OnPause();
    }

    //In Game Events
    public void Reborn()
    {
        // Only the main player is revived, yet the full intro is replayed, which calls StartFight
        // on both fighters again.
        RebornCounter++;
        mMainPlayer.Reborn();
        SingletonMono<CameraFxHandle>.I.ResetShow();
        StartCoroutine(Co_WaitForStarting());
    }

    private void Start()
    {
        // The map and fighters must exist before the coroutine starts, because its code up to the
        // first yield runs at once and animates both fighters.
        CreateMaps();
        StartCoroutine(Co_WaitForStarting());
        ConfigFighterRecord npcRecord = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        ConfigFighterRecord playerRecord = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
        Dictionary<string, object> dicProperties = new Dictionary<string, object>();
        // Only the player's fighter name goes into the tracking properties.
        dicProperties[Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("24,194,53,248,161,30,228,134,84,104,82,52,55,76,190,122,50,57,250,220,242,38,238,225,127,221,63,100,63,81,132,68,96,62,124,198,192,149,149,194,102,223,219,149,29,238,191,111,196,131,82,163,9,174,105,127,117,29,117,87,103,3,103,224,107,58,83,149,196,178,145,2,25,169,38,16,151,169,253,160,94,208,170,254,38,224,217,114,25,94,13,137,108,233,227,103,75,64,236,97,95,82,112,150,44,217,181,199,234,28,54,85,134,98,180,203,188,123,230,135,200,226,251,169,247,96,170,15", true)] = playerRecord.name;
        SingletonMono<TrackingManager>.I.TrackEvent(
            Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("2,189,87,85,22,110,48,196,212,11,238,234,93,50,1,89,233,237,163,92,114,46,38,77,12,99,191,164,144,149,225,178,155,30,172,143,184,210,191,234,211,63,209,157,13,251,220,95,199,158,11,46,216,88,163,229,26,168,243,84,223,157,198,15,107,130,2,31,175,117,66,194,164,158,244,125,108,245,176,240,100,114,171,235,254,70,149,176,201,164,30,243,75,47,41,100,167,245,216,44,177,208,231,153,89,145,239,149,244,245,231,95,241,156,151,240,238,26,117,76,134,182,26,5,56,76,95,140", true), dicProperties);
    }

    //Battle Callback
    public void BattleEnd(bool isWin)
    {
        // The outcome goes to GameManager first, then to the matching win or lose GUI effect.
        if (isWin)
        {
            SingletonMono<GameManager>.I.PlayerWin();
            SingletonMono<InGameGUI>.I.ExcuteWinFX();
        }
        else
        {
            SingletonMono<GameManager>.I.PlayerLose();
            SingletonMono<InGameGUI>.I.ExcuteLoseFX();
        }
    }

    public void CreateNewNpcEnemy()
    {
        // NextEnemy is called before the coroutine starts, so the replacement is spawned after the
        // GameManager state has moved on.
        SingletonMono<GameManager>.I.NextEnemy();
        StartCoroutine(Co_WaitNextNpcBattle());
    }
}
