/*
 * Lists every fighter with its zeni unlock price, marks the fighters already owned and lets the
 * player buy locked ones. Setup ties each ShopItem slot to the fighter record of the same index,
 * then calls Refresh. Refresh redraws the zeni and diamond balances and each slot's unlocked state
 * from DataManager. A purchase stores the unlock, spends the zeni and refreshes through
 * ViewManager. The store and back buttons switch views behind the loading view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fighter shop: one ShopItem per fighter record, bought with zeni. The store link opens the
/// IAP shop.
/// </summary>
public class ShopView : View
{
	public Text LBL_ZENIE;
	public Text LBL_DIAMOND;
	public ShopItem[] shopItems;

	public override void Setup (ViewParams viewParams)
	{
		// Slot i shows fighter record i, so the records list must be at least as long as
		// shopItems; records beyond the last slot get no slot.
		for (int i = 0; i < shopItems.Length; i++)
		{
			ShopItem item = shopItems[i];
			ConfigFighterRecord record = ConfigDataManager.configFighter.records[i];
			item.fighterIndex = i;
			item.IMG_FIGHTER.sprite = Resources.Load<Sprite>(string.Format(StringObfuscator.Get("AVATAR_PATH"), record.image));
			item.SetPrice(CurrencyType.ZENIE, record.unlock_price);
			// Clearing first stops a repeated Setup from stacking a second OnUnlock on the same
			// button.
			item.BTN_UNLOCK.onClick.RemoveAllListeners();
			// item is declared inside the loop, so each lambda keeps its own slot rather than the
			// last one.
			item.BTN_UNLOCK.onClick.AddListener(() => OnUnlock(item));
		}
		Refresh();
	}

	public override void Refresh ()
	{
		LBL_ZENIE.text = SingletonMono<DataManager>.Instance.zeni.ToString();
		LBL_DIAMOND.text = SingletonMono<DataManager>.Instance.diamond.ToString();
		foreach (ShopItem item in shopItems)
		{
			// Unlock state is looked up by fighter name, the same key OnUnlock stores with
			// AddUnlockedCharacter.
			string fighterName = ConfigDataManager.configFighter.records[item.fighterIndex].name;
			item.SetUnlocked(SingletonMono<DataManager>.Instance.IsUnlockCharacter(fighterName));
		}
	}

	public override void WalkedOut ()
	{
		SingletonMono<AudioManager>.Instance.StopMusic ();
	}

	public override void WalkedIn ()
	{
		SingletonMono<AudioManager>.Instance.PlayMusic( MusicIndex.ARCADE );
		SingletonMono<GlobalGUI>.Instance.loadUIView.EndLoadView();
	}

	public override bool PreWalkIn ()
	{
		SingletonMono<UI2DManager>.Instance.ShowUI( UI2DManager.UI2D.SHOP );
		return base.PreWalkIn ();
	}

	void OnUnlock (ShopItem item)
	{
		SingletonMono<AudioManager>.Instance.PlaySound( MenuSoundIndex.CLICK );
		ConfigFighterRecord record = ConfigDataManager.configFighter.records[item.fighterIndex];
		// Example: with 300 zeni and a price of 500, only the message dialog shows and nothing is
		// spent or unlocked; with exactly 500 the purchase goes through.
		if (SingletonMono<DataManager>.Instance.zeni < record.unlock_price) {
			MessageDialogParams messageDialogParams = new MessageDialogParams ();
			messageDialogParams.msg = "Not enough zeni.";
			DialogManager.Show (DialogIndex.MessageDialog, messageDialogParams);
		} else {
			SingletonMono<DataManager>.Instance.saveData.AddUnlockedCharacter(record.name);
			SingletonMono<DataManager>.Instance.SpendZeni(record.unlock_price);
			// This refresh is what redraws the balances and the unlocked marks after a purchase.
			ViewManager.RefreshView();
		}
	}

	public void OnGoToStore ()
	{
		SingletonMono<AudioManager>.Instance.PlaySound( MenuSoundIndex.CLICK );
		// The view switch runs in the callback handed to StartoadView, after the loading view has
		// started.
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		                                                   {
			ViewManager.SwitchView(ViewIndex.IAPShopView);
		});
	}

	public void OnBack ()
	{
		SingletonMono<AudioManager>.Instance.PlaySound( MenuSoundIndex.BACK );
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		                                                   {
			ViewManager.SwitchPrevious();
		});
	}
}
