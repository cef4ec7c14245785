/*
 * On every recycle, gives this object's renderer a randomly chosen material from the assigned
 * array; shutdown does nothing.
 */
using UnityEngine;
using EnergyBarToolkit;

public class HealthMaterials : MonoBehaviour, IRecyle {

    public Material[] materials;

    public void Restart()
    {
        Renderer render = GetComponent<Renderer>();
        render.material = materials[Random.Range(0, materials.Length)];
    }

    public void Shutdown()
    {
    }

}
