/*
 * Serializable holder for a single Transform used as a hit prefab.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

[Serializable]
public class HitEffect
{
	public Transform hitPrefab;
}
