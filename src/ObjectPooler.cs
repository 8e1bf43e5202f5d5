using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the effects, missiles and texts the fighters spawn, one per scene with fighters. The
/// prefabs are set in the inspector and keyed by their names. It runs first in the script execution
/// order, so Player.Awake can already take its objects from it.
/// </summary>
public class ObjectPooler : MonoBehaviour {

    public GameObject[] pooledObjects;

    private static ObjectPooler instance;

    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private Dictionary<string, List<GameObject>> freeObjects = new Dictionary<string, List<GameObject>>();
    private Dictionary<GameObject, string> keyOf = new Dictionary<GameObject, string>();

    void Awake() {
        instance = this;
        for (int i = 0; pooledObjects != null && i < pooledObjects.Length; i++) {
            if (pooledObjects[i] != null) {
                prefabs[pooledObjects[i].name] = pooledObjects[i];
                freeObjects[pooledObjects[i].name] = new List<GameObject>();
            }
        }
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    /// <summary>
    /// An inactive object of the prefab named key, to be placed and activated by the caller: a
    /// returned one when there is one, else a new one under the pooler. Throws ArgumentException for
    /// a name the pool does not hold (Player.cast catches it for spells without a missile).
    /// </summary>
    public static GameObject instantiate(string key) {
        ObjectPooler pooler = getInstance(key);
        List<GameObject> free = pooler.freeObjects[key];
        while (free.Count > 0) {
            GameObject pooled = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            // Objects destroyed with a parent they were lent to are gone.
            if (pooled != null) {
                return pooled;
            }
        }
        GameObject newObject = pooler.create(key);
        pooler.keyOf[newObject] = key;
        return newObject;
    }

    /// <summary>
    /// A new inactive object of the prefab named key that the caller keeps for good (Player's
    /// floating texts, dust and text bubble); it is not handed out again.
    /// </summary>
    public static GameObject getPrefab(string key) {
        return getInstance(key).create(key);
    }

    /// <summary>
    /// Hides the object; one that came from instantiate goes back under the pooler, free for the
    /// next call.
    /// </summary>
    public static void Destroy(GameObject pooledObject) {
        if (pooledObject == null) {
            return;
        }
        pooledObject.SetActive(false);
        string key;
        if (instance == null || !instance.keyOf.TryGetValue(pooledObject, out key)) {
            return;
        }
        List<GameObject> free = instance.freeObjects[key];
        if (!free.Contains(pooledObject)) {
            pooledObject.transform.SetParent(instance.transform);
            free.Add(pooledObject);
        }
    }

    private static ObjectPooler getInstance(string key) {
        if (instance == null || key == null || !instance.prefabs.ContainsKey(key)) {
            throw new ArgumentException("ObjectPooler has no object named " + key);
        }
        return instance;
    }

    private GameObject create(string key) {
        GameObject newObject = Instantiate(prefabs[key], transform);
        newObject.SetActive(false);
        newObject.name = key;
        return newObject;
    }
}
