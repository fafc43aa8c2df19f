using UnityEngine;

/// <summary>
/// Stands in for the in-app store, which is not rebuilt: no purchase can complete, so a pack
/// is never paid, nothing is granted and the save is left as it is.
/// </summary>
public class ShopManager : SingletonMono<ShopManager>
{
	public void BuyAGamePack(int index)
	{
		Debug.Log("Pack " + index + ": the purchase did not complete, no store is available");
	}
}
