/*
 * Aims the weapon at the mouse each frame and chooses gun, sword or fist from the player's
 * CurrentWeaponSlot and whether that slot's inventory box holds an item. A gun click fires a
 * bullet. A sword or fist click restarts the WhooshAnimation and starts a 0.5 second cooldown. The
 * sword hitbox is active only while the whoosh object is.
 */
using UnityEngine;

public class WeaponScript2d : MonoBehaviour
{
    float SwordCooldown = 0.5f;
    bool CanUseSword = true;
    public GameObject BulletTemplate;
    GameObject Player;
    public Sprite SwordSprite, GunSprite, EmptySprite;
    public GameObject BoxSword,BoxGun, Weapon, Fist, WhooshAnimation, SwordHitbox;
    // Use this for initialization
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("2dplayer");
    }
    void FaceMouseDirection()
    {
        Vector3 mousepos = Input.mousePosition;
        mousepos = Camera.main.ScreenToWorldPoint(mousepos);
        // Points the local x axis from the weapon to the cursor, with z zeroed so the aim stays in
        // the 2D plane.
        transform.right = new Vector3(mousepos.x, mousepos.y, 0) - transform.position;
        if (Player.GetComponent<PlayerControl2d>().IsFaceRight == true)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, -1, 1);
        }


    }
    //Weapons are locked to what the player has.
    // Update is called once per frame
    void Update()
    {
        // Ties the hitbox's lifetime to the whoosh object's active state, so damage lasts only as
        // long as the visible swing.
        SwordHitbox.SetActive(WhooshAnimation.activeSelf);
        FaceMouseDirection();

        if (Player.GetComponent<PlayerControl2d>().CurrentWeaponSlot == 1 && BoxGun.GetComponent<InventorySlotScript>().Item != null)
        {
            Fist.SetActive(false);
            Weapon.GetComponent<SpriteRenderer>().sprite = GunSprite;
            Weapon.GetComponent<SpriteRenderer>().color = BoxGun.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;
            if (Input.GetMouseButtonDown(0))
            {
                // transform.right has unit length, so the bullet spawns one unit along the aim and
                // moves at 300 along it. The gun has no cooldown, so each click fires once.
                Vector3 BulletPos = new Vector3(transform.right.x + transform.position.x, transform.right.y + transform.position.y, 0);
                GameObject NewBullet = Instantiate(BulletTemplate, BulletPos, Quaternion.identity);
                NewBullet.GetComponent<Rigidbody2D>().velocity = transform.right * 300;
            }
        }
        else if (Player.GetComponent<PlayerControl2d>().CurrentWeaponSlot == 0 && BoxSword.GetComponent<InventorySlotScript>().Item != null)
        {
            Fist.SetActive(false);
            if (Input.GetMouseButtonDown(0) && CanUseSword == true)
            {
                // Resetting before activation makes each swing start at frame 0 with the end flag
                // cleared.
                WhooshAnimation.GetComponent<SpriteAnimator>().ResetAnimation();
                WhooshAnimation.SetActive(true);
                CanUseSword = false;
            }
            Weapon.GetComponent<SpriteRenderer>().sprite = SwordSprite;
            Weapon.GetComponent<SpriteRenderer>().color = BoxSword.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;

        }
        else
        {
            // Used when the selected slot's box is empty or the slot is neither 0 nor 1. The fist
            // shares the sword's whoosh and cooldown.
            Fist.SetActive(true);
            Weapon.GetComponent<SpriteRenderer>().sprite = EmptySprite;
            if (Input.GetMouseButtonDown(0) && CanUseSword == true)
            {
                WhooshAnimation.GetComponent<SpriteAnimator>().ResetAnimation();
                WhooshAnimation.SetActive(true);
                CanUseSword = false;
            }

        }
        // The countdown runs only while attacks are locked. At 60 frames per second, about 30
        // frames pass before the timer reaches 0, resets to 0.5 and unlocks.
        if (CanUseSword == false)
        {
            SwordCooldown -= Time.deltaTime;
        }
        if (SwordCooldown <= 0)
        {
            SwordCooldown = 0.5f;
            CanUseSword = true;
        }

    }
}
