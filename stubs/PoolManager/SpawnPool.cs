// Stand-in for the PoolManager plug-in (PathologicalGames): a pool that spawns prefab instances under
// its transform and reuses despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName;

        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();
        readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();

        void Awake()
        {
            // A second pool with the same name replaces the first one in this stub; PoolManager's
            // own registry keeps the first pool, logs an error and leaves the second one out.
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(GameObject prefab)
        {
            return Spawn(prefab, Vector3.zero, Quaternion.identity);
        }

        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            Transform inst = despawned.Find(t => t != null && prefabOf[t] == prefab);
            if (inst != null)
            {
                despawned.Remove(inst);
                inst.SetParent(transform);
                inst.position = pos;
                inst.rotation = rot;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Instantiate(prefab, pos, rot, transform).transform;
                prefabOf[inst] = prefab;
                inst.gameObject.SetActive(true);
            }
            spawned.Add(inst);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Contains(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null") + " was not spawned by this pool");
                return;
            }
            spawned.Remove(instance);
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        public void DespawnAll()
        {
            foreach (var instance in spawned.ToArray())
            {
                if (instance != null)
                    Despawn(instance);
                else
                    spawned.Remove(instance);
            }
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }
    }
}
