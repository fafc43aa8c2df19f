using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Before a match the player switches on the boosts held in the save (HP, power, KI). Fight
/// spends the ones switched on and starts the match; close leaves without a fight.
/// </summary>
public class BoosterDialog : BaseDialog
{
	public Text LBL_HP;
	public Text LBL_POWER;
	public Text LBL_KI;
	public GameObject OBJ_HP_ON;
	public GameObject OBJ_POWER_ON;
	public GameObject OBJ_KI_ON;

	bool useHp;
	bool usePower;
	bool useKi;

	public override void Setup(DialogParams dialogParams)
	{
		useHp = false;
		usePower = false;
		useKi = false;
		Refresh();
	}

	void Refresh()
	{
		GameSaveData saveData = SingletonMono<DataManager>.Instance.saveData;
		LBL_HP.text = saveData.boostHp.ToString();
		LBL_POWER.text = saveData.boostPower.ToString();
		LBL_KI.text = saveData.boostKi.ToString();
		OBJ_HP_ON.SetActive(useHp);
		OBJ_POWER_ON.SetActive(usePower);
		OBJ_KI_ON.SetActive(useKi);
	}

	/// <summary>
	/// A boost can be switched on only while the save holds at least one.
	/// </summary>
	public void OnSwitchHp()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
		useHp = !useHp && SingletonMono<DataManager>.Instance.saveData.boostHp > 0;
		Refresh();
	}

	public void OnSwitchPower()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
		usePower = !usePower && SingletonMono<DataManager>.Instance.saveData.boostPower > 0;
		Refresh();
	}

	public void OnSwitchKi()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
		useKi = !useKi && SingletonMono<DataManager>.Instance.saveData.boostKi > 0;
		Refresh();
	}

	public void OnFight()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
		GameSaveData saveData = SingletonMono<DataManager>.Instance.saveData;
		if (useHp)
		{
			saveData.boostHp--;
		}
		if (usePower)
		{
			saveData.boostPower--;
		}
		if (useKi)
		{
			saveData.boostKi--;
		}
		SingletonMono<DataManager>.Instance.SaveData();

		GameManager gameManager = SingletonMono<GameManager>.Instance;
		gameManager.BoostHp = useHp;
		gameManager.BoostPower = usePower;
		gameManager.BoostKi = useKi;

		DialogManager.Close(this);
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		{
			SingletonMono<GameManager>.Instance.OnPlay();
		});
	}

	public void OnClose()
	{
		SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.BACK);
		DialogManager.Close(this);
	}
}
