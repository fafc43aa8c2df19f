/// <summary>
/// One value for each view the main scene holds.
/// </summary>
public enum ViewIndex
{
	MenuView,
	SelectModeView,
	ArcadeView,
	VersusView,
	PrepareFightView,
	ShopView,
	TutorialView,
	CreditView,
	HelpView,
	UnlockFighterView,
	IAPShopView
}
