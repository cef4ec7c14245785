using UnityEngine;
using System.Collections.Generic;

public class RecycleGameObject : MonoBehaviour {

    /// <summary>
    /// These are components that can be recycled.  These will be called when a recyclegamobject
    /// is instatiated or in reserve to put it in the correct state.
    /// </summary>
    private List<IRecyle> recycleComponents;

    void Awake()
    {
        MonoBehaviour[] sub = GetComponents<MonoBehaviour>();
        recycleComponents = new List<IRecyle>();
        foreach (MonoBehaviour mb in sub)
        {
            if (mb is IRecyle)
            {
                recycleComponents.Add(mb as IRecyle);
            }
        }
    }

    /// <summary>
    /// Restart activates this object and restarts all of its recyclable components.
    /// </summary>
    public void Restart()
    {
        this.gameObject.SetActive(true);
        foreach (IRecyle com in recycleComponents)
        {
            com.Restart();
        }
    }

    /// <summary>
    /// Shutdown resets the gameobjects and then removes it from the scene.  It goes ino a resting phase until it is used again.
    /// </summary>
    public void Shutdown()
    {
        this.gameObject.SetActive(false);
        foreach (IRecyle com in recycleComponents)
        {
            com.Shutdown();
        }
    }

    public void HVRestart()
    {
        GameObject.Destroy(gameObject);
    }
}
