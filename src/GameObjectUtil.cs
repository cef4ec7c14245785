using System.Collections.Generic;
using UnityEngine;

public class GameObjectUtil
{

    /// <summary>
    /// These are object pools for the game. They are kept by prefab and allow the game to reused Game objects
    /// </summary>
    private static Dictionary<RecycleGameObject, ObjectPool> pools = new Dictionary<RecycleGameObject, ObjectPool>();

    /// <summary>
    /// These are the gameobjects that have been deactivated by the pause.  We need these so we only reactivate the game objects that were deactivated by the pause.  
    /// </summary>
    private static List<GameObject> pausedObjects = new List<GameObject>();

    /// <summary>
    /// This method instantiates a prefab.  If the prefab is a RecyleGameObject, it uses a pool.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Vector3 pos)
    {
        GameObject go = null;
        RecycleGameObject r = prefab.GetComponent<RecycleGameObject>();   
        if(r != null) {
            ObjectPool op = GetObjectPool(r);
            go = op.NextObject(pos).gameObject;
        }
        else {
            go = GameObject.Instantiate(prefab);
            go.transform.position = pos;
        }
        return go;
    }

    public static void Destroy(GameObject gameObject)
    {
        RecycleGameObject r = gameObject.GetComponent<RecycleGameObject>();
        if(r != null) { 
            r.Shutdown();
        }
        else {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Finds the object pool for a prefab, or creates a new one if there was none.  The object-pools are keyed off the RecycleGameObject that's on all prefabs
    /// </summary>
    private static ObjectPool GetObjectPool(RecycleGameObject reference)
    {
        ObjectPool pool = null;
        if (pools.ContainsKey(reference))
        {
            pool = pools[reference];
        }
        else
        {
            GameObject go = new GameObject(reference.gameObject.name + "ObjectPool");
            pool = go.AddComponent<ObjectPool>();
            pool.prefab = reference;
            pools.Add(reference, pool);
        }
        return pool;
    }


    /// <summary>
    /// Shuts down all active elements of every pool.
    /// </summary>
    public static void DestroyAll()
    {
        foreach(KeyValuePair<RecycleGameObject, ObjectPool> pool in pools)
        {
            pool.Value.DestroyAll();
        }
    }


    /// <summary>
    /// Forgets all pools.
    /// </summary>
    public static void KillAll()
    {
        pools.Clear();
    }

    /// <summary>
    /// Deactivates all explosions and all active object pools, remembering the pools so they can be reactivated
    /// </summary>
    public static void Pause()
    {
        GameObjectUtil.DeactivateAllExplosions();

        //deactivates the actual object pools as well.  Once we load back in, we don't have to process only active ones
        foreach (KeyValuePair<RecycleGameObject, ObjectPool> pool in pools)
        {
            if (pool.Value.gameObject.activeSelf)
            {
                pool.Value.gameObject.SetActive(false);
                pausedObjects.Add(pool.Value.gameObject);
            }
        }

    }

    public static void DeactivateAllExplosions()
    {
        GameObject[] explosions = GameObject.FindGameObjectsWithTag("Explosion");
        foreach (GameObject explosion in explosions)
        {
            explosion.SetActive(false);
        }
    }

    /// <summary>
    /// Reactivates all object pools that were active when we called pause.  Called when we unpause.
    /// </summary>
    public static void Resume()
    {
        foreach (GameObject sub in pausedObjects)
        {
            sub.SetActive(true);
        }
        pausedObjects.Clear();

    }
}
