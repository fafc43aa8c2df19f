// Stands in for the Unity engine's UI (UnityEngine.UI, UnityEngine.EventSystems, Canvas, CanvasGroup; not rebuilt
// here): the components keep their state (texts, sprites, colors, fill, alpha, listeners); nothing is drawn or laid out.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour
	{
		float alphaValue = 1f;
		public float alpha { get => alphaValue; set => alphaValue = Mathf.Clamp01(value); }
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color colorValue = Color.white;
		Material materialValue;
		public virtual Color color { get => colorValue; set => colorValue = value; }
		public virtual Material material { get => materialValue; set => materialValue = value; }
		public RectTransform rectTransform => transform as RectTransform;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		Sprite spriteValue;
		float fill = 1f;
		public Sprite sprite { get => spriteValue; set => spriteValue = value; }
		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
		public float alphaHitTestMinimumThreshold { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string textValue = "";
		public virtual string text { get => textValue; set => textValue = value ?? ""; }
	}

	public class Selectable : UIBehaviour
	{
		bool interactableValue = true;
		public Graphic targetGraphic;
		public bool interactable { get => interactableValue; set => interactableValue = value; }
		/// <summary>The target graphic as an Image (Unity's Selectable.image); unset, the Image beside it (as the editor would wire it).</summary>
		public Image image { get => targetGraphic != null ? targetGraphic as Image : GetComponent<Image>(); set => targetGraphic = value; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => clicked; set => clicked = value; }
	}
}
