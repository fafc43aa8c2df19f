/*
 * Drives one shop entry's display: SetPrice picks the currency icon, the price or view-ads label
 * and the unlock button's sprite for a currency type and amount, while SetUnlocked swaps the
 * unlock button and store link for the unlocked marker. The two calls set separate objects, so
 * their order does not matter.
 */
using Obfuscator;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
  public Sprite NormalSprite;
  public Sprite AdsSprite;
  public Button BTN_UNLOCK;
  public Image IMG_FIGHTER;
  public Text LBL_PRICE;
  public Image IMG_ZENIE;
  public Image IMG_DIAMOND;
  public GameObject OBJ_UNLOCKED;
  public GameObject OBJ_GOTOSTORE;
  public Text VIEWADS;
  /// <summary>
  /// Public but hidden from the Inspector, so it is not edited there.
  /// </summary>
  [HideInInspector]
  public int fighterIndex;

  /// <summary>
  /// For ADS both icon comparisons fail, so no currency icon is shown.
  /// </summary>
  public void SetPrice(CurrencyType type, int amount)
  {
    this.IMG_ZENIE.gameObject.SetActive(type == CurrencyType.ZENIE);
    this.IMG_DIAMOND.gameObject.SetActive(type == CurrencyType.DIAMOND);
    if (type == CurrencyType.ADS)
    {
      // Vector3 is a struct, so the position is copied, its x set to 19 and the copy written back.
      Vector3 localPosition = this.LBL_PRICE.transform.localPosition;
      localPosition.x = 19f;
      this.LBL_PRICE.transform.localPosition = localPosition;
      this.LBL_PRICE.gameObject.SetActive(false);
      this.VIEWADS.gameObject.SetActive(true);
      // The format string comes from the decrypt call, and amount is inserted into it.
      this.VIEWADS.text = string.Format(DecryptReferenceType.DecryptStringFromBytesReferenceMethod("138,95,198,207,226,190,79,158,189,38,163,201,253,118,84,172,137,42,151,224,198,120,110,154,170,121,117,2,212,27,24,98,231,0,129,123,63,170,76,50,71,103,34,190,28,229,132,159,57,174,33,250,143,76,223,203,240,209,199,165,110,14,86,61,52,169,60,41,37,163,45,78,139,46,5,189,146,39,247,137,186,52,106,255,63,90,151,187,68,37,26,24,164,86,95,134,7,244,202,136,19,124,4,125,29,63,46,85,203,148,95,137,33,170,226,68,52,16,65,47,155,168,236,135,31,22,174,9", true), amount);
      this.BTN_UNLOCK.image.sprite = this.AdsSprite;
    }
    else
    {
      // Every non-ADS type, ZENIE and DIAMOND included, takes this branch and shows the plain
      // price label.
      this.LBL_PRICE.gameObject.SetActive(true);
      this.VIEWADS.gameObject.SetActive(false);
      this.LBL_PRICE.text = string.Format(DecryptReferenceType.DecryptStringFromBytesReferenceMethod("43,50,202,75,102,189,211,246,247,122,177,248,49,134,44,28,128,127,97,234,55,121,15,155,217,163,180,254,13,199,81,105,172,192,56,8,73,241,127,156,152,70,147,248,254,225,254,11,56,249,151,208,106,208,69,225,53,232,234,61,236,207,227,222,248,67,2,181,102,35,129,151,112,232,93,155,145,175,53,72,136,184,35,74,59,212,100,125,204,249,81,223,11,135,19,148,42,165,224,75,165,73,156,208,26,207,205,228,62,114,142,96,178,68,63,86,247,180,97,134,142,159,146,77,179,218,0,95", true), amount);
      this.BTN_UNLOCK.image.sprite = this.NormalSprite;
    }
  }

  public void SetUnlocked(bool isUnlocked)
  {
    // The unlock button and store object are always in the opposite state to the unlocked marker.
    this.BTN_UNLOCK.gameObject.SetActive(!isUnlocked);
    this.OBJ_UNLOCKED.SetActive(isUnlocked);
    this.OBJ_GOTOSTORE.SetActive(!isUnlocked);
  }
}
