using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fighter slot of the Arcade and Versus lists.
/// </summary>
public class CharacterItem : MonoBehaviour
{
	public Button BTN_CHOOSE;
	public Image IMG_AVATAR;
	public Image IMG_BG;
	public GameObject OBJ_CHOOSED;

	/// <summary>
	/// The avatar loads by the same path as the battle hub's; a locked fighter is greyed but can
	/// still be tapped (the views then offer the shop).
	/// </summary>
	public void ShowData(string image, bool unlocked)
	{
		IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format(StringObfuscator.Get("AVATAR_PATH"), image));
		IMG_AVATAR.color = Color.white;
		Material material = unlocked ? null : SingletonMono<GlobalGUI>.Instance.GrayscaleMaterial;
		IMG_AVATAR.material = material;
		IMG_BG.material = material;
		BTN_CHOOSE.interactable = true;
	}

	public void SetChoosed(bool selected)
	{
		OBJ_CHOOSED.SetActive(selected);
	}
}
