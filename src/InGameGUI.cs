using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's screen: both fighters' hubs, the pause and push buttons, the intro and result
/// effects, and the result panels whose buttons decide what follows a fight.
/// </summary>
public class InGameGUI : SingletonMono<InGameGUI>
{
	public Hub p1Hub;
	public Hub p2Hub;

	public GameObject menuBtn;
	public GameObject pushBtn;

	public GameObject readyFX;
	public GameObject fightFX;
	public GameObject winFX;
	public GameObject loseFX;

	public GameObject pausePanel;
	public GameObject winPanel;
	public GameObject losePanel;
	public GameObject nextBtn;
	public GameObject reviveBtn;
	public Text rewardText;

	/// <summary>
	/// How long the result waits after the loser has landed.
	/// </summary>
	public float resultDelay = 1f;

	/// <summary>
	/// Set by the loser's dead state once it lies on the ground.
	/// </summary>
	[HideInInspector]
	public bool startShowDeadOne;

	private bool isEndFight;
	private bool isWin;
	private bool isShowResult;
	private float resultTime;

	private void Awake()
	{
		menuBtn.SetActive(false);
		pushBtn.SetActive(false);
		readyFX.SetActive(false);
		fightFX.SetActive(false);
		winFX.SetActive(false);
		loseFX.SetActive(false);
		pausePanel.SetActive(false);
		winPanel.SetActive(false);
		losePanel.SetActive(false);
	}

	private void Update()
	{
		if (isEndFight && !isShowResult && startShowDeadOne)
		{
			resultTime -= Time.deltaTime;
			if (resultTime < 0f)
			{
				showResult();
			}
		}
	}

	public void ExcuteReadyFX()
	{
		resetFight();
		showFX(readyFX, 1.2f);
	}

	public void ExcuteFightFX()
	{
		showFX(fightFX, 0.8f);
	}

	public void ExcuteWinFX()
	{
		winFX.SetActive(true);
	}

	public void ExcuteLoseFX()
	{
		loseFX.SetActive(true);
	}

	/// <summary>
	/// The fight is over: the buttons of the fight hide, and the result waits for the loser to land.
	/// Only the first call of a fight counts.
	/// </summary>
	public void ActEndFight(bool isWin)
	{
		if (isEndFight)
		{
			return;
		}
		isEndFight = true;
		this.isWin = isWin;
		isShowResult = false;
		startShowDeadOne = false;
		resultTime = resultDelay;
		menuBtn.SetActive(false);
		pushBtn.SetActive(false);
	}

	private void showResult()
	{
		isShowResult = true;
		GameManager gameManager = SingletonMono<GameManager>.I;
		if (isWin)
		{
			// Survival goes on in this battle until its last opponent; a normal fight moves on through the menu,
			// unless it unlocked its opponent. Both need an opponent left.
			nextBtn.SetActive((gameManager.gameMode == GameMode.SURVIVAL || (gameManager.gameMode == GameMode.NORMAL && !gameManager.isUnlockNewFighter))
				&& !gameManager.CheckEndSurvivalMode());
			rewardText.text = gameManager.zenieReward.ToString();
			winPanel.SetActive(true);
		}
		else
		{
			reviveBtn.SetActive(SingletonMono<InGameManager>.I.RebornCounter < InGameManager.sMaxReborn);
			losePanel.SetActive(true);
		}
	}

	private void resetFight()
	{
		isEndFight = false;
		isShowResult = false;
		startShowDeadOne = false;
		winFX.SetActive(false);
		loseFX.SetActive(false);
		winPanel.SetActive(false);
		losePanel.SetActive(false);
	}

	private void showFX(GameObject fx, float time)
	{
		fx.SetActive(true);
		StartCoroutine(hideFX(fx, time));
	}

	private IEnumerator hideFX(GameObject fx, float time)
	{
		yield return new WaitForSeconds(time);
		fx.SetActive(false);
	}

	/// <summary>
	/// A survival run that ends in a loss is paid when the player leaves its result.
	/// </summary>
	private void payLostSurvival()
	{
		if (losePanel.activeSelf && SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
		{
			SingletonMono<GameManager>.I.PayZenieReward();
		}
	}

	#region BUTTONS

	public void OnPauseClick()
	{
		pausePanel.SetActive(true);
		Time.timeScale = 0f;
		SingletonMono<InGameManager>.I.OnPause();
	}

	public void OnResumeClick()
	{
		pausePanel.SetActive(false);
		Time.timeScale = 1f;
		SingletonMono<InGameManager>.I.OnResume();
	}

	/// <summary>
	/// The player gets up with half HP and the intro runs again.
	/// </summary>
	public void OnReviveClick()
	{
		losePanel.SetActive(false);
		SingletonMono<InGameManager>.I.Reborn();
	}

	/// <summary>
	/// Survival: the next opponent comes into this battle. Otherwise: the next opponent is chosen
	/// and the menu prepares the fight.
	/// </summary>
	public void OnNextClick()
	{
		winPanel.SetActive(false);
		if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
		{
			resetFight();
			menuBtn.SetActive(true);
			SingletonMono<InGameManager>.I.CreateNewNpcEnemy();
		}
		else
		{
			SingletonMono<GameManager>.I.NextEnemy();
			SingletonMono<InGameManager>.I.ChangeScene();
		}
	}

	/// <summary>
	/// The same kind of match again, prepared in the menu.
	/// </summary>
	public void OnReplayClick()
	{
		payLostSurvival();
		losePanel.SetActive(false);
		winPanel.SetActive(false);
		if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
		{
			SingletonMono<GameManager>.I.ResetNewMatch();
		}
		else
		{
			SingletonMono<GameManager>.I.ResetVernusMatch();
		}
		SingletonMono<InGameManager>.I.ChangeScene();
	}

	public void OnMenuClick()
	{
		payLostSurvival();
		pausePanel.SetActive(false);
		losePanel.SetActive(false);
		winPanel.SetActive(false);
		Time.timeScale = 1f;
		SingletonMono<GameManager>.I.ClearToMenu();
		SingletonMono<InGameManager>.I.ChangeScene();
	}
	#endregion
}
