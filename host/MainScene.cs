/*
 * Builds the main menu scene in code. A UI2DManager gets one inactive panel for each UI2D value. A
 * ViewContainer object then gets every menu view and dialog as an inactive child, named after its
 * ViewIndex or DialogIndex. Each Build method adds the view's component while its object is
 * inactive, creates the labels, pictures and buttons that the view's public fields point at, and
 * wires each button's onClick to the view's handler. MenuKit supplies the small builders, and
 * every node is a plain GameObject made through MenuKit.Child. Calling Build a second time would
 * make another full set of objects with the same names.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the Unity main scene file (build index 1): the menu views and dialogs under the
/// ViewContainerObject (each named after its ViewIndex or DialogIndex, all inactive until shown),
/// and the UI2DManager with one panel for each UI2D. Buttons are named uniquely so that a click
/// by name reaches them. Art is blank.
/// </summary>
public static class MainScene
{
	/// <summary>
	/// UI2DManager is created first, so it exists before any view is shown; MenuView asks it for a
	/// panel when it walks in. All views and dialogs become children of one ViewContainer object,
	/// views first and then dialogs.
	/// </summary>
	public static void Build()
	{
		BuildUI2D();

		GameObject containerGo = new GameObject("ViewContainer");
		containerGo.AddComponent<ViewContainerObject>();
		Transform root = containerGo.transform;

		BuildMenuView(root);
		BuildSelectModeView(root);
		BuildArcadeView(root);
		BuildVersusView(root);
		BuildPrepareFightView(root);
		BuildShopView(root);
		BuildIAPShopView(root);
		BuildTutorialView(root);
		BuildCreditView(root);
		BuildHelpView(root);
		BuildUnlockFighterView(root);

		BuildMessageDialog(root);
		BuildMessageWithOptionDialog(root);
		BuildBuyZeniDialog(root);
		BuildBoosterDialog(root);
	}

	static void BuildUI2D()
	{
		GameObject go = new GameObject("UI2DManager");
		UI2DManager ui2d = go.AddComponent<UI2DManager>();
		// UIList is sized to the number of UI2D values and indexed by each value cast to int, so
		// the values must run from 0 to Length-1 with no gaps; a larger value would throw
		// IndexOutOfRangeException. With values 0, 1 and 2 the list has three slots, and the panel
		// for value 1 is named "UI2D_" plus that value's name and sits at index 1.
		Array panels = Enum.GetValues(typeof(UI2DManager.UI2D));
		ui2d.UIList = new GameObject[panels.Length];
		for (int i = 0; i < panels.Length; i++) {
			ui2d.UIList[(int)panels.GetValue(i)] = MenuKit.Child(go.transform, "UI2D_" + panels.GetValue(i));
			ui2d.UIList[(int)panels.GetValue(i)].SetActive(false);
		}
	}

	/// <summary>An inactive child named after its index; the components are added while it is inactive.</summary>
	static GameObject Hidden(Transform parent, string name)
	{
		GameObject go = MenuKit.Child(parent, name);
		// The object is deactivated before any component is added, so Unity defers the added
		// components' Awake and OnEnable until the object is first activated. By then every field
		// the builder sets has been filled.
		go.SetActive(false);
		return go;
	}

	static T View<T>(Transform root, ViewIndex index) where T : View
	{
		// The object is named by ViewIndex.ToString, so ViewIndex.MenuView gives a child called
		// "MenuView".
		return Hidden(root, index.ToString()).AddComponent<T>();
	}

	static void BuildMenuView(Transform root)
	{
		// Button names carry a "Menu" prefix so they stay unique across the scene; the labels
		// start empty and MenuView.Refresh fills them.
		MenuView view = View<MenuView>(root, ViewIndex.MenuView);
		Transform t = view.transform;
		view.LBL_ZENIE = MenuKit.Label(t, "LBL_ZENIE", "");
		view.LBL_DIAMOND = MenuKit.Label(t, "LBL_DIAMOND", "");
		view.OBJ_MUSIC_OFF = MenuKit.Child(t, "MusicOff");
		view.OBJ_SOUND_OFF = MenuKit.Child(t, "SoundOff");
		MenuKit.ButtonOn(t, "MenuPlay", view.OnPlay);
		MenuKit.ButtonOn(t, "MenuShop", view.OnShop);
		MenuKit.ButtonOn(t, "MenuTutorial", view.OnTutorial);
		MenuKit.ButtonOn(t, "MenuCredit", view.OnCredit);
		MenuKit.ButtonOn(t, "MenuHelp", view.OnHelp);
		MenuKit.ButtonOn(t, "MenuMusic", view.OnMusic);
		MenuKit.ButtonOn(t, "MenuSound", view.OnSound);
	}

	static void BuildSelectModeView(Transform root)
	{
		SelectModeView view = View<SelectModeView>(root, ViewIndex.SelectModeView);
		Transform t = view.transform;
		view.LBL_DIFFICULT = MenuKit.Label(t, "LBL_DIFFICULT", "");
		MenuKit.ButtonOn(t, "ModeNormal", view.OnNormal);
		MenuKit.ButtonOn(t, "ModeVersus", view.OnVersus);
		MenuKit.ButtonOn(t, "ModeSurvival", view.OnSurvival);
		MenuKit.ButtonOn(t, "ModeTraining", view.OnTraining);
		MenuKit.ButtonOn(t, "ModeDifficult", view.OnChangeDifficult);
		MenuKit.ButtonOn(t, "ModeBack", view.OnBack);
	}

	static CharacterItem[] Slots(Transform content, string prefix)
	{
		// Six slots are named prefix plus index, for example "ArcadeSlot0" to "ArcadeSlot5", so
		// Arcade and Versus slots never share a name; each button is built with no listener.
		CharacterItem[] slots = new CharacterItem[6];
		for (int i = 0; i < slots.Length; i++) {
			Button button = MenuKit.ButtonOn(content, prefix + i, null);
			// The CharacterItem sits on the button's own object, IMG_BG reuses the image ButtonOn
			// made for the button, and the Choosed mark starts hidden.
			CharacterItem item = button.gameObject.AddComponent<CharacterItem>();
			item.BTN_CHOOSE = button;
			item.IMG_BG = button.image;
			item.IMG_AVATAR = MenuKit.Picture(button.transform, "Avatar");
			item.OBJ_CHOOSED = MenuKit.Child(button.transform, "Choosed");
			item.OBJ_CHOOSED.SetActive(false);
			slots[i] = item;
		}
		return slots;
	}

	static void BuildArcadeView(Transform root)
	{
		ArcadeView view = View<ArcadeView>(root, ViewIndex.ArcadeView);
		Transform t = view.transform;
		view.TitleText = MenuKit.Label(t, "TitleText", "");
		view.LBL_ZENIE = MenuKit.Label(t, "LBL_ZENIE", "");
		view.LBL_DIAMOND = MenuKit.Label(t, "LBL_DIAMOND", "");
		view.fighterListContent = MenuKit.Child(t, "FighterList").transform;
		view.fighterList = Slots(view.fighterListContent, "ArcadeSlot");
		// The view's characterItem is the first built slot, not a separate object.
		view.characterItem = view.fighterList[0].gameObject;
		view.charImage = MenuKit.Picture(t, "CharImage");
		view.stageName = MenuKit.Label(t, "StageName", "");
		MenuKit.ButtonOn(t, "ArcadeStage", view.OnChangeStage);
		MenuKit.ButtonOn(t, "ArcadeFight", view.OnFight);
		MenuKit.ButtonOn(t, "ArcadeBack", view.OnBack);
	}

	static void BuildVersusView(Transform root)
	{
		VersusView view = View<VersusView>(root, ViewIndex.VersusView);
		Transform t = view.transform;
		view.TitleText = MenuKit.Label(t, "TitleText", "");
		view.LBL_ZENIE = MenuKit.Label(t, "LBL_ZENIE", "");
		view.LBL_DIAMOND = MenuKit.Label(t, "LBL_DIAMOND", "");
		view.fighterListContent = MenuKit.Child(t, "FighterList").transform;
		view.fighterList = Slots(view.fighterListContent, "VersusSlot");
		view.characterItem = view.fighterList[0].gameObject;
		view.P1Image = MenuKit.Picture(t, "P1Image");
		view.P2Image = MenuKit.Picture(t, "P2Image");
		view.stageName = MenuKit.Label(t, "StageName", "");
		// P1DoneBtn and P2DoneBtn hold GameObjects, so the button's object is stored while its
		// click still goes to the handler.
		view.P1DoneBtn = MenuKit.ButtonOn(t, "P1DoneBtn", view.OnP1ChooseDone).gameObject;
		view.P2DoneBtn = MenuKit.ButtonOn(t, "P2DoneBtn", view.OnP2ChooseDone).gameObject;
		MenuKit.ButtonOn(t, "VersusStage", view.OnChangeStage);
		MenuKit.ButtonOn(t, "VersusBack", view.OnBack);
	}

	static void BuildPrepareFightView(Transform root)
	{
		// This view has no buttons, only the name labels and the two fighter pictures.
		PrepareFightView view = View<PrepareFightView>(root, ViewIndex.PrepareFightView);
		Transform t = view.transform;
		view.LBL_P1_NAME = MenuKit.Label(t, "LBL_P1_NAME", "");
		view.LBL_P2_NAME = MenuKit.Label(t, "LBL_P2_NAME", "");
		view.LBL_MAP_NAME = MenuKit.Label(t, "LBL_MAP_NAME", "");
		view.P1Image = MenuKit.Picture(t, "P1Image");
		view.P2Image = MenuKit.Picture(t, "P2Image");
	}

	/// <summary>The fighter shop: one ShopItem for each fighter slot.</summary>
	static void BuildShopView(Transform root)
	{
		ShopView view = View<ShopView>(root, ViewIndex.ShopView);
		Transform t = view.transform;
		view.LBL_ZENIE = MenuKit.Label(t, "LBL_ZENIE", "");
		view.LBL_DIAMOND = MenuKit.Label(t, "LBL_DIAMOND", "");
		view.shopItems = new ShopItem[6];
		// Each item's buttons take the loop index as a suffix, ShopUnlock0 to ShopUnlock5 and
		// ShopStore0 to ShopStore5. The unlock buttons get no listener, and every store button
		// calls the same OnGoToStore.
		for (int i = 0; i < view.shopItems.Length; i++) {
			ShopItem item = MenuKit.Child(t, "ShopItem" + i).AddComponent<ShopItem>();
			Transform it = item.transform;
			item.BTN_UNLOCK = MenuKit.ButtonOn(it, "ShopUnlock" + i, null);
			item.IMG_FIGHTER = MenuKit.Picture(it, "IMG_FIGHTER");
			item.LBL_PRICE = MenuKit.Label(it, "LBL_PRICE", "");
			item.IMG_ZENIE = MenuKit.Picture(it, "IMG_ZENIE");
			item.IMG_DIAMOND = MenuKit.Picture(it, "IMG_DIAMOND");
			// OBJ_UNLOCKED is the object of a label that reads "UNLOCKED".
			item.OBJ_UNLOCKED = MenuKit.Label(it, "OBJ_UNLOCKED", "UNLOCKED").gameObject;
			item.OBJ_GOTOSTORE = MenuKit.ButtonOn(it, "ShopStore" + i, view.OnGoToStore).gameObject;
			item.VIEWADS = MenuKit.Label(it, "VIEWADS", "");
			view.shopItems[i] = item;
		}
		MenuKit.ButtonOn(t, "ShopBack", view.OnBack);
	}

	static void BuildIAPShopView(Transform root)
	{
		IAPShopView view = View<IAPShopView>(root, ViewIndex.IAPShopView);
		Transform t = view.transform;
		view.LBL_ZENIE = MenuKit.Label(t, "LBL_ZENIE", "");
		view.LBL_DIAMOND = MenuKit.Label(t, "LBL_DIAMOND", "");
		view.OBJ_STARTER_PACK = MenuKit.Child(t, "StarterPack");
		MenuKit.Label(view.OBJ_STARTER_PACK.transform, "StarterPackLabel", "Starter pack");
		view.STARTER_PACK_DIAMOND_GROUP = MenuKit.Child(view.OBJ_STARTER_PACK.transform, "StarterPackDiamond");
		// The starter pack asks for pack 0; the diamond packs below are 1 to 3.
		MenuKit.ButtonOn(view.OBJ_STARTER_PACK.transform, "ShopStarterPack", () => view.OnBuyIAPPack(0));
		view.OBJ_DOUBLE_GOLD_PACK = MenuKit.Child(t, "DoubleGoldPack");
		MenuKit.Label(view.OBJ_DOUBLE_GOLD_PACK.transform, "DoubleGoldLabel", "Double gold pack");
		view.OBJ_FIRSTPURCHASE = new GameObject[3];
		for (int i = 0; i < view.OBJ_FIRSTPURCHASE.Length; i++) {
			// The copy gives each lambda its own pack number, because a lambda capturing i would
			// see the value the loop variable has after the loop. With the copy, ShopPack1 calls
			// OnBuyIAPPack(1) and so on, and OBJ_FIRSTPURCHASE[i] is the bonus mark of pack i + 1.
			int pack = i + 1;
			GameObject packGo = MenuKit.Child(t, "DiamondPack" + pack);
			MenuKit.ButtonOn(packGo.transform, "ShopPack" + pack, () => view.OnBuyIAPPack(pack));
			view.OBJ_FIRSTPURCHASE[i] = MenuKit.Child(packGo.transform, "FirstPurchaseBonus");
		}
		MenuKit.ButtonOn(t, "ShopBuyZeni0", view.OnBuyZeni0);
		MenuKit.ButtonOn(t, "ShopBuyZeni1", view.OnBuyZenie1);
		MenuKit.ButtonOn(t, "IAPShopBack", view.OnBack);
	}

	static void BuildTutorialView(Transform root)
	{
		TutorialView view = View<TutorialView>(root, ViewIndex.TutorialView);
		Transform t = view.transform;
		// Four pages, TutorialPage0 to TutorialPage3, are labelled "Tutorial page 1" to "Tutorial
		// page 4".
		view.tutorialStep = new GameObject[4];
		for (int i = 0; i < view.tutorialStep.Length; i++) {
			view.tutorialStep[i] = MenuKit.Child(t, "TutorialPage" + i);
			MenuKit.Label(view.tutorialStep[i].transform, "PageLabel", "Tutorial page " + (i + 1));
		}
		MenuKit.ButtonOn(t, "TutorialNext", view.OnNext);
		MenuKit.ButtonOn(t, "TutorialPre", view.OnPre);
		MenuKit.ButtonOn(t, "TutorialBack", view.OnBack);
	}

	static void BuildCreditView(Transform root)
	{
		CreditView view = View<CreditView>(root, ViewIndex.CreditView);
		MenuKit.ButtonOn(view.transform, "CreditClose", view.OnClose);
	}

	static void BuildHelpView(Transform root)
	{
		HelpView view = View<HelpView>(root, ViewIndex.HelpView);
		MenuKit.ButtonOn(view.transform, "HelpClose", view.OnClose);
	}

	static void BuildUnlockFighterView(Transform root)
	{
		UnlockFighterView view = View<UnlockFighterView>(root, ViewIndex.UnlockFighterView);
		view.newFighterImage = MenuKit.Picture(view.transform, "NewFighterImage");
		MenuKit.ButtonOn(view.transform, "UnlockOK", view.OnOK);
	}

	/// <summary>
	/// A dialog object with the content child BaseDialog looks for when it wakes (the same hidden
	/// name as BaseDialog.cs uses).
	/// </summary>
	static T Dialog<T>(Transform root, DialogIndex index, out Transform content) where T : BaseDialog
	{
		GameObject go = Hidden(root, index.ToString());
		// RectChild gives the content a RectTransform, and every label and button of the dialog is
		// built under this child rather than under the dialog object.
		content = MenuKit.RectChild(go.transform, "69,142,242,240,11,119,251,210,143,56,180,228,41,66,115,19,1,249,181,145,58,241,255,81,198,116,1,41,24,225,121,77,194,172,222,247,187,223,147,255,93,19,36,216,50,25,10,0,144,109,213,36,22,114,111,91,116,241,77,94,32,138,39,223,97,252,225,255,118,174,29,132,118,155,70,166,105,29,97,113,101,133,195,7,182,214,17,235,190,227,238,123,248,19,204,103,119,213,22,97,137,183,92,134,95,234,105,80,173,94,74,115,143,138,105,121,121,219,136,24,145,181,165,86,173,212,204,98");
		// The dialog component is added after its content child exists. Because the object is
		// inactive, the component does not wake until it is shown, and by then all the controls
		// below are in place.
		return go.AddComponent<T>();
	}

	static void BuildMessageDialog(Transform root)
	{
		Transform content;
		MessageDialog dialog = Dialog<MessageDialog>(root, DialogIndex.MessageDialog, out content);
		dialog.LBL_MSG = MenuKit.Label(content, "LBL_MSG", "");
		MenuKit.ButtonOn(content, "MessageOK", dialog.OnOK);
	}

	static void BuildMessageWithOptionDialog(Transform root)
	{
		Transform content;
		MessageWithOptionDialog dialog = Dialog<MessageWithOptionDialog>(root, DialogIndex.MessageWithOptionDialog, out content);
		dialog.LBL_MSG = MenuKit.Label(content, "LBL_MSG", "");
		Button option = MenuKit.ButtonOn(content, "OptionButton", dialog.OnOption);
		// Each label is a child of its own button, so the dialog sets the button texts through
		// LBL_OPTION and LBL_BACK.
		dialog.LBL_OPTION = MenuKit.Label(option.transform, "LBL_OPTION", "");
		Button back = MenuKit.ButtonOn(content, "OptionBack", dialog.OnBack);
		dialog.LBL_BACK = MenuKit.Label(back.transform, "LBL_BACK", "");
	}

	static void BuildBuyZeniDialog(Transform root)
	{
		Transform content;
		BuyZeniDialog dialog = Dialog<BuyZeniDialog>(root, DialogIndex.BuyZeniDialog, out content);
		dialog.LBL_ZENI = MenuKit.Label(content, "LBL_ZENI", "");
		MenuKit.ButtonOn(content, "BuyZeniOK", dialog.OnOK);
	}

	/// <summary>A booster's switch: the button, its count label and its "On" mark (returned).</summary>
	static GameObject BoostSwitch(Transform content, string name, UnityAction onClick, out Text label)
	{
		Button button = MenuKit.ButtonOn(content, name, onClick);
		label = MenuKit.Label(button.transform, "Count", "");
		return MenuKit.Child(button.transform, "On");
	}

	static void BuildBoosterDialog(Transform root)
	{
		Transform content;
		BoosterDialog dialog = Dialog<BoosterDialog>(root, DialogIndex.BoosterDialog, out content);
		// The count labels are written straight into the dialog's fields through out, and each
		// switch's On mark is the returned child.
		dialog.OBJ_HP_ON = BoostSwitch(content, "BoostHp", dialog.OnSwitchHp, out dialog.LBL_HP);
		dialog.OBJ_POWER_ON = BoostSwitch(content, "BoostPower", dialog.OnSwitchPower, out dialog.LBL_POWER);
		dialog.OBJ_KI_ON = BoostSwitch(content, "BoostKi", dialog.OnSwitchKi, out dialog.LBL_KI);
		MenuKit.ButtonOn(content, "BoosterFight", dialog.OnFight);
		MenuKit.ButtonOn(content, "BoosterClose", dialog.OnClose);
	}
}

/// <summary>
/// Small builders for the placeholder scenes: children, labels, blank images, buttons, clips.
/// </summary>
public static class MenuKit
{
	public static GameObject Child(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		// Passing false to SetParent keeps the local position, rotation and scale, so a new child
		// sits at its parent's origin instead of keeping its world position.
		go.transform.SetParent(parent, false);
		return go;
	}

	public static Transform RectChild(Transform parent, string name)
	{
		GameObject go = Child(parent, name);
		// Adding a RectTransform replaces the plain Transform, so the transform returned is that
		// RectTransform.
		go.AddComponent<RectTransform>();
		return go.transform;
	}

	public static Text Label(Transform parent, string name, string text)
	{
		Text label = Child(parent, name).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static Image Picture(Transform parent, string name)
	{
		return Child(parent, name).AddComponent<Image>();
	}

	public static Button ButtonOn(Transform parent, string name, UnityAction onClick)
	{
		GameObject go = Child(parent, name);
		Image image = go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// Setting button.image makes the new Image the button's target graphic.
		button.image = image;
		// A null action leaves the button without a listener, which is how the shop's unlock
		// buttons and the fighter slots are built.
		if (onClick != null) {
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	public static Material NewMaterial(string name)
	{
		Material material = new Material(Shader.Find(name));
		material.name = name;
		return material;
	}

	/// <summary>A blank 64x64 picture, one unit a pixel.</summary>
	public static Sprite NewSprite()
	{
		// With one pixel per unit the sprite is 64 units wide, and the pivot at (0.5, 0.5) centres
		// it.
		Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f), 1f);
		sprite.name = "blank";
		return sprite;
	}

	/// <summary>
	/// The second comes from 44100 samples at 44100 Hz on one channel, and false makes the clip not
	/// streamed.
	/// </summary>
	public static AudioClip NewClip(string name)
	{
		// A silent clip of one second.
		return AudioClip.Create(name, 44100, 1, 44100, false);
	}
}
