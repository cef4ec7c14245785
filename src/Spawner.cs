/*
 * Spawns a random prefab at this object's position on a timer: a coroutine waits, spawns while
 * active, draws a new delay and restarts itself.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {

    public GameObject[] prefabs;

    public bool active = true;

    public Vector2 delayRange = new Vector2(1.0f, 2.0f);

    public float delay = 3.0f;

	// Use this for initialization
	void Start () {
        delay = 3.0f;
        StartCoroutine(EnemyGenerator());
	}

    private IEnumerator EnemyGenerator()
    {
        yield return new WaitForSeconds (delay);

        // When inactive the delay is not redrawn, so the chain keeps checking at the last delay.
        if (active)
        {
            Transform spawnerTransform = transform;
            GameObjectUtil.Instantiate(prefabs[Random.Range(0, prefabs.Length)], spawnerTransform.position);
            ResetDelay();
        }
            

        StartCoroutine(EnemyGenerator());
    }

    private void ResetDelay()
    {
        delay = Random.Range(delayRange.x, delayRange.y);
    }
}
