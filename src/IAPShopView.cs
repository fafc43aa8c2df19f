/*
 * Shop screen that shows the zeni and diamond balances, shows or hides pack offers based on save
 * data, and trades diamonds for zeni. Setup and WalkedIn both call Refresh, which reads
 * DataManager's balances and iapPurchased counts. Buying a real-money pack is passed to
 * ShopManager by index. Zeni trades are settled here by OnBuyZeniAction, which then refreshes the
 * view and shows a result dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPShopView : View
{
	public GameObject OBJ_STARTER_PACK;
	public GameObject OBJ_DOUBLE_GOLD_PACK;
	public Text LBL_ZENIE;
	public Text LBL_DIAMOND;
	public GameObject[] OBJ_FIRSTPURCHASE;
	public GameObject STARTER_PACK_DIAMOND_GROUP;
	
	public override void Setup (ViewParams viewParams)
	{
		Refresh();
	}
	
	/// <summary>
	/// Reads everything from DataManager on each call and keeps no state of its own, so it can be
	/// called again at any time.
	/// </summary>
	public override void Refresh ()
	{
		LBL_ZENIE.text = SingletonMono<DataManager>.Instance.zeni.ToString();
        LBL_DIAMOND.text = SingletonMono<DataManager>.Instance.diamond.ToString();

        // The starter pack is hidden once its iapPurchased entry exists with a count above zero;
        // ContainsKey comes first so the indexer is only read for a key that is present.
        if (SingletonMono<DataManager>.Instance.saveData.iapPurchased.ContainsKey(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("21,220,100,162,222,121,252,46,92,204,21,25,44,129,173,60,14,139,66,145,164,121,186,47,5,138,68,63,197,153,10,230,107,92,82,237,74,97,140,173,69,255,12,101,177,47,154,221,214,141,142,50,239,120,227,172,125,203,149,20,170,89,1,20,129,182,215,113,85,101,249,233,121,175,145,53,109,9,241,125,196,162,31,71,18,98,67,31,186,48,248,27,84,84,139,55,92,242,218,28,97,34,225,7,147,57,100,43,204,184,135,110,222,76,229,207,178,200,126,63,32,8,227,42,105,132,220,39", true)) 
			&& SingletonMono<DataManager>.Instance.saveData.iapPurchased[Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("81,244,87,36,36,209,194,115,150,158,6,65,120,31,253,226,193,64,127,9,76,85,77,171,224,241,39,255,0,142,138,208,69,165,197,27,208,233,216,104,97,223,17,28,250,44,225,34,140,134,45,84,5,77,161,118,120,10,171,214,162,60,95,130,83,39,69,134,172,175,230,156,95,242,162,170,168,97,21,149,78,10,251,105,245,49,29,167,151,181,16,72,163,96,78,118,108,207,159,110,19,126,128,37,31,32,177,4,3,105,230,53,136,34,72,253,86,138,123,141,115,151,247,187,254,248,28,131", true)] > 0)
        {
            OBJ_STARTER_PACK.SetActive (false);
        }
        else
        {
            // If the pack is not bought, it still hides once the time since
            // saveData.starterPackTime reaches a fixed number of seconds; an elapsed span of 10
            // seconds is below that, so the pack stays visible.
            if ((DateTimeHelper.GetTimeNow () - SingletonMono<DataManager>.Instance.saveData.starterPackTime).TotalSeconds >= 359996400) {
                OBJ_STARTER_PACK.SetActive (false);
            } else {
                OBJ_STARTER_PACK.SetActive (true);
            }
        }

        // Uses the same purchased-count test as the starter pack, with no time limit.
        if (SingletonMono<DataManager>.Instance.saveData.iapPurchased.ContainsKey(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("62,233,255,68,160,238,108,234,70,250,210,206,206,137,228,151,77,190,31,75,211,70,150,119,39,65,105,83,197,1,43,6,72,30,162,15,201,84,122,103,245,97,222,77,171,82,228,159,49,141,37,56,183,245,250,18,72,229,226,132,226,124,20,101,235,184,84,120,59,244,88,82,97,68,161,129,176,9,40,88,194,173,184,164,148,222,203,63,88,170,216,125,172,219,208,203,129,97,24,101,157,253,27,62,137,212,122,241,43,61,194,55,132,241,0,173,144,144,99,81,114,14,119,243,142,250,65,90", true)) &&
			SingletonMono<DataManager>.Instance.saveData.iapPurchased[Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("71,201,30,220,204,46,81,107,131,110,229,164,50,207,118,32,73,197,253,155,8,119,100,57,144,200,9,120,142,114,42,196,86,48,29,120,104,144,29,64,177,158,120,180,199,235,219,194,141,47,225,59,232,168,195,0,152,96,20,110,211,165,202,248,144,56,79,182,63,243,165,175,18,4,150,132,33,188,107,30,202,91,68,76,171,44,103,71,228,6,220,97,21,196,79,66,255,54,40,30,197,255,56,133,42,247,18,109,106,8,108,136,74,29,90,127,64,19,250,105,141,125,204,59,31,145,156,47", true)] > 0)
			OBJ_DOUBLE_GOLD_PACK.SetActive (false);
        else
			OBJ_DOUBLE_GOLD_PACK.SetActive (true);

		// Runs after the purchase check, so the double gold pack ends up inactive whatever that
		// check chose.
		OBJ_DOUBLE_GOLD_PACK.SetActive (false);

		bool firstPurchaseValue = SingletonMono<DataManager>.Instance.hasFirstPurchaseBonus;
        for (int i = 0; i < OBJ_FIRSTPURCHASE.Length; i++)
        {
			OBJ_FIRSTPURCHASE[i].SetActive(false);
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
		// Refreshing on each entry shows balances that changed while the view was away.
		Refresh ();
	}

	public void OnBuyAds ()
	{
	}
	
	/// <summary>
	/// The index goes unchanged to ShopManager.BuyAGamePack; this view does not check it.
	/// </summary>
	public void OnBuyIAPPack (int index)
	{
		SingletonMono<ShopManager>.Instance.BuyAGamePack (index);
	}

	/// <summary>
	/// Trades 200 diamonds for 600 zeni.
	/// </summary>
	public void OnBuyZenie1() {
		OnBuyZeniAction (200, 600);
	}

	public void OnBuyZeni0() {
		OnBuyZeniAction (40, 100);
	}

	/// <summary>
	/// Trades only if the diamond balance covers dia: with 30 diamonds and dia 40, a message dialog
	/// is shown and nothing changes.
	/// </summary>
	private void OnBuyZeniAction(int dia, int zeni){
		if (SingletonMono<DataManager>.Instance.diamond < dia) {
			MessageDialogParams messageDialogParams = new MessageDialogParams ();
			messageDialogParams.msg = Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("173,95,69,112,223,80,98,78,113,7,235,178,89,246,35,179,15,125,83,146,70,27,225,187,197,230,194,68,175,252,92,149,144,43,72,232,219,78,112,73,139,137,182,141,15,13,35,208,246,220,127,201,29,41,86,74,197,199,145,51,255,76,42,31,36,145,121,142,200,107,142,211,207,32,49,73,5,96,218,244,235,86,79,201,149,83,127,205,59,28,25,5,224,212,126,150,30,23,44,106,179,254,123,219,210,238,156,184,159,39,110,239,123,121,119,219,47,53,86,110,66,76,182,189,74,40,173,67", true);
			DialogManager.Show (DialogIndex.MessageDialog, messageDialogParams);
		} else {
			// Balances change before ViewManager.RefreshView, so the refreshed view shows the new
			// totals.
			SingletonMono<DataManager>.Instance.SpendDiamond(dia);
			SingletonMono<DataManager>.Instance.AddZeni(zeni);
			ViewManager.RefreshView();
			// Show Dialog
			BuyZeniDialogParams buyZeniDialogParams = new BuyZeniDialogParams ();
			buyZeniDialogParams.zeni = zeni;
			DialogManager.Show (DialogIndex.BuyZeniDialog, buyZeniDialogParams);
		}
	}

	public override bool PreWalkIn ()
	{
		SingletonMono<UI2DManager>.Instance.ShowUI( UI2DManager.UI2D.SHOP );
		return base.PreWalkIn ();
	}
	
	public void OnBack ()
	{
		SingletonMono<AudioManager>.Instance.PlaySound( MenuSoundIndex.BACK );
		// SwitchPrevious is in the callback given to StartoadView, so the switch happens only when
		// that callback runs.
		SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
		                                                   {
			ViewManager.SwitchPrevious();
		});
	}
}
