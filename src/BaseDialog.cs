/*
 * Base for dialog components: on Awake it caches the RectTransform of a named child as
 * ContentRect, and offers empty virtual Setup, WalkIn and WalkOut hooks for subclasses to
 * override.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseDialog : CachedMonoBehaviour
{
	public List<Texture2D> texturesUnloadWhenDestroy;

	protected RectTransform ContentRect;

	private void Awake()
	{
		// The child name is decrypted at runtime; if no child matches, Find returns null and the
		// GetComponent call throws.
		ContentRect = transform_.Find(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("69,142,242,240,11,119,251,210,143,56,180,228,41,66,115,19,1,249,181,145,58,241,255,81,198,116,1,41,24,225,121,77,194,172,222,247,187,223,147,255,93,19,36,216,50,25,10,0,144,109,213,36,22,114,111,91,116,241,77,94,32,138,39,223,97,252,225,255,118,174,29,132,118,155,70,166,105,29,97,113,101,133,195,7,182,214,17,235,190,227,238,123,248,19,204,103,119,213,22,97,137,183,92,134,95,234,105,80,173,94,74,115,143,138,105,121,121,219,136,24,145,181,165,86,173,212,204,98", true)).GetComponent<RectTransform>();
	}

	/// <summary>
	/// Default does nothing, so subclasses may skip overriding it.
	/// </summary>
	public virtual void Setup(DialogParams dialogParams)
	{
	}

	public virtual void WalkIn()
	{
	}

	public virtual void WalkOut()
	{
	}
}
