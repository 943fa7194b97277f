// Stand-in for the PoolManager add-on (PathologicalGames): named pools that reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {

public static class PoolManager {
	public static readonly SpawnPools Pools = new SpawnPools();
}

public class SpawnPools {
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
	public SpawnPool this[string poolName] { get { return pools.TryGetValue(poolName, out var p) ? p : pools[poolName] = new SpawnPool(); } }
}

public class SpawnPool {
	readonly List<(Transform prefab, Transform instance)> spawned = new List<(Transform, Transform)>();

	/// <summary>Reuses a despawned instance of the prefab, or makes one; places and activates it.</summary>
	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
		spawned.RemoveAll(s => s.instance == null);
		var instance = spawned.Find(s => s.prefab == prefab && !s.instance.gameObject.activeSelf).instance;
		if (instance == null) {
			instance = Object.Instantiate(prefab);
			spawned.Add((prefab, instance));
		}
		instance.position = pos;
		instance.rotation = rot;
		instance.gameObject.SetActive(true);
		return instance;
	}

	/// <summary>
	/// This stub only spawns the system's transform and never despawns it, unlike PoolManager,
	/// which despawns a spawned particle system once it has finished.
	/// </summary>
	public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot) {
		return Spawn(prefab.transform, pos, rot).particleSystem;
	}

	public void Despawn(Transform instance) { instance.gameObject.SetActive(false); }
}
}
