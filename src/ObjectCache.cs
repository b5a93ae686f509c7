using System;
using UnityEngine;

[Serializable]
public class ObjectCache
{
    public GameObject prefab;
    public int cacheSize = 10;
    private GameObject[] objects;
    private int cacheIndex;

    public virtual void Initialize()
    {
        objects = new GameObject[cacheSize];
        for (var i = 0; i < cacheSize; i++)
        {
            objects[i] = (GameObject)UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
            objects[i].SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Hands the copies out in turn; once all are out, the oldest comes again.
    /// </summary>
    public virtual GameObject GetNextObjectInCache()
    {
        var obj = objects[cacheIndex];
        cacheIndex = (cacheIndex + 1) % cacheSize;
        return obj;
    }
}
