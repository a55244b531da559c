// Stand-in for the EZ Pooling library: per-prefab pools of deactivated instances, written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        private static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>();

        /// Reuses a despawned instance of prefab (moved, reactivated), else instantiates one.
        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            List<Transform> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                pool = new List<Transform>();
                pools[prefab] = pool;
            }
            pool.RemoveAll(t => t == null);
            foreach (Transform t in pool)
            {
                if (!t.gameObject.activeSelf)
                {
                    t.position = position;
                    t.rotation = rotation;
                    t.gameObject.SetActive(true);
                    return t;
                }
            }
            Transform made = Object.Instantiate(prefab, position, rotation);
            pool.Add(made);
            return made;
        }

        /// Deactivates the instance and keeps it in its prefab's pool.
        public static void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
        }
    }
}
