using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Handle Core Gameplay
/// </summary>
public class GameManager : SingletonMono<GameManager> {
	[HideInInspector]
	public int player; // player tag
	[HideInInspector]
	public int npc; // npc tag
	[HideInInspector]
	public int map; // map tag
	[HideInInspector]
	public int currentHP; //Health player continuous
	//Check win
	[HideInInspector]
	public bool isWin;
	[HideInInspector]
	public bool isPrefectWin;
	[HideInInspector]
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt totalBonus = 0;
	[HideInInspector]
	public GameMode gameMode;
	[HideInInspector]
	public ViewIndex defaultViewIndex;
	[HideInInspector]
	public int zenieReward; // zeni paid for the last fight
	[HideInInspector]
	public bool isUnlockNewFighter; // the last fight unlocked npc
	public GameDifficult gameDifficult { get { return SingletonMono<DataManager>.I.saveData.gameDifficult; } }

	[HideInInspector]
	public bool BoostPower;
	public bool BoostHp;
	public bool BoostKi;

	//Level enemy choose
	private int levelAIChoose;

	List<int> ListAIChoosed;

	void Awake() {
		ListAIChoosed = new List<int>();
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}

	#region Core game

	/// <summary>
	/// Init resources
	/// Call Once when first time launch app
	/// </summary>
	public void Init(Action _callback) {
		defaultViewIndex = ViewIndex.MenuView;
		if (_callback != null) {
			_callback();
		}
	}

	/// <summary>
	/// Open the main menu
	/// </summary>
	public void OpenMenu(Action _callback) {
		Init(_callback);
	}

	#endregion

	#region Private methods

