using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// A fighter's effects: its own dust, smoke, landing, block and ground smash effects and the hit
/// effects and projectiles of its states, all spawned through the battle's SpawnPool, and the
/// aura children it shows and tints.
/// </summary>
public class FighterEffectSpam : MonoBehaviour
{
	public Transform moveFx;
	public Transform smokeFx;
	public Transform jumpFx;
	public Transform blockFx;
	public Transform groundSmashFx;

	/// <summary>
	/// Children of the fighter: the charge aura, the aura of a transform, and the aura kept once
	/// the fighter has powered up.
	/// </summary>
	public SpriteRenderer aura;
	public SpriteRenderer auraTransform;
	public GameObject superAura;

	/// <summary>
	/// How long the fighter's own effects stay before they go back to the pool.
	/// </summary>
	public float fxLifeTime = 0.5f;

	private SpawnPool spawnPool;
	private Transform _trans;
	private Vector3 bodySize = new Vector3(64f, 64f, 0f);

	public void Init()
	{
		_trans = base.transform;
		// The battle's one pool, made by InGameManager before any fighter exists.
		spawnPool = (SpawnPool)Object.FindObjectOfType(typeof(SpawnPool));
		AddNewPrefab(moveFx, 2, 6);
		AddNewPrefab(smokeFx, 2, 6);
		AddNewPrefab(jumpFx, 1, 3);
		AddNewPrefab(blockFx, 1, 3);
		AddNewPrefab(groundSmashFx, 1, 3);
		if (aura != null)
		{
			aura.gameObject.SetActive(false);
		}
		if (auraTransform != null)
		{
			auraTransform.gameObject.SetActive(false);
		}
		if (superAura != null)
		{
			superAura.SetActive(false);
		}
	}

	/// <summary>
	/// Gives the prefab its pool (once: both fighters share the battle's pool). Past limit
	/// instances the oldest one is taken back for the new spawn.
	/// </summary>
	public void AddNewPrefab(Transform prefab, int preload, int limit)
	{
		if (prefab == null || spawnPool.GetPrefabPool(prefab) != null)
		{
			return;
		}
		PrefabPool prefabPool = new PrefabPool(prefab);
		prefabPool.preloadAmount = preload;
		prefabPool.limitInstances = true;
		prefabPool.limitAmount = limit;
		spawnPool.CreatePrefabPool(prefabPool);
	}

	public Transform SpawnPrefab(Transform prefab)
	{
		return spawnPool.Spawn(prefab);
	}

	public void DespawnPrefab(Transform instance)
	{
		if (instance != null && spawnPool.IsSpawned(instance))
		{
			spawnPool.Despawn(instance);
		}
	}

	public void DespawnPrefabs(List<Transform> instances)
	{
		for (int i = 0; i < instances.Count; i++)
		{
			DespawnPrefab(instances[i]);
		}
	}

	private void spawnFx(Transform prefab, Vector3 position, bool isFlip)
	{
		if (prefab == null)
		{
			return;
		}
		Transform fx = spawnPool.Spawn(prefab, position, Quaternion.identity);
		Vector3 scale = fx.localScale;
		scale.x = Mathf.Abs(scale.x) * (isFlip ? -1f : 1f);
		fx.localScale = scale;
		spawnPool.Despawn(fx, fxLifeTime);
	}

	/// <summary>
	/// Dust at the feet; isFlip turns it for a fighter running to the left.
	/// </summary>
	public void SpawnMoveFX(bool isFlip)
	{
		spawnFx(moveFx, _trans.position, isFlip);
	}

	public void SpawnSmokeFX()
	{
		spawnFx(smokeFx, _trans.position, false);
	}

	public void SpawnJumpFX()
	{
		spawnFx(jumpFx, _trans.position, false);
	}

	public void SpawnGroundSmashFX()
	{
		spawnFx(groundSmashFx, _trans.position, false);
	}

	public void SpawnBlockFX(Vector3 position)
	{
		spawnFx(blockFx, position, false);
	}

	/// <summary>
	/// The charge aura, in the fighter's KI colour; on the ground it sits on the floor, in the air
	/// it is centred on the body.
	/// </summary>
	public void ShowAura(bool enable, bool isGrounded, Color color)
	{
		if (aura == null)
		{
			return;
		}
		aura.gameObject.SetActive(enable);
		if (enable)
		{
			aura.color = color;
			aura.transform.localPosition = new Vector3(0f, isGrounded ? 0f : -bodySize.y / 4f, 0f);
		}
	}

	public void ShowAuraTranform(bool enable, Color color)
	{
		if (auraTransform == null)
		{
			return;
		}
		auraTransform.gameObject.SetActive(enable);
		if (enable)
		{
			auraTransform.color = color;
		}
	}

	/// <summary>
	/// After a transform the fighter keeps a lasting aura.
	/// </summary>
	public void ActiveSuperAuraFX()
	{
		if (superAura != null)
		{
			superAura.SetActive(true);
		}
	}

	/// <summary>
	/// Fits the auras to the body sprite's size.
	/// </summary>
	public void SetBodySize(Vector3 size)
	{
		bodySize = size;
		float scale = Mathf.Max(size.x, size.y) / 64f;
		if (scale <= 0f)
		{
			return;
		}
		if (aura != null)
		{
			aura.transform.localScale = new Vector3(scale, scale, 1f);
		}
		if (auraTransform != null)
		{
			auraTransform.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
