/*
 * Pools objects by prefab name: instantiate reuses the oldest free object of that name, or clones
 * the resource and calls init on each IPoolable in it. Either way it then calls similiInit on
 * them. pool deactivates the object and returns it to its name's free list.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pooled : MonoBehaviour
{
    static Dictionary<string, List<Pooled>> pools = new Dictionary<string, List<Pooled>>();
    [System.NonSerialized]
    public bool pooled;
    public bool preloaded;
    string prefabName;

    public static GameObject instantiate(string name)
    {
        List<Pooled> free;
        if (!pools.TryGetValue(name, out free))
        {
            free = pools[name] = new List<Pooled>();
        }
        // Drops entries whose objects were destroyed, since Unity's bool test is false for them,
        // so no destroyed object is handed out.
        free.RemoveAll(item => !item);
        GameObject go;
        if (free.Count > 0)
        {
            free[0].pooled = false;
            go = free[0].gameObject;
            free.RemoveAt(0);
            go.SetActive(true);
        }
        else
        {
            go = (GameObject)Instantiate(Resources.Load(name));
            Pooled pool = go.GetComponent<Pooled>();
            pool.prefabName = name;
            if (pool.preloaded)
            {
                DontDestroyOnLoad(go);
            }
            foreach (IPoolable poolable in go.GetComponentsInChildren<IPoolable>())
            {
                poolable.init();
            }
        }
        foreach (IPoolable poolable in go.GetComponentsInChildren<IPoolable>())
        {
            poolable.similiInit();
        }
        return go;
    }

    public void pool()
    {
        pooled = true;
        gameObject.SetActive(false);
        // prefabName is set only by instantiate, so an object not made there has no list to return
        // to and this throws.
        pools[prefabName].Add(this);
    }
}
