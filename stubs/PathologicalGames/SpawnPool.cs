// Stands in for the pooling package's SpawnPool (namespace PathologicalGames), which can't be had here.
// Members kept (what the game and its FighterEffectSpam call):
//   class PrefabPool                   prefab, preloadAmount (1), limitInstances (false), limitAmount (100)
//   SpawnPool.CreatePrefabPool(pp)     makes the pool for pp.prefab and preloads min(preload, limit) inactive instances
//   SpawnPool.GetPrefabPool(prefab)    that prefab's PrefabPool, or null
//   SpawnPool.IsSpawned(instance)      true while the instance is out of the pool
//   SpawnPool.Spawn(prefab[, pos, rot]) reuses a despawned instance or instantiates one under the pool's
//                                      transform (a prefab without a pool gets a default one), activates it
//                                      and sends OnSpawned(pool) to its components; past a limit the oldest
//                                      spawned instance is despawned and reused
//   SpawnPool.Despawn(instance)        sends OnDespawned(pool), deactivates it and puts it back under the pool
//   SpawnPool.Despawn(instance, s)     the same s seconds later (a coroutine on the pool), unless by then it
//                                      was despawned, or despawned and spawned again
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PathologicalGames
{
	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		public bool limitInstances;
		public int limitAmount = 100;

		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();

		public PrefabPool()
		{
		}

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}

		internal void DropDestroyed()
		{
			spawned.RemoveAll(t => t == null);
			despawned.RemoveAll(t => t == null);
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();
		// Counts the spawns of each instance, so a timed despawn can tell a later life apart.
		private readonly Dictionary<Transform, int> spawnCount = new Dictionary<Transform, int>();

		public PrefabPool GetPrefabPool(Transform prefab)
		{
			foreach (PrefabPool pp in prefabPools)
			{
				if (pp.prefab == prefab)
				{
					return pp;
				}
			}
			return null;
		}

		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (GetPrefabPool(prefabPool.prefab) != null)
			{
				Debug.LogWarning("SpawnPool " + name + ": a pool for " + prefabPool.prefab.name + " exists already");
				return;
			}
			prefabPools.Add(prefabPool);
			int preload = prefabPool.limitInstances ? Mathf.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
			for (int i = 0; i < preload; i++)
			{
				Transform inst = NewInstance(prefabPool, Vector3.zero, Quaternion.identity);
				inst.gameObject.SetActive(false);
				prefabPool.despawned.Add(inst);
			}
		}

		public bool IsSpawned(Transform instance)
		{
			foreach (PrefabPool pp in prefabPools)
			{
				if (pp.spawned.Contains(instance))
				{
					return true;
				}
			}
			return false;
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			if (prefab == null)
			{
				Debug.LogError("SpawnPool " + name + ": no prefab to spawn");
				return null;
			}
			PrefabPool pp = GetPrefabPool(prefab);
			if (pp == null)
			{
				pp = new PrefabPool(prefab);
				CreatePrefabPool(pp);
			}
			pp.DropDestroyed();
			Transform inst;
			if (pp.despawned.Count == 0 && pp.limitInstances && pp.spawned.Count >= pp.limitAmount && pp.spawned.Count > 0)
			{
				Despawn(pp.spawned[0]);
			}
			if (pp.despawned.Count > 0)
			{
				inst = pp.despawned[0];
				pp.despawned.RemoveAt(0);
				inst.parent = transform;
				inst.position = pos;
				inst.rotation = rot;
			}
			else
			{
				inst = NewInstance(pp, pos, rot);
			}
			pp.spawned.Add(inst);
			int count;
			spawnCount.TryGetValue(inst, out count);
			spawnCount[inst] = count + 1;
			inst.gameObject.SetActive(true);
			Send(inst, "OnSpawned");
			return inst;
		}

		public void Despawn(Transform instance)
		{
			PrefabPool pp = PoolOf(instance);
			if (pp == null)
			{
				// Not spawned by this pool, or despawned already.
				return;
			}
			pp.spawned.Remove(instance);
			pp.despawned.Add(instance);
			Send(instance, "OnDespawned");
			// A message handler may have spawned it again meanwhile.
			if (pp.despawned.Contains(instance) && instance != null)
			{
				instance.gameObject.SetActive(false);
				instance.parent = transform;
			}
		}

		public void Despawn(Transform instance, float seconds)
		{
			if (PoolOf(instance) == null)
			{
				return;
			}
			int count;
			spawnCount.TryGetValue(instance, out count);
			StartCoroutine(DespawnLater(instance, seconds, count));
		}

		private IEnumerator DespawnLater(Transform instance, float seconds, int count)
		{
			yield return new WaitForSeconds(seconds);
			int now;
			if (instance != null && spawnCount.TryGetValue(instance, out now) && now == count && PoolOf(instance) != null)
			{
				Despawn(instance);
			}
		}

		private PrefabPool PoolOf(Transform spawnedInstance)
		{
			if (spawnedInstance == null)
			{
				return null;
			}
			foreach (PrefabPool pp in prefabPools)
			{
				if (pp.spawned.Contains(spawnedInstance))
				{
					return pp;
				}
			}
			return null;
		}

		private Transform NewInstance(PrefabPool pp, Vector3 pos, Quaternion rot)
		{
			GameObject go = (GameObject)Object.Instantiate(pp.prefab.gameObject, pos, rot);
			Transform inst = go.transform;
			inst.parent = transform;
			inst.position = pos;
			inst.rotation = rot;
			return inst;
		}

		// Calls the message (with the pool, or with no argument) on every active component of the
		// instance and its children, as the package's broadcast does.
		private void Send(Transform instance, string message)
		{
			if (instance == null)
			{
				return;
			}
			foreach (MonoBehaviour mb in instance.GetComponentsInChildren<MonoBehaviour>())
			{
				if (mb == null)
				{
					continue;
				}
				for (System.Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					MethodInfo m = t.GetMethod(message, flags, null, new[] { typeof(SpawnPool) }, null);
					object[] args = { this };
					if (m == null)
					{
						m = t.GetMethod(message, flags, null, System.Type.EmptyTypes, null);
						args = null;
					}
					if (m != null)
					{
						m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
						break;
					}
				}
			}
		}
	}
}
