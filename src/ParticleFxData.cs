using System;
using UnityEngine;

/// <summary>
/// An effect or projectile a state spawns: the prefab, where (an offset from the fighter) and when.
/// </summary>
[Serializable]
public class ParticleFxData
{
	public Transform prefab;
	public Vector3 offset;
	public float timeCreate;
	/// <summary>
	/// False when the state has to despawn it itself on exit.
	/// </summary>
	public bool isAutoDestroy;
}
