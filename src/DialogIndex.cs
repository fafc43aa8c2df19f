/// <summary>
/// One value for each dialog the main scene holds.
/// </summary>
public enum DialogIndex
{
	MessageDialog,
	MessageWithOptionDialog,
	BuyZeniDialog,
	BoosterDialog
}
