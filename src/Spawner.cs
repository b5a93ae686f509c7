/*
 * Pools GameObjects through a static Spawner instance and its ObjectCache array. Spawn hands out a
 * cached object for a prefab that has a cache and instantiates anything else. Destroy deactivates
 * pooled objects and destroys the rest, using activeCachedObjects to tell which objects came from
 * the pool.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Spawner : MonoBehaviour
{
    public static Spawner spawner;

    public ObjectCache[] caches;

    public Hashtable activeCachedObjects;

    public virtual void Awake()
    {
        spawner = this;
        var capacity = 0;
        // The capacity sums the sizes of all caches so the table need not grow.
        for (var i = 0; i < caches.Length; i++)
        {
            caches[i].Initialize();
            capacity += caches[i].cacheSize;
        }

        activeCachedObjects = new Hashtable(capacity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        ObjectCache objectCache = null;
        if (spawner)
        {
            for (var i = 0; i < spawner.caches.Length; i++)
            {
                // There is no break, so if two caches share a prefab the last one is used.
                if (spawner.caches[i].prefab == prefab)
                {
                    objectCache = spawner.caches[i];
                }
            }
        }

        GameObject result;
        if (objectCache == null)
        {
            result = Instantiate(prefab, position, rotation) as GameObject;
        }
        else
        {
            var gameObject = objectCache.GetNextObjectInCache();
            gameObject.transform.position = position;
            gameObject.transform.rotation = rotation;
            gameObject.SetActiveRecursively(true);
            spawner.activeCachedObjects[gameObject] = true;
            result = gameObject;
        }

        return result;
    }

    public static void Destroy(GameObject objectToDestroy)
    {
        // An object stays in the table after its first spawn, so every later return of it
        // deactivates it instead of destroying it.
        if (spawner && spawner.activeCachedObjects.ContainsKey(objectToDestroy))
        {
            objectToDestroy.SetActiveRecursively(false);
            spawner.activeCachedObjects[objectToDestroy] = false;
        }
        else
        {
            UnityEngine.Object.Destroy(objectToDestroy);
        }
    }
}
