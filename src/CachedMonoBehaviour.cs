/*
 * Caches this object's Transform on first request so later reads skip GetComponent; the property
 * and the method share one field and behave alike.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour 
{
	private Transform cachedTransform;
	public Transform transform_ 
	{
		get 
		{ 
			if(cachedTransform == null) 
			{
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform; 
		}
	}

	public Transform GetCachedTransform()
	{
		if(cachedTransform == null)
		{
			cachedTransform = GetComponent<Transform>();
		}
		return cachedTransform;
	}
}
