/*
 * Drives one body part of a 2D enemy as it meets the floor and the player's attacks. A trigger
 * stay on a FloorSquare keeps IsInFloor true for 0.2 s, and while it holds, the body gets drag 2
 * and InFloorTimer counts up. Hits from the sword hitbox or bullets, and contact with the player,
 * route damage through the Enemy2dScript on Enemy2dController.
 */
using UnityEngine;

public class snakehead2d : MonoBehaviour
{
    float Timeout =  0.2f;
    public bool IsInFloor;
    public float InFloorTimer = 0f;

    public GameObject Enemy2dController;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Timeout -= Time.deltaTime;
        // IsInFloor turns false 0.2 s after the last floor stay; e.g. leaving the floor at time
        // 5.0 drops drag to 0 at about 5.2.
        if(Timeout <= 0)
        {
            IsInFloor = false;
        }

        if(IsInFloor)
        {
            InFloorTimer += Time.deltaTime;
            GetComponent<Rigidbody2D>().drag = 2.0f;
        }
        else
        {
            GetComponent<Rigidbody2D>().drag = 0.0f;
            InFloorTimer = 0f;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "FloorSquare")
        {
            Timeout = 0.2f;
            IsInFloor = true;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "SwordHitbox")
        {
            // With the fist out, the hit removes a flat 2 health; otherwise the sword item deals
            // damage and loses 0.1 durability.
            if (Enemy2dController.GetComponent<Enemy2dScript>().playerweapon.GetComponent<WeaponScript2d>().Fist.gameObject.activeSelf)
            {
                Enemy2dController.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().Health -= 2;
            }
            else
            {
                Enemy2dController.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().Damage(Enemy2dController, Enemy2dController.GetComponent<Enemy2dScript>().playerweapon.GetComponent<WeaponScript2d>().BoxSword.GetComponent<InventorySlotScript>().Item);

                float DurabilityCost = 0.1f;
                Enemy2dController.GetComponent<Enemy2dScript>().playerweapon.GetComponent<WeaponScript2d>().BoxSword.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().DamageNoResistance(DurabilityCost);
            }
        }
        // Any trigger other than a bullet resets hasjumped, including sword hits, the player and
        // floor squares.
        if (collision.gameObject.tag == "2dbullet")
        {
            Enemy2dController.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().Damage(Enemy2dController, Enemy2dController.GetComponent<Enemy2dScript>().playerweapon.GetComponent<WeaponScript2d>().BoxGun.GetComponent<InventorySlotScript>().Item);
        }
        else
        {
            Enemy2dController.GetComponent<Enemy2dScript>().hasjumped = false;
        }

        if(collision.gameObject.tag == "2dplayer")
        {
            // Contact with the player passes the enemy's damage values in this order: base,
            // poison, ice, fire, lightning.
            Enemy2dController.GetComponent<Enemy2dScript>().player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().Damage(Enemy2dController.GetComponent<Enemy2dScript>().Damage, Enemy2dController.GetComponent<Enemy2dScript>().DamagePoison, Enemy2dController.GetComponent<Enemy2dScript>().DamageIce, Enemy2dController.GetComponent<Enemy2dScript>().DamageFire, Enemy2dController.GetComponent<Enemy2dScript>().DamageLightning);
        }
    }
}