	void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
		if (scene.buildIndex == SceneIndex.MainScene) {
			// A fighter unlocked by the last fight is shown first.
			if (isUnlockNewFighter) {
				isUnlockNewFighter = false;
				defaultViewIndex = ViewIndex.UnlockFighterView;
			}
			// Methods that set defaultViewIndex choose which view appears on the next main-scene
			// load.
			ViewManager.SwitchView(defaultViewIndex, delegate () {
				//Hide Background Loading
				GlobalGUI.Instance.loadMainMenu.HideBackground();
			});
		}
	}

	/// <summary>
	/// Random Map choose
	/// </summary>
	public void RandomMap() {
		map = UnityEngine.Random.Range(0, ConfigDataManager.configBattleMap.records.Count);
	}

	public void PickRandomBattleMap() {
		RandomMap();
	}

	/// <summary>
	/// Reset match in survival mode
	/// </summary>
	public void ResetNewMatch() {
		currentHP = 0;
		// Cleared before picking so every fighter except the player is eligible again.
		ListAIChoosed.Clear();
		ChoseRandomNpc();
		RandomMap();
		defaultViewIndex = ViewIndex.PrepareFightView;
	}

	public void RestartSurvival() {
		ResetNewMatch();
	}

	/// <summary>
	/// Reset match in versus mode
	/// </summary>
	public void ResetVernusMatch() {
		currentHP = 0;
		ListAIChoosed.Clear();
		defaultViewIndex = ViewIndex.PrepareFightView;
	}

	public void ResetCurrentRound() {
		ResetVernusMatch();
	}

	/// <summary>
	/// Set new match 
	/// </summary>
	public void NextEnemy() {
		// The current opponent is recorded before picking so it cannot be drawn again. The list
		// size is therefore the count of opponents beaten.
		ListAIChoosed.Add(npc);
		ChoseRandomNpc();
		RandomMap();
		defaultViewIndex = ViewIndex.PrepareFightView;
	}

	public void QueueNextOpponent() {
		NextEnemy();
	}

	/// <summary>
	/// Called when play in survival mode
	/// </summary>
	/// <returns></returns>
	public bool CheckEndSurvivalMode() {
		// Survival ends once four opponents have been recorded by NextEnemy.
		if (ListAIChoosed.Count == 4) {
			return true;
		}
		return false;
	}

	public bool HasBeatenFourFighters() {
		return CheckEndSurvivalMode();
	}

	public void OnPlay() {
		if (gameMode == GameMode.NORMAL) {
			ChoseRandomNpc();
		} else if (gameMode == GameMode.VERSUS) {
			ChoseAILevel();
		} else if (gameMode == GameMode.SURVIVAL) {
			ChoseRandomNpc();
		} else if (gameMode == GameMode.TRANING) {

		}
		ViewManager.SwitchView(ViewIndex.PrepareFightView);
	}

	public void StartSelectedMode() {
		OnPlay();
	}

	public int GetEnemyAILevel() {
		return levelAIChoose;
	}

	public int ReadEnemyAiLevel() {
		return GetEnemyAILevel();
	}

	/// <summary>
	/// Chose a random npc that is neither the player nor already fought
	/// </summary>
	void ChoseRandomNpc() {
		int fighterCount = ConfigDataManager.configFighter.records.Count;
		List<int> _npcList = new List<int>();
		for (int i = 0; i < fighterCount; i++) {
			if (i == player) {
				continue;
			}
			if (ListAIChoosed.Contains(i)) {
				continue;
			}
			_npcList.Add(i);
		}
		// The int overload's upper bound is exclusive. At least one fighter other than the player
		// and those already fought must remain, or indexing the empty list fails.
		int _index = UnityEngine.Random.Range(0, _npcList.Count);
		if (_index >= _npcList.Count) {
			_index = _npcList.Count - 1;
		}
		if (_index < 0) {
			_index = 0;
		}
		npc = _npcList[_index];

		//Process Level AI

		ChoseAILevel();
	}

	/// <summary>
	/// Return ZENIE Reward
	/// </summary>
	/// <returns></returns>
	public int GetZenieReward() {
		int _mode = (int)gameMode;
		int _level = (int)gameDifficult;
		// Records are laid out as four per difficulty, one per mode. For example, difficulty 1 and
		// mode 2 read record 6.
		int _index = _level * 4 + _mode;
		ConfigGameModeRecord _record = ConfigDataManager.configGameMode.GetRecord(_index);
		if (gameMode != GameMode.SURVIVAL) {
			return _record.reward;
		} else {
			int reward = 0;
			int count = ListAIChoosed.Count;
			if (count > 2) {
				// From three beaten fighters the reward grows by two multiples each: three gives
				// 4x and four gives 6x. Two gives 2x, one gives half with integer division (5
				// gives 2), and none gives 0.
				reward = (2 * count - 2) * _record.reward;
			} else if (count == 2) {
				reward = _record.reward * 2;
			} else if (count == 1) {
				reward = _record.reward / 2;
			}
			return reward;
		}
	}

	void ChoseAILevel() {
		List<ConfigAIRecord> listAIRecord = ConfigDataManager.configAI.GetAiLevel((int)gameDifficult);
		// The config needs at least one AI record for the current difficulty.
		int _randomIndex = UnityEngine.Random.Range(0, listAIRecord.Count);
		levelAIChoose = listAIRecord[_randomIndex].id;
	}

	/// <summary>
	/// Clears to menu.
	/// </summary>
	public void ClearToMenu() {
		currentHP = 0;
		// Only this path resets the bonus. Other resets keep it.
		totalBonus = 0;
		ListAIChoosed.Clear();
		defaultViewIndex = ViewIndex.SelectModeView;
	}

	public void ResetToSelectMode() {
		ClearToMenu();
	}

	public void OnFightBegin() {
	}

	public void OnFightEnd() {
	}

	/// <summary>
	/// Player Win
	/// </summary>
	public void PlayerWin() {
		zenieReward = 0;
		// Survival pays once, when the run ends.
		if (gameMode == GameMode.NORMAL || gameMode == GameMode.VERSUS || (gameMode == GameMode.SURVIVAL && CheckEndSurvivalMode())) {
			PayZenieReward();
		}
		string npcName = ConfigDataManager.configFighter.records[npc].name;
		if (gameMode == GameMode.NORMAL && !SingletonMono<DataManager>.I.IsUnlockCharacter(npcName)) {
			SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(npcName);
			SingletonMono<DataManager>.I.SaveData();
			isUnlockNewFighter = true;
		}
	}

	/// <summary>
	/// Pay the ZENIE reward into the save
	/// </summary>
	public void PayZenieReward() {
		zenieReward = GetZenieReward();
		SingletonMono<DataManager>.I.AddZeni(zenieReward);
	}

	/// <summary>
	/// Player Lose
	/// </summary>
	public void PlayerLose() {

	}
	#endregion

}
