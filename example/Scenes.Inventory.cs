using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// The inventory (tag "InventoryStuff", moved on screen by I): the armour and weapon boxes (item types 1-8),
    /// misc slots (0), shop slots (-2) with their refresh button, the sell slot (-3), the stat display, the
    /// item and crate prefabs, a loot crate on the surface and the ship's inventory panel.
    static void BuildInventory()
    {
        var inventory = Obj("InventoryStuff", Hud, V(10000, 0), "InventoryStuff");
        Obj("unuseditems", inventory, default, "unuseditems");
        var item = ItemPrefab();
        var slotTextures = Textures(9);

        GameObject Slot(string name, int type, Vector3 pos, string tag, params object[] fields)
        {
            var slot = Panel(name, inventory, pos, tag);
            var script = Add<InventorySlotScript>(slot, Fields("InventorySlotType", type, "Textures", slotTextures,
                "DisplayItem", Picture("DisplayItem", slot), fields));
            PointerEvents(slot, script, EventTriggerType.PointerClick);
            return slot;
        }

        // The boxes in item type order: 1 shield, 2 boots, 3 legs, 4 shirt, 5 helmet, 6 gun, 7 sword, 8 oxygen tank;
        // the player reads the armour and oxygen boxes, the weapon the gun and sword boxes.
        string[] boxes = { "BoxShield", "BoxBoots", "BoxLegs", "BoxShirt", "BoxHelmet", "BoxGun", "BoxSword", "BoxOxygen" };
        for (int i = 0; i < boxes.Length; i++)
            Set(i == 5 || i == 6 ? Weapon.GetComponent<WeaponScript2d>() : Pc, boxes[i], Slot(boxes[i], i + 1, V(-300, 300 - 70 * i), "InventoryBox"));
        for (int i = 0; i < 8; i++)
            Slot("InventorySlot" + (i + 1), 0, V(-150 + 70 * (i % 4), 300 - 70 * (i / 4)), "InventoryBox");
        for (int i = 0; i < 4; i++)
            Slot("ShopSlot" + (i + 1), -2, V(200 + 70 * i, 300), "ShopItemBox", "ItemTemplate", item, "ParentInventory", inventory);
        Slot("SellSlot", -3, V(200, 160), "ShopItemBox");
        var refresh = UiButton("ShopRefreshButton", inventory, "Refresh Shop", V(200, 230));
        Wire(refresh.GetComponent<Button>().onClick, Add<buttonscript>(refresh, "buttontype", 0), "ButtonFunction");

        var stats = Panel("InventoryStatDisplay", inventory);
        Add<InventoryStatReferences>(stats, Texts(stats, "ItemTypeText", "ItemDamageText", "ItemDurabilityText", "ItemGoldValueText"));
        Set(Pc, "InventoryStuff", inventory, "InventoryStatDisplay", stats);
        Set(ShipTrigger.GetComponent<SpaceshipTriggerScript>(), "InventoryStuff", inventory,
            "SpaceshipInventory", Panel("SpaceshipInventory", Hud, V(20000, 0)));

        Crate("LootCrate", Scene2d, V(400, 1490).normalized * 1540, 1, item);
    }

    /// The inventory item (RawImage, durability bar, pointer events) with the crate it drops as.
    static GameObject ItemPrefab()
    {
        var item = Picture("InventoryItem", null, default, "InventoryItem");
        var crate = Crate("ItemCrate", null, default, 0, item);
        var script = Add<InventoryItemScript>(item, "Textures", Textures(8), "ItemCrateTemplate", Prefab(crate),
            "DurabilityHealthbar", Bar("DurabilityBar", item, 100, 100, V(0, -30)));
        PointerEvents(item, script, EventTriggerType.PointerClick, EventTriggerType.PointerEnter, EventTriggerType.PointerExit);
        return Prefab(item);
    }

    /// A physical crate that falls to the floor: type 0 holds a dropped item, type 1 (loot) makes a new one.
    static GameObject Crate(string name, GameObject parent, Vector3 pos, int type, GameObject itemTemplate)
    {
        var crate = Sprite2d(name, parent, pos);
        Add<Rigidbody2D>(crate);
        Add<BoxCollider2D>(crate, "size", new Vector2(10, 10));
        Add<PhysicalItemScript>(crate, "PhysicalItemType", type, "ItemTemplate", itemTemplate, "ItemImage", Picture("ItemImage", crate, V(0, 20)),
            "ItemTypeText", Label("CrateItemTypeText", crate, "", V(0, 40)), "DamageText", Label("CrateDamageText", crate, "", V(0, 30)));
        return crate;
    }
}
