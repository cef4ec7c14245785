/*
 * Spawns enemies on a timer while slowly widening the pool of prefabs: CheckPauseState waits, then
 * calls EnemyGenerator, which spawns and restarts CheckPauseState. At difficulty 0, spawners with
 * myID 1 and 3 share the static pauseDelay flags to take turns.
 */
using UnityEngine;
using System.Collections;

public class SpawnerEnemies : MonoBehaviour {

	public GameObject[] prefabs;

	public int enemiesCountB4Unlock;

	public int enemiesSpawned;

	public int totalEnemiesSpawned;

	public bool active = true;

	public Vector2 delayRange = new Vector2(1.0f, 2.0f);

	public int delay = 2;

	public int enemiesUnlocked = 1;

	public int useEnemies = 2;

    private int _useEnemies;

	public int myID;

	public int myDificulty;

	public static bool pauseDelay1;

	public static bool pauseDelay2;

	/// <summary>
	/// Starting true lets spawner 1 fire first; each of the pair then blocks itself and frees the
	/// other.
	/// </summary>
	public static bool pauseDelay3 = true;

	// Use this for initialization
	void Start () 
	{
		delay = 3;
		StartCoroutine(CheckPauseState());
	}

	public void HVRestart(int _enemiesUnlocked)
	{
		enemiesUnlocked = _enemiesUnlocked;

		if(enemiesUnlocked > prefabs.Length)
		{
			enemiesUnlocked = prefabs.Length;
		}

		enemiesSpawned = 0;
		totalEnemiesSpawned = 0;
		enemiesCountB4Unlock = enemiesUnlocked * 10;
	}

	public void EnemyGenerator()
	{
        if (useEnemies > enemiesUnlocked)
        {
            _useEnemies = enemiesUnlocked;
        }
        else
        {
            _useEnemies = useEnemies;
        }
			
        if (active)
        {
            Transform spawnerTransform = transform;

            // The unlock affects only the next call, since _useEnemies was already fixed above;
            // each unlock raises the threshold by 10.
            if (enemiesSpawned > enemiesCountB4Unlock)
            {
                enemiesUnlocked++;

                if (enemiesUnlocked > prefabs.Length)
                {
                    enemiesUnlocked = prefabs.Length;
                }

                enemiesSpawned = 0;
                enemiesCountB4Unlock += 10;
            }

			// Above two, the index comes from the last three of the first _useEnemies prefabs;
			// e.g. _useEnemies 4 draws 1, 2 or 3, as the integer Random.Range excludes its
			// maximum.
			if(_useEnemies > 2)
			{
                GameObjectUtil.Instantiate(prefabs[Random.Range(_useEnemies - 3, _useEnemies)], spawnerTransform.position);
			}
			else
			{
                GameObjectUtil.Instantiate(prefabs[Random.Range(0, _useEnemies)], spawnerTransform.position);
			}

            enemiesSpawned++;
            totalEnemiesSpawned ++;
            ResetDelay();
        }

        StartCoroutine(CheckPauseState());
	}

	private IEnumerator CheckPauseState()
	{
		if(myDificulty == 0)
		{
			if (myID == 1)
			{
				if(pauseDelay1)
				{
					yield return new WaitForSeconds(1);
					StartCoroutine(CheckPauseState());
				}
				else
				{
					// Integer division: a delay of 3 waits 1 second.
					yield return new WaitForSeconds(delay/2);
					pauseDelay1 = true;
					pauseDelay2 = false;
					pauseDelay3 = false;
					EnemyGenerator();
				}
			}
			else if (myID == 3)
			{
				if(pauseDelay3)
				{
					yield return new WaitForSeconds(1);
					StartCoroutine(CheckPauseState());
				}
				else
				{
					yield return new WaitForSeconds(delay/2);
					pauseDelay1 = false;
					pauseDelay2 = false;
					pauseDelay3 = true;
					EnemyGenerator();
				}
			}
			else
			{
				yield return new WaitForSeconds(delay);
				EnemyGenerator();
			}
		}
		else
		{
			yield return new WaitForSeconds(delay);
			EnemyGenerator();
		}
	}

	private void ResetDelay()
	{
		// The integer Random.Range excludes its maximum, so the default range of 1 to 2 always
		// yields 1.
		delay = Random.Range((int)delayRange.x, (int)delayRange.y);
	}
}
