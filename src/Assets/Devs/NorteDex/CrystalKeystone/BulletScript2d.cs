/*
 * Moves a 2D projectile: each frame it can pull the object toward the world origin and counts down
 * its lifetime. It destroys the object when that time runs out or when it hits anything not tagged
 * "2dplayer".
 */
using UnityEngine;

public class BulletScript2d : MonoBehaviour
{
    private float despawntimer = 20;
    [SerializeField] private bool isgravity = true;
    
    private GameObject player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");

        // Needs an object tagged "2dplayer" that has a Collider2D, so the projectile never
        // collides with the player.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), player.GetComponent<Collider2D>());
        
    }

    private void DoDestroy()
    {
        Destroy(this.gameObject);
    }

    private void Gravity()
    {
        // The force points at the origin. For example, at (3,4) the normalized direction is
        // (0.6,0.8), so the pull is (-60,-80).
        transform.up = transform.position.normalized;
        gameObject.GetComponent<Rigidbody2D>().AddForce(-transform.position.normalized*100);
    }

    void Update()
    {
        if (isgravity)
        {
            Gravity();
        }


        despawntimer -= Time.deltaTime;

        if ( despawntimer <= 0)
        {
            DoDestroy();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag != "2dplayer")
        {
            DoDestroy();
        }
    }
}
