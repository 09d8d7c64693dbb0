/*
 * Each prefab has a stack of inactive copies, and a second map records the prefab behind every
 * copy this class instantiated. WarmPool pushes fresh inactive copies, SpawnObject pops and
 * reactivates one, and ReleaseObject uses the copy-to-prefab map to push a copy back onto its
 * prefab's stack. Both maps are static and shared by all callers until ClearAll empties them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of inactive copies per prefab. Spawning reuses a released copy or instantiates one;
/// ClearAll forgets every pool when the scene changes.
/// </summary>
public static class PoolManager
{
    private static Dictionary<GameObject, Stack<GameObject>> _pools = new Dictionary<GameObject, Stack<GameObject>>();
    private static Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>();

    public static void WarmPool(GameObject p_prefab, int p_count)
    {
        Stack<GameObject> pool = GetPool(p_prefab);
        for (int i = 0; i < p_count; i++)
        {
            GameObject obj = Create(p_prefab, Vector3.zero, Quaternion.identity);
            obj.SetActive(false);
            pool.Push(obj);
        }
    }

    public static GameObject SpawnObject(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation)
    {
        Stack<GameObject> pool = GetPool(p_prefab);
        while (pool.Count > 0)
        {
            GameObject obj = pool.Pop();
            // Copies destroyed since they were released are skipped.
            if (obj != null)
            {
                obj.transform.position = p_position;
                obj.transform.rotation = p_rotation;
                obj.SetActive(true);
                return obj;
            }
        }
        // Reached when the stack is empty or held only destroyed copies, so every call to
        // SpawnObject returns an object.
        return Create(p_prefab, p_position, p_rotation);
    }

    public static void ReleaseObject(GameObject p_object)
    {
        p_object.SetActive(false);

        GameObject prefab;
        // An object not made by Create, or made before the last ClearAll, is only deactivated and
        // never joins a pool.
        if (_prefabs.TryGetValue(p_object, out prefab))
        {
            Stack<GameObject> pool = GetPool(prefab);
            // Without this check, a copy released twice would sit on the stack twice and be handed
            // to two spawns.
            if (!pool.Contains(p_object))
            {
                pool.Push(p_object);
            }
        }
    }

    public static void ClearAll()
    {
        _pools.Clear();
        _prefabs.Clear();
    }

    private static GameObject Create(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation)
    {
        GameObject obj = Object.Instantiate(p_prefab, p_position, p_rotation, null);
        // This entry is what lets ReleaseObject find the right pool for the copy later.
        _prefabs[obj] = p_prefab;
        return obj;
    }

    private static Stack<GameObject> GetPool(GameObject p_prefab)
    {
        Stack<GameObject> pool;
        if (!_pools.TryGetValue(p_prefab, out pool))
        {
            pool = new Stack<GameObject>();
            _pools[p_prefab] = pool;
        }
        return pool;
    }
}
