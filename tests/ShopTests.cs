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

	static IAPShopView OpenShop(Session session)
	{
		session.Run("click MenuShop", "wait 1");
		Assert.Equal("IAPShopView", session.ActiveView());
		return (IAPShopView)ViewManager.GetView(ViewIndex.ShopView);
	}

	[Fact]
	public void TheShopShowsTheBalancesAndTheStarterPackUntilItExpires()
	{
		IAPShopView shop = OpenShop(fixture.StartAtMenu());
		Assert.Equal("0", shop.LBL_ZENIE.text);
		Assert.Equal("40", shop.LBL_DIAMOND.text);
		Assert.True(shop.OBJ_STARTER_PACK.activeSelf);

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
		string savePath = Path.Combine(Application.persistentDataPath, "save.json");
		string before = File.ReadAllText(savePath);
		session.Do("click ShopPack1");
		Assert.Equal(before, File.ReadAllText(savePath));
		Assert.Equal(40, SingletonMono<DataManager>.I.diamond);
		Assert.Empty(SingletonMono<DataManager>.I.saveData.iapPurchased);
		Assert.True(SingletonMono<DataManager>.I.hasFirstPurchaseBonus);
		Assert.Equal("IAPShopView", session.ActiveView());
	}
}
