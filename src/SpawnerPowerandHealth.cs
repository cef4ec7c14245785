/*
 * Drops power, health or super-power pickups at this object's position on a random timer; a
 * coroutine waits, spawns one item while active, redraws the delay and restarts itself. Setting
 * superPower from outside makes the next drop a super power.
 */
using UnityEngine;
using System.Collections;

public class SpawnerPowerandHealth : MonoBehaviour {

	public GameObject[] powerPrefabs;

	public GameObject[] healthPrefabs;

	public GameObject[] superPowerPrefabs;

	public bool superPower;

	public int powerPer3Health;

	private int powerCount;

	private int healthCount;

	public bool active = true;

	public Vector2 delayRange = new Vector2(1.0f, 2.0f);

	public float delay = 2.0f;

    private int _spCount;
	// Use this for initialization
	void Start () 
	{
		powerPer3Health = 100;

		ResetDelay();
		StartCoroutine(EnemyGenerator());
	}

	private IEnumerator EnemyGenerator()
	{
		yield return new WaitForSeconds (delay);

		if (active)
		{
			Transform spawnerTransform = transform;

			if(superPower)
			{
				superPower = false;
                _spCount++;
                // Every fifth super power uses index 2; the others draw index 0 or 1.
                if (_spCount > 4)
                {
                    GameObjectUtil.Instantiate(superPowerPrefabs[2], spawnerTransform.position);
                    _spCount = 0;
                }
                else
                {
                    GameObjectUtil.Instantiate(superPowerPrefabs[Random.Range(0, 2)], spawnerTransform.position);
                }
			}
			else
			{
				int rValue = Random.Range(0, powerPer3Health);

				// With powerPer3Health at 100 this is a 5% chance, and at most four health drops
				// occur per cycle.
				if(rValue < 5 && healthCount <= 3)
				{
                    GameObjectUtil.Instantiate(healthPrefabs[Random.Range(0, healthPrefabs.Length)], spawnerTransform.position);
					healthCount ++;
				}
				else
				{
                    GameObjectUtil.Instantiate(powerPrefabs[Random.Range(0, powerPrefabs.Length)], spawnerTransform.position);
					powerCount ++;

					// A cycle ends after 101 power drops, resetting both counters.
					if(powerCount > powerPer3Health)
					{
						powerCount = 0;
						healthCount = 0;
					}
				}
			}

            ResetDelay();
		}


		StartCoroutine(EnemyGenerator());
	}

	private void ResetDelay()
	{
		delay = Random.Range(delayRange.x, delayRange.y);
	}
}
