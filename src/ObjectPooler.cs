/*
 * Keeps a shared list of reusable rings. Start creates pooledAmount of each of the three ring
 * prefabs, all inactive, and getPooledObject hands out the first one not active in the hierarchy;
 * the caller activates it. A ring is free again once it is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour {

    public static ObjectPooler current;
    public GameObject VRingObject;
    public GameObject HRingObject;
    public GameObject ARingObject;
    public List<GameObject> pooledObjects = new List<GameObject>();
    public int pooledAmount = 3;
    public bool willGrow = true;

    public float ringTimeOut;

    void Awake()
    {
        current = this;
    }

	// Use this for initialization
	void Start () {

        // With the default of 3, the list starts with 9 rings ordered V, H, A, V, H, A, and the
        // scan always takes the earliest free entry.
        for(int i = 0; i < pooledAmount; i++)
        {
            GameObject vRing = Instantiate(VRingObject);
            GameObject hRing = Instantiate(HRingObject);
            GameObject aRing = Instantiate(ARingObject);
            vRing.SetActive(false);
            hRing.SetActive(false);
            aRing.SetActive(false);
            pooledObjects.Add(vRing);
            pooledObjects.Add(hRing);
            pooledObjects.Add(aRing);
        }
	}

    public void setRingTimeOut()
    {

    }

    public GameObject getPooledObject()
    {
        for(int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        // When every ring is in use, a willGrow pool adds one VRing only; otherwise the caller
        // gets null.
        if (willGrow)
        {
            GameObject obj = Instantiate(VRingObject);
            pooledObjects.Add(obj);
            return obj;
        }
        return null;
    }
}
