/*
 * A geyser that falls along the gravity vector given by MainSceneManager until it enters a
 * "FloorSquare" trigger, and then stays put. It flips its vent on and off at random intervals and
 * shows VentVisual while the vent is on. When the player enters its trigger while the vent is on,
 * it deals the five configured damage values through the player's health bar and nudges the
 * player.
 */
using UnityEngine;

public class GeyserScript : MonoBehaviour
{

    public GameObject VentVisual;
    public bool IsVentOn = false;
    /// <summary>
    /// The first toggle comes after one second. Later intervals are drawn from
    /// Random.Range(RandMin, RandMax).
    /// </summary>
    private float randtimer = 1;
    private GameObject player;
    private bool IsFalling = true;
    private GameObject MainSceneManager;
    public float PhysicalDamage;
    public float PoisonDamage;
    public float IceDamage;
    public float FireDamage;
    public float LightningDamage;
    public float RandMin;
    public float RandMax;
    // Start is called before the first frame update
    void Start()
    {
        IsFalling = true;
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");
        player = GameObject.FindGameObjectWithTag("2dplayer");
    }

    // Update is called once per frame
    void Update()
    {
        if (IsFalling)
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
            // transform.up is realigned first, so the force always points along the local pull,
            // wherever on the planet the geyser is.
            GetComponent<Rigidbody2D>().AddForce(-transform.up.normalized * 100);
        }
        randtimer -= Time.deltaTime;
        if (randtimer <= 0)
        {
            IsVentOn = !IsVentOn;
            randtimer = Random.Range(RandMin, RandMax);
        }
        if (IsVentOn)
        {
            VentVisual.SetActive(true);
        }
        else
        {
            VentVisual.SetActive(false);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "FloorSquare")
        {
            // IsFalling is cleared along with removing the body, so Update stops pushing a
            // Rigidbody2D that is being destroyed.
            IsFalling = false;
            Destroy(GetComponent<Rigidbody2D>());
        }
        // Damage is checked only on entry, so a player standing in the jet is hit once per entry,
        // not once per frame.
        if (IsVentOn && collision.gameObject.tag == "2dplayer")
        {
            player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().Damage(PhysicalDamage, PoisonDamage, IceDamage, FireDamage, LightningDamage);
            player.GetComponent<Rigidbody2D>().AddForce(player.transform.right);
        }
    }
}
