// Small working replacement for the TrashMan object pool (asset-store code), written from its callers:
// spawn reuses a despawned copy of the same prefab or instantiates one; despawn puts a copy back into the
// pool, inactive, and destroys what the pool did not make; despawnAfterDelay does it later.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrashMan : MonoBehaviour
{
    static TrashMan instance;
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();

    // The pool keeps its copies under one object that survives scene loads.
    static TrashMan Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("TrashMan");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TrashMan>();
            }
            return instance;
        }
    }

    public static GameObject spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (pools.TryGetValue(prefab, out var pool))
            while (pool.Count > 0)
            {
                var go = pool.Pop();
                if (go == null) continue;
                go.transform.parent = null;
                go.transform.position = position;
                go.transform.rotation = rotation;
                go.SetActive(true);
                return go;
            }
        var made = Instantiate(prefab, position, rotation);
        prefabOf[made] = prefab;
        return made;
    }

    public static void despawn(GameObject go)
    {
        if (go == null || !go.activeSelf) return;
        if (!prefabOf.TryGetValue(go, out var prefab))
        {
            Destroy(go);
            return;
        }
        go.SetActive(false);
        go.transform.parent = Instance.transform;
        if (!pools.ContainsKey(prefab)) pools[prefab] = new Stack<GameObject>();
        pools[prefab].Push(go);
    }

    public static void despawnAfterDelay(GameObject go, float delayInSeconds) => Instance.StartCoroutine(DespawnLater(go, delayInSeconds));

    static IEnumerator DespawnLater(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        despawn(go);
    }
}
