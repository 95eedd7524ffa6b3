/*
 * Handles the 2D player near and inside a spaceship. Trigger callbacks track whether the player is
 * in the ship region and whether the inventory was opened there. Update then moves the spaceship
 * inventory panel on or off screen, refills the oxygen bar, and uses the E key to enter or leave
 * the ship through MainSceneManager.
 */
using UnityEngine;

public class SpaceshipTriggerScript : MonoBehaviour
{
    GameObject player;
    GameObject MainSceneObject;

    public GameObject InventoryStuff;
    public GameObject SpaceshipInventory;

    bool ShowSpaceshipInventory = false;

    public bool PlayerInShipRegion = false;

    public GameObject SpaceshipInsidePos;

    public GameObject Spaceship;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");
        MainSceneObject = GameObject.FindGameObjectWithTag("MainSceneManager");
    }

    // Update is called once per frame
    void Update()
    {
        // && binds tighter than ||, so the panel shows only with the inventory open, and only if
        // it was opened inside the region or the player is inside the ship.
        if(player.GetComponent<PlayerControl2d>().isopeninventory && ShowSpaceshipInventory || player.GetComponent<PlayerControl2d>().isopeninventory && MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
        {
            SpaceshipInventory.transform.position = new Vector3(960, 540, 0);
        }
        else
        {
            // The panel is hidden by moving it far off screen rather than by deactivating it.
            SpaceshipInventory.transform.position = new Vector3(20000, 0, 0);
        }

        if (PlayerInShipRegion)
        {
            // Oxygen is refilled here only when the oxygen slot holds an item.
            if (player.GetComponent<PlayerControl2d>().BoxOxygen.GetComponent<InventorySlotScript>().Item != null)
            {
                player.GetComponent<PlayerControl2d>().OxygenBar.GetComponent<HealthbarScript>().Health = player.GetComponent<PlayerControl2d>().OxygenBar.GetComponent<HealthbarScript>().MaxHealth;
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                MainSceneObject.GetComponent<MainSceneManager>().SetIsInSpaceship(true);
            }
        }
        else
        {
            // Outside the region, E leaves the ship only when the player is already inside it.
            if (MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    MainSceneObject.GetComponent<MainSceneManager>().SetIsInSpaceship(false);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "2dplayer")
        {
            player.GetComponent<PlayerControl2d>().ShowPressEText = true;
            PlayerInShipRegion = true;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "2dplayer")
        {
            if(player.GetComponent<PlayerControl2d>().isopeninventory)
            {
                // This is set only while the inventory is open in the region, and it is cleared
                // only on exit.
                ShowSpaceshipInventory = true;
            }
            // Every stay step refills oxygen to maximum, whatever the oxygen slot holds.
            player.GetComponent<PlayerControl2d>().OxygenBar.GetComponent<HealthbarScript>().Health = player.GetComponent<PlayerControl2d>().OxygenBar.GetComponent<HealthbarScript>().MaxHealth;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "2dplayer")
        {
            ShowSpaceshipInventory = false;
            PlayerInShipRegion = false;
            player.GetComponent<PlayerControl2d>().ShowPressEText = false;
        }
    }
}
