/*
 * Spawns copies of the Enemy prefab at this object's position on a countdown, but only while fewer
 * than MaxEnemyCount objects carry EnemyTag and an object tagged "2dScene" exists. Each copy is
 * parented to the object tagged "2dPlanet", and can be given this spawner's colour through its
 * Enemy2dScript.
 */
using UnityEngine;

public class EnemySpawnerScript : MonoBehaviour
{

    [SerializeField]
    private float spawntimer = 5;
    public GameObject Enemy;
    private GameObject[] AllEnemies;
    public int MaxEnemyCount = 10;
    [SerializeField]
    private string EnemyTag = "Enemy2d";
    [SerializeField]
    private Color enemycolour;
    [SerializeField]
    private bool issetenemycolour = false;
    private float startspawntimer;
    private GameObject planet;
    void Start()
    {
        // Keeps the Inspector interval so the countdown can be reset to it after each spawn.
        startspawntimer = spawntimer;
    }

    // Update is called once per frame
    void Update()
    {
        AllEnemies = GameObject.FindGameObjectsWithTag(EnemyTag);
        // At the cap the countdown pauses instead of resetting. For example, with 10 enemies alive
        // and a cap of 10, a timer at 2.3 stays at 2.3 until one is gone.
        if(AllEnemies.Length < MaxEnemyCount)
        {
            spawntimer -= Time.deltaTime;
            if(spawntimer <= 0)//spawn enemy
            {
                // The reset happens before the scene check, so a missed spawn still costs a full
                // interval.
                spawntimer = startspawntimer;
                if (GameObject.FindGameObjectWithTag("2dScene"))
                {
                    planet = GameObject.FindGameObjectWithTag("2dPlanet");
                    GameObject go =Instantiate(Enemy, transform.position, Quaternion.identity, planet.transform);
                    if (issetenemycolour)
                    {
                        go.GetComponent<Enemy2dScript>().enemycolour = enemycolour;
                        go.GetComponent<Enemy2dScript>().issetcolour = true;
                    }
                }
            }
        }
    }
}
