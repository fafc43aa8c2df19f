/*
 * Covers buying fighters with zeni, the IAP shop's balances and starter pack, buying zeni with
 * diamonds, and an in-app pack that is never paid. Each test starts at the menu through
 * GameFixture and drives the screens with Session clicks. It checks both the on-screen labels and
 * what GameFixture.ReadSave finds on disk. OpenShop is the shared route into the IAP shop, through
 * the fighter shop's store link.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests : IClassFixture<GameFixture>
{
	readonly GameFixture fixture;

	public ShopTests(GameFixture fixture)
	{
		this.fixture = fixture;
	}

	/// <summary>The menu's shop button opens the fighter shop; its store link, the IAP shop.</summary>
	static IAPShopView OpenShop(Session session)
	{
		session.Run("click MenuShop", "wait 1");
		Assert.Equal("ShopView", session.ActiveView());
		session.Run("click ShopStore3", "wait 1");
		Assert.Equal("IAPShopView", session.ActiveView());
		return (IAPShopView)ViewManager.GetView(ViewIndex.IAPShopView);
	}

	[Fact]
	public void AFighterIsBoughtWithEnoughZeniAndThenChoosableAndTheStoreBackReturnsToTheShop()
	{
		Session session = fixture.StartAtMenu();
		DataManager data = SingletonMono<DataManager>.I;
		// Record 3 is Borak, a fighter that a new save keeps locked.
		ConfigFighterRecord borak = ConfigDataManager.configFighter.records[3];
		// One zeni short of the price, so the purchase must fail with a message and change
		// nothing.
		data.saveData.zeni = borak.unlock_price - 1;
		session.Run("click MenuShop", "wait 1");
		ShopView shop = (ShopView)ViewManager.GetView(ViewIndex.ShopView);
		Assert.True(shop.shopItems[0].OBJ_UNLOCKED.activeSelf);
		Assert.True(shop.shopItems[3].BTN_UNLOCK.gameObject.activeSelf);
		session.Do("click ShopUnlock3");
		Assert.Equal("MessageDialog", session.ActiveDialog());
		Assert.False(data.IsUnlockCharacter(borak.name));
		Assert.Equal(borak.unlock_price - 1, data.zeni);

		// Price plus 10, so a successful unlock leaves exactly 10 zeni, which is shown on the
		// label and written to the save.
		data.saveData.zeni = borak.unlock_price + 10;
		session.Run("click MessageOK", "click ShopUnlock3");
		Assert.Equal("none", session.ActiveDialog());
		Assert.True(shop.shopItems[3].OBJ_UNLOCKED.activeSelf);
		Assert.False(shop.shopItems[3].OBJ_GOTOSTORE.activeSelf);
		Assert.Equal("10", shop.LBL_ZENIE.text);
		GameSaveData saved = GameFixture.ReadSave();
		Assert.Equal(10, saved.zeni);
		Assert.Contains(borak.name, saved.unlockCharacter);

		// The IAP shop's back button returns to the fighter shop it came from, not to the menu.
		session.Run("click ShopStore4", "wait 1", "click IAPShopBack", "wait 1");
		Assert.Equal("ShopView", session.ActiveView());
		// The bought fighter can now be chosen in versus without the locked-fighter dialog, and it
		// becomes the player.
		session.Run("click ShopBack", "wait 1", "click MenuPlay", "wait 1", "click ModeVersus", "wait 1", "click VersusSlot3");
		Assert.Equal("none", session.ActiveDialog());
		Assert.Equal(3, SingletonMono<GameManager>.I.player);
	}

	[Fact]
	public void TheShopShowsTheBalancesAndTheStarterPackUntilItExpires()
	{
		IAPShopView shop = OpenShop(fixture.StartAtMenu());
		Assert.Equal("0", shop.LBL_ZENIE.text);
		Assert.Equal("40", shop.LBL_DIAMOND.text);
		Assert.True(shop.OBJ_STARTER_PACK.activeSelf);

		// Moving the start time twelve years back puts the pack past expiry, and RefreshView
		// redraws the shop to hide it.
		SingletonMono<DataManager>.I.saveData.starterPackTime = DateTime.Now.AddYears(-12);
		ViewManager.RefreshView();
		Assert.False(shop.OBJ_STARTER_PACK.activeSelf);
	}

	[Fact]
	public void BuyingZeniNeedsEnoughDiamondsThenSpendsThemAddsZeniAndSaves()
	{
		Session session = fixture.StartAtMenu();
		IAPShopView shop = OpenShop(session);
		DataManager data = SingletonMono<DataManager>.I;
		session.Do("click ShopBuyZeni1");   // 200 diamonds, 40 held
		Assert.Equal("MessageDialog", session.ActiveDialog());
		Assert.Equal(new[] { 0, 40 }, new[] { data.zeni, data.diamond });

		session.Run("click MessageOK", "click ShopBuyZeni0");   // 40 diamonds for 100 zeni
		Assert.Equal("BuyZeniDialog", session.ActiveDialog());
		// The dialog shows the zeni gained. Before OK is pressed, the shop labels already show 100
		// zeni and 0 diamonds, and the save holds the same values.
		Assert.Equal("100", ((BuyZeniDialog)DialogManager.GetDialog(DialogIndex.BuyZeniDialog)).LBL_ZENI.text);
		Assert.Equal(new[] { "100", "0" }, new[] { shop.LBL_ZENIE.text, shop.LBL_DIAMOND.text });
		GameSaveData saved = GameFixture.ReadSave();
		Assert.Equal(new[] { 100, 0 }, new[] { saved.zeni, saved.diamond });
		session.Do("click BuyZeniOK");
		Assert.Equal("none", session.ActiveDialog());
	}

	[Fact]
	public void AnInAppPackStaysUnpaid()
	{
		Session session = fixture.StartAtMenu();
		OpenShop(session);
		// The save file's text before and after the click must match exactly.
		string savePath = Path.Combine(Application.persistentDataPath, "save.json");
		string before = File.ReadAllText(savePath);
		session.Do("click ShopPack1");
		Assert.Equal(before, File.ReadAllText(savePath));
		Assert.Equal(40, SingletonMono<DataManager>.I.diamond);
		Assert.Empty(SingletonMono<DataManager>.I.saveData.iapPurchased);
		// No purchase went through, so the first-purchase bonus is still on offer and the view
		// does not change.
		Assert.True(SingletonMono<DataManager>.I.hasFirstPurchaseBonus);
		Assert.Equal("IAPShopView", session.ActiveView());
	}
}
