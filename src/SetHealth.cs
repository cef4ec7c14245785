/*
 * Tracks a recyclable enemy's health, mirrored on a spawned energy bar. Restart refills health and
 * the bar. ReduceHealth scales incoming damage by the red superpower and difficulty, and on zero
 * spawns an explosion and recycles the object. Shutdown charges leftover health to the player.
 */
using UnityEngine;
using EnergyBarToolkit;


public class SetHealth : MonoBehaviour, IRecyle
{

    public GameObject ExplosionPrefab;
    private GameManager gameManager;
    public float myHealth = 100;


    private float currHealth;
    private EnergyBarSpawnerUGUI spawner;
    private EnergyBarUGUIBase barRenderer;
    private EnergyBar bar;


    public void Start()
    {

        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();

    }

    public void Restart()
    {

        // Looked up on each restart so the bar reference follows the spawner's current instance.
        spawner = GetComponent<EnergyBarSpawnerUGUI>();
        barRenderer = spawner.instance;
        bar = barRenderer.GetComponent<EnergyBar>();

        currHealth = myHealth;
        bar.ValueF = 1;

    }

    public void ReduceHealth(int value)
    {

        int realvalue;

        if (gameManager.superPowerRedEnabled)
        {
            realvalue = value * 2;
        }
        else
        {
            realvalue = value;
        }


        // Scaling is applied after the superpower doubling, e.g. 10 with the red superpower
        // becomes 20 and then 40 on e difficulty. On m difficulty 3 becomes 4.5, which truncates
        // to 4.
        if (gameManager.eDificulty)
        {
            realvalue = realvalue * 2; ;
        }
        else if (gameManager.mDificulty)
        {
            realvalue = (int) (realvalue * 1.5f); ;
        }
        else { }



        currHealth -= realvalue;

        if (currHealth <= 0)
        {
            GameObjectUtil.Instantiate(ExplosionPrefab, this.transform.position);
            GameObjectUtil.Destroy(this.gameObject);
        }
        else
        {
            bar.ValueF = currHealth / myHealth;
        }
    }


    public void Shutdown()
    {

        //apply damage if the enemy has not been destoryed by a spurt
        if (currHealth > 0)
        {

            if (gameManager.eDificulty)
            {
                gameManager.playerHealth -= (int)currHealth / 5;
            }
            else if (gameManager.mDificulty)
            {
                gameManager.playerHealth -= (int)currHealth / 3;
            }
            else
            {
                gameManager.playerHealth -= (int)currHealth / 3;
            }

        }
    }


}
