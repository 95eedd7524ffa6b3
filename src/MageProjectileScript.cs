/*
 * Moves a projectile fired by a mage enemy and removes it after 20 seconds or on impact. EnemyType
 * 0 homes on the player, while type 1 moves along the negated vector from GetGravityVector. On
 * hitting the player it has the parent enemy deal damage, a sword hitbox destroys it, and type 1
 * also breaks on anything not tagged Enemy2dBat.
 */
using UnityEngine;

public class MageProjectileScript : MonoBehaviour
{
    private GameObject player;

    private GameObject MainSceneManager;

    [SerializeField]
    private float speed;

    public GameObject ParentMageEnemy;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");

    }

    private float DestroyTime = 20;

    [SerializeField]
    private int EnemyType;

    // Update is called once per frame
    void Update()
    {
        // Destroy is deferred, so this frame's movement still runs.
        DestroyTime -= Time.deltaTime;
        if (DestroyTime <= 0)
        {
            Destroy(this.gameObject);
        }

        Vector3 dif = player.transform.position - transform.position;
        if (EnemyType == 0)
        {
            
                // Moves speed * 50 units per second toward the player's current position.
                transform.Translate(dif.normalized * speed * 50 * Time.deltaTime);

        }
        if (EnemyType == 1)
        {

            transform.Translate(-MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position) * 50 * Time.deltaTime);

        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "2dplayer")
        {
            // The parent enemy may already be gone; damage is then skipped, but the projectile
            // still explodes.
            if (ParentMageEnemy != null)
            {
                ParentMageEnemy.GetComponent<Enemy2dScript>().DoDamagePlayer();
            }
            MainSceneManager.GetComponent<MainSceneManager>().SpawnExplosion(Color.blue, 100, transform.position);
            Destroy(this.gameObject);
            return;
        }

        if (collision.gameObject.tag == "SwordHitbox")
        {
            MainSceneManager.GetComponent<MainSceneManager>().SpawnExplosion(Color.green, 100, transform.position);
            Destroy(this.gameObject);
            return;
        }

        // Type 0 passes through other colliders.
        if (collision.gameObject.tag != "Enemy2dBat")
        {
            if (EnemyType == 1)
            {
                MainSceneManager.GetComponent<MainSceneManager>().SpawnExplosion(Color.grey, 40, transform.position);
                Destroy(this.gameObject);
            }
        }

        

    }
}
