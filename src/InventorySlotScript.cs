/*
 * Holds at most one item GameObject in a UI slot and moves items between the slot and the player's
 * held item, InventoryHoverItem on PlayerControl2d. InventorySlotType sets the slot's behaviour:
 * equipment slots take only the matching item type, 0 takes any item, -2 shop slots stock
 * themselves with a random item once the player is set up, and -3 sell slots pay out the item's
 * GoldValue and destroy it. Items leaving a slot are reparented under the unuseditems object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlotScript : MonoBehaviour
{
    public GameObject ItemTemplate;

    public GameObject Item;

    private GameObject player;

    public GameObject DisplayItem;

    public Texture[] Textures;

    [SerializeField]
    private bool HasGeneratedShopItem;

    [SerializeField]
    private GameObject ParentInventory;

    public int InventorySlotType;
    //    -3 Sell
    //    -2 Shop
    //    -1 Main Inventory
    //     0 Misc Inventory,
    //    1 Helmet Slot,
    //    2 Chestplate Slot,
    //    3 Pants Slot,
    //    4 Boots Slot,
    //    5 Gloves Slot,
    //    6 Weapon Slot,
    //    7 Shield Slot

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("2dplayer");

        // Shows a placeholder icon for the slot's type. Shop and misc slots hide it, and -1
        // matches no case, so its icon stays as set in the scene.
        switch (InventorySlotType)
        {
            case -3:
                DisplayItem.GetComponent<RawImage>().texture = Textures[8];
                break;
            case -2:
                DisplayItem.SetActive(false);
                break;
            case 0:
                DisplayItem.SetActive(false);
                break;
            case 1:
                DisplayItem.GetComponent<RawImage>().texture = Textures[0];
                break;
            case 2:
                DisplayItem.GetComponent<RawImage>().texture = Textures[1];
                break;
            case 3:
                DisplayItem.GetComponent<RawImage>().texture = Textures[2];
                break;
            case 4:
                DisplayItem.GetComponent<RawImage>().texture = Textures[3];
                break;
            case 5:
                DisplayItem.GetComponent<RawImage>().texture = Textures[4];
                break;
            case 6:
                DisplayItem.GetComponent<RawImage>().texture = Textures[5];
                break;
            case 7:
                DisplayItem.GetComponent<RawImage>().texture = Textures[6];
                break;
            case 8:
                DisplayItem.GetComponent<RawImage>().texture = Textures[7];
                break;
        }


    }

    public void GenerateShopItem()
    {
        if (Item != null)
        {
            Destroy(Item);
            Item = null;
        }
        // CurrentSlot is set before the stats roll, and that roll also randomises the item type.
        GameObject ItemGenerated = Instantiate(ItemTemplate, transform.position, Quaternion.identity, ParentInventory.transform);
        ItemGenerated.GetComponent<InventoryItemScript>().CurrentSlot = this.gameObject;
        Item = ItemGenerated;
        ItemGenerated.GetComponent<InventoryItemScript>().RandomiseStatsNearPlayerLevel(true, 100, 50, 50, 50, 50);
    }

    public void RemoveCurrentItem()
    {
        if (Item != null)
        {
            // The item is only reparented and unreferenced; it is not destroyed.
            Item.transform.parent = (GameObject.FindGameObjectWithTag("unuseditems")).transform;
            Item = null;
        }
    }

    /// <summary>
    /// Accepts the held item when its type equals InventorySlotType or when the slot is misc (0).
    /// Sell slots (-3) are not accepted here, although AddItem takes them.
    /// </summary>
    public bool CanAddItem()
    {

        if (player.GetComponent<PlayerControl2d>().InventoryHoverItem != null)
        {
            //checks if item type is the same # as the inventory slot #
            if (InventorySlotType == player.GetComponent<PlayerControl2d>().InventoryHoverItem.GetComponent<InventoryItemScript>().ItemType || InventorySlotType == 0)
            {
                return true;
            }
            return false;
        }
        
        return false;
    }

    public bool AddItem()
    {
        if (player.GetComponent<PlayerControl2d>().InventoryHoverItem != null)
        {
            //checks if item type is the same # as the inventory slot #
            if (InventorySlotType == player.GetComponent<PlayerControl2d>().InventoryHoverItem.GetComponent<InventoryItemScript>().ItemType || InventorySlotType == 0 || InventorySlotType == -3)
            {
                // Swap: the current item is saved and detached, the held item is placed and
                // parented here, and only after RemoveInventoryHoverItem does the saved item
                // become the player's held item.
                GameObject PreviousItem = Item;
                RemoveCurrentItem();
                player.GetComponent<PlayerControl2d>().IsInventoryHoverItem = false;
                player.GetComponent<PlayerControl2d>().InventoryHoverItem.transform.position = this.gameObject.transform.position;
                Item = player.GetComponent<PlayerControl2d>().InventoryHoverItem;
                Item.transform.parent = this.gameObject.transform;
                player.GetComponent<PlayerControl2d>().RemoveInventoryHoverItem();
                if (PreviousItem != null)//the item that was here is picked up in exchange
                {
                    player.GetComponent<PlayerControl2d>().IsInventoryHoverItem = true;
                    player.GetComponent<PlayerControl2d>().InventoryHoverItem = PreviousItem;
                }
                return true;
            }
            return false;
        }
        return false;
    }

    public void OnPointerClick()
    {
        AddItem();

    }

    // Update is called once per frame
    void Update()
    {

        if (Item != null)
        {
            // Reasserted every frame, so the item's click and Drop handlers act on this slot.
            Item.GetComponent<InventoryItemScript>().CurrentSlot = this.gameObject;
        }

        // Shop stocking and selling both wait for IsPlayerSetup.
        if (player.GetComponent<PlayerControl2d>().IsPlayerSetup == true)
        {
            if (InventorySlotType == -2 && HasGeneratedShopItem == false)
            {
                GenerateShopItem();
                HasGeneratedShopItem = true;
            }

            // Destroy is deferred to the end of the frame, and the destroyed object then compares
            // equal to null, so a sold item is paid for once, on the frame it arrives.
            if (InventorySlotType == -3 && Item != null)
            {
                player.GetComponent<PlayerControl2d>().AddXPAndGold(0, Item.GetComponent<InventoryItemScript>().GoldValue);
                Destroy(Item);
            }
        }

        // For shop slots this restocks: after a purchase empties the slot, the flag resets and the
        // next frame after setup generates a new item.
        if (Item == null)
        {
            HasGeneratedShopItem = false;
        }
    }
}
