/*
 * Keeps a reusable list of copies of one prefab. initialize must run first and creates four
 * inactive copies. GetPooledObject returns the first copy that is not active in the hierarchy.
 * When all copies are in use, it adds a new copy if willGrow is set and returns null otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    private GameObject pooledObject;
    private int pooledAmount = 4;
    public bool willGrow = true;
    private List<GameObject> pooledObjects;

    public void initialize(GameObject pooledObj)
    {
        pooledObject = pooledObj;
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(pooledObj);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = Instantiate(pooledObject);
            pooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
