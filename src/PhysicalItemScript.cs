/*
 * Drives a dropped item lying in the world. It is pulled toward the world origin, shows the icon
 * and stats of the inventory item it stands for, and moves that item into an inventory slot when
 * the player touches it. Type 0 expects Item to be assigned from outside and copies its image
 * every frame. Type 1 creates and randomises its own item once the player reports being set up. In
 * both cases the type and damage text is written once, guarded by IsItemDropSetup.
 */
using UnityEngine;

public class PhysicalItemScript : MonoBehaviour
{
    [SerializeField]
    bool isgravity = true;
    public GameObject ItemTemplate;
    public GameObject Item;
    /// <summary>
    /// Collected once in Start, so only InventoryBox objects that are active at that moment are
    /// searched.
    /// </summary>
    GameObject[] AllInventorySlots;
    public GameObject ItemImage;
    public GameObject ItemTypeText;
    public GameObject DamageText;

    GameObject player;

    bool IsItemDropSetup;

    public int PhysicalItemType;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");
        AllInventorySlots = GameObject.FindGameObjectsWithTag("InventoryBox");
    }

    void Gravity()
    {
        // Gravity here is centred on the world origin: the item faces away from it and is pushed
        // toward it.
        transform.up = transform.position.normalized * 10.0f;
        GetComponent<Rigidbody2D>().AddForce(-transform.position.normalized * 100.0f);
    }

    void SetItemNameUI()
    {
        if (Item != null)
        {
            // Item types outside 1 to 8 leave the label as Null.
            string TypeString = "Null";

            switch (Item.GetComponent<InventoryItemScript>().ItemType)
            {
                case 1: TypeString = "Shield"; break;
                case 2: TypeString = "Boots"; break;
                case 3: TypeString = "Legs"; break;
                case 4: TypeString = "Shirt"; break;
                case 5: TypeString = "Helmet"; break;
                case 6: TypeString = "Gun"; break;
                case 7: TypeString = "Sword"; break;
                case 8: TypeString = "Oxygen Tank"; break;
                default: break;
            }

            ItemTypeText.GetComponent<UnityEngine.UI.Text>().text = "Item Type: " + TypeString + " (ItemLevel: " + Item.GetComponent<InventoryItemScript>().ItemLevel + ")";
            DamageText.GetComponent<UnityEngine.UI.Text>().text = "Damage: " + Item.GetComponent<InventoryItemScript>().Damage;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(isgravity)
        {
            Gravity();
        }

        if(PhysicalItemType == 0)
        {
            if(Item != null)
            {
                ItemImage.GetComponent<UnityEngine.UI.RawImage>().texture = Item.GetComponent<UnityEngine.UI.RawImage>().texture;
                ItemImage.GetComponent<UnityEngine.UI.RawImage>().color = Item.GetComponent<InventoryItemScript>().ItemColour;

                if(!IsItemDropSetup)
                {
                    SetItemNameUI();
                    IsItemDropSetup = true;
                }
            }
        }

        if(PhysicalItemType == 1)
        {
            if(!IsItemDropSetup)
            {
                if (player.GetComponent<PlayerControl2d>().IsPlayerSetup)
                {
                    //Instatiates a normal item to work with the dropped item selection system
                    Item = Instantiate(ItemTemplate, new Vector3(100000, 0), Quaternion.identity, GameObject.FindGameObjectWithTag("InventoryStuff").transform);
                    // The new item sits at x 100000 under the InventoryStuff object as a regular
                    // inventory item; it is only moved onto a slot in AddItemToInventory.
                    Item.GetComponent<InventoryItemScript>().RandomiseStatsNearPlayerLevel(true, 50, 50, 50, 50, 50);
                    IsItemDropSetup = true;
                }

                // This runs in the same frame as creation, so the text comes from the new item;
                // before that it writes text only if Item was already assigned.
                SetItemNameUI();
            }
        }
    }


    void ClearUnusedItemCopies()
    {
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("InventoryItem"))
        {
        }
    }

    void AddItemToInventory()
    {
        // Only empty slots of type 0 count. The loop keeps overwriting firstavailableslot, so the
        // slot used is the last empty one in array order; amt is only logged.
        int amt = 0;
        GameObject firstavailableslot = null;
        //Get all empty items
        Debug.Log("Size: " + AllInventorySlots.Length);
        foreach (GameObject slot in AllInventorySlots)
        {
            if (slot.GetComponent<InventorySlotScript>().InventorySlotType == 0)
            {
                if (slot.GetComponent<InventorySlotScript>().Item == null)
                {
                    firstavailableslot = slot;
                    amt++;
                }
            }
        }

        Debug.Log("Available Inventory Slots: " + amt);

        if (firstavailableslot != null)
        {
            // The item is moved and given to the player as the hover item before CanAddItem is
            // checked. If CanAddItem fails, or no slot qualifies, this world object is not
            // destroyed.
            Item.transform.position = firstavailableslot.transform.position;
            player.GetComponent<PlayerControl2d>().InventoryHoverItem = Item;
            if (firstavailableslot.GetComponent<InventorySlotScript>().CanAddItem())
            {
                firstavailableslot.GetComponent<InventorySlotScript>().AddItem();
                GameObject.Destroy(this.gameObject);
                //Destroy self
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "2dplayer")
        {
            AddItemToInventory();
        }

    }
}
