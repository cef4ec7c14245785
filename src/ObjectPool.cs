using System.Collections.Generic;
using UnityEngine;


public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// This is our in memory list of objects which will be loaded on the fly.
    /// </summary>
    private List<RecycleGameObject> poolInstances = new List<RecycleGameObject>();

    /// <summary>
    /// This is the type of game object we will be instantiating.
    /// </summary>
    public RecycleGameObject prefab;

    /// <summary>
    /// Creates instances and attaches them to game objects.
    /// </summary>
	private RecycleGameObject CreateInstance(Vector3 pos) {
        RecycleGameObject rgo = GameObject.Instantiate(prefab);
        rgo.transform.position = pos;
        rgo.transform.parent = this.transform;
        poolInstances.Add(rgo);
        return rgo;
	}

    /// <summary>
    /// Finds inactive instances and calls their restart method.
    /// </summary>
    public RecycleGameObject NextObject(Vector3 pos)
    {
        RecycleGameObject instance = null;

		// Find instance in self.
        foreach (RecycleGameObject candidate in poolInstances)
        {
            if (!candidate.gameObject.activeSelf) {
                instance = candidate;
				instance.transform.position = pos;
            }
        }

		// create new if no instances in pool
		if (instance == null) {
			instance = CreateInstance(pos);
		}
        instance.Restart();
        return instance;
    }

    /// <summary>
    /// All the active objects have their shutdown methods called and become inactive.
    /// </summary>
    public void DestroyAll()
    {
        RecycleGameObject instance = null;

        // Find instance in self.
        foreach (RecycleGameObject candidate in poolInstances)
        {
            if (candidate.gameObject.activeSelf)
            {
                instance = candidate;
                instance.Shutdown();
            }
        }
    }
}
