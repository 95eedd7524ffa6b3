// The inventory, played on the example's "SingleplayerScene" (galaxy seed 798): I opens it, hover shows
// an item's stats, clicks move items between slots, the loot crate, dropped crates, the shop and the sell slot.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Every test builds seed 798 through Game.Singleplayer, directly or via LootItem. The slot and
/// item-type numbers asserted here hold for that seed.
/// </summary>
public class InventoryTests
{
    [Fact]
    public void IOpensTheInventoryWhereHoverShowsAnItemsStatsAndRefreshRerollsTheShop()
    {
        Game.Singleplayer("798");
        Game.Key(KeyCode.I);
        // Opening the inventory pauses the game and brings InventoryStuff on screen. Closing it
        // restores time and parks the panel at x 10000.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new Vector3(1337, 540), Host.Find("InventoryStuff").transform.position);

        var helmet = Item(Slot("ShopSlot2"));
        Host.PointerEnter(helmet.gameObject);
        Host.Frame();
        Assert.True(Host.Find("InventoryStatDisplay").activeSelf);
        Assert.Equal("Item Type: Helmet (ItemLevel: " + helmet.ItemLevel + ")", Game.Text("ItemTypeText"));
        // StartsWith is used because more stat lines follow the defence line.
        Assert.StartsWith("Physical Defence: " + helmet.Defence + " / " + helmet.StartDefence, Game.Text("ItemDamageText"));
        Assert.Equal("Durability: 100 / 100", Game.Text("ItemDurabilityText"));
        Assert.True(helmet.GoldValue > 0);
        Assert.Equal("Gold Value: " + helmet.GoldValue, Game.Text("ItemGoldValueText"));
        // No frame passes before the check, so leaving the item must hide the display at once.
        Host.PointerExit(helmet.gameObject);
        Assert.False(Host.Find("InventoryStatDisplay").activeSelf);

        // Slot type -2 marks the shop slots.
        var shop = Host.All<InventorySlotScript>().Where(s => s.InventorySlotType == -2).ToArray();
        var before = shop.Select(s => s.Item).ToArray();
        Host.Click("ShopRefreshButton");
        Host.Frame();
        // Unity's == reports destroyed objects as null, so Assert.True(old == null) checks that
        // the old items were destroyed, which Assert.Null would not see.
        Assert.All(before, old => Assert.True(old == null));
        // Each restocked item must sit exactly on its slot's position.
        Assert.All(shop, s => Assert.True(s.Item != null && s.Item.transform.position == s.transform.position));
        Assert.Null(Slot("SellSlot").Item);

        Game.Key(KeyCode.I);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector3(10000, 0), Host.Find("InventoryStuff").transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ALootItemGoesOnlyIntoItsOwnBoxAndARightClickDropsItAsACrateThatGivesItBack()
    {
        var sword = LootItem();
        var pc = Game.One<PlayerControl2d>();
        Game.Key(KeyCode.I);
        Host.MousePosition = new Vector3(500, 500);
        Host.Click(sword.gameObject);
        Host.Frame();
        Assert.Same(sword.gameObject, pc.InventoryHoverItem);
        // A held item follows the mouse 150 units above it: a mouse at (500, 500) puts it at (500,
        // 650).
        Assert.Equal(new Vector3(500, 650), sword.transform.position);

        // The sword does not fit the shield box, so the click leaves it held and the box empty.
        Host.Click("BoxShield");
        Assert.Same(sword.gameObject, pc.InventoryHoverItem);
        Assert.Null(Slot("BoxShield").Item);
        Host.Click("BoxSword");
        Host.Frame();
        Assert.Same(sword.gameObject, Slot("BoxSword").Item);
        // Equipping hides the fist and tints the weapon sprite with the item's colour.
        Assert.False(Host.Find("Fist").activeSelf);
        Assert.Equal(sword.ItemColour, Host.Find("WeaponSprite").GetComponent<SpriteRenderer>().color);
        Host.PointerEnter(sword.gameObject);
        Host.Frame();
        Assert.StartsWith("Physical Damage: " + sword.Damage + "\nPoison Damage: ", Game.Text("ItemDamageText"));

        Host.Click(sword.gameObject);
        // Clicking the sword picks it back up, and the right press drops it as the single crate in
        // the scene, 15 to 25 units from the player.
        Host.PressMouse(1);
        Host.Frames(2);
        var crate = Host.All<PhysicalItemScript>().Single();
        Assert.Same(sword.gameObject, crate.Item);
        Assert.InRange(Vector3.Distance(Game.Player.transform.position, crate.transform.position), 15, 25);
        Assert.StartsWith("Item Type: Sword", crate.ItemTypeText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Null(pc.InventoryHoverItem);
        Assert.True(Host.Find("Fist").activeSelf);

        Game.Key(KeyCode.I);
        // The walk ends when the crate is destroyed, using Unity's null comparison. The sword must
        // then be back in a type 0 slot.
        Assert.True(Game.Walk(-1, () => crate == null));
        Assert.Contains(Host.All<InventorySlotScript>(), s => s.InventorySlotType == 0 && s.Item == sword.gameObject);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheShopSellsOnlyForEnoughGoldAndTheSellSlotPaysAnItemsValueOnce()
    {
        var loot = LootItem();
        Game.Key(KeyCode.I);
        var shield = Item(Slot("ShopSlot4"));
        Assert.Equal(1, shield.ItemType);
        Host.Click(shield.gameObject);
        // With no gold the purchase fails, the message quotes the full gold value, and the item
        // stays in its slot.
        Assert.Contains("Not Enough gold to buy shop item, need " + shield.GoldValue + " More", Host.Log);
        Assert.Same(shield.gameObject, Slot("ShopSlot4").Item);

        // The value is read before selling, since the sold item is destroyed.
        int value = loot.GoldValue;
        Host.Click(loot.gameObject);
        Host.Click("SellSlot");
        Host.Frames(3);
        Assert.True(loot == null);
        Assert.Equal("Gold: " + value, Game.Text("GoldText"));

        Host.Click(shield.gameObject);
        Host.Click("BoxShield");
        Host.Frames(3);
        // Buying costs exactly the shield's value, and the shop slot is restocked with a different
        // item.
        Assert.Equal("Gold: " + (value - shield.GoldValue), Game.Text("GoldText"));
        Assert.True(Slot("ShopSlot4").Item != null && Slot("ShopSlot4").Item != shield.gameObject);
        Assert.True(shield.Defence > 0);
        // The shield is the only armour worn, so the total defence equals its defence.
        Assert.Equal(shield.Defence, Game.One<PlayerControl2d>().TotalDefencePoints);
        Assert.Contains("Physical: " + shield.Defence, Game.Text("TotalDefenceText"));
        var worn = Host.Find("ShieldSprite");
        Assert.True(worn.activeSelf);
        Assert.Equal(shield.ItemColour, worn.GetComponent<SpriteRenderer>().color);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AHeldItemPutOnAnOccupiedSlotSwapsWithItsItem_ADroppedSwapLeavesTheSlotAlone()
    {
        Game.Singleplayer("798");
        var pc = Game.One<PlayerControl2d>();
        // FreeShop sets item worth to 0, so shop items can be taken without gold.
        Game.FreeShop();
        Game.Key(KeyCode.I);
        var (first, second) = (Slot("ShopSlot1").Item, Slot("ShopSlot2").Item);
        Host.Click(first);
        Host.Click("InventorySlot1");
        Host.Click(second);
        Host.Click("InventorySlot1");   // on the slot
        // Putting the held second item on the occupied slot places it and picks up the first item,
        // which is parked under "unuseditems".
        Assert.Equal((second, first), (Slot("InventorySlot1").Item, pc.InventoryHoverItem));
        Assert.Equal("unuseditems", first.transform.parent.name);
        Host.Frame();
        Host.Click(second);   // on the item in it
        Assert.Equal((first, second), (Slot("InventorySlot1").Item, pc.InventoryHoverItem));
        // The right press drops the held second item as a type 0 crate, while the slot keeps the
        // first item.
        Host.PressMouse(1);
        Host.Frames(2);
        Assert.Same(second, Host.All<PhysicalItemScript>().Single(c => c.PhysicalItemType == 0).Item);
        Assert.Same(first, Slot("InventorySlot1").Item);
        Assert.Empty(Host.Errors);
    }

    static InventorySlotScript Slot(string name) => Host.Find(name).GetComponent<InventorySlotScript>();
    static InventoryItemScript Item(InventorySlotScript slot) => slot.Item.GetComponent<InventoryItemScript>();

    /// Lands and walks right into the loot crate: its item (a sword with this seed) lands in a misc slot.
    static InventoryItemScript LootItem()
    {
        Game.Singleplayer("798");
        Game.Land();
        var crate = Host.Find("LootCrate");
        Assert.StartsWith("Item Type: Sword", crate.GetComponent<PhysicalItemScript>().ItemTypeText.GetComponent<UnityEngine.UI.Text>().text);
        string shown = crate.GetComponent<PhysicalItemScript>().DamageText.GetComponent<UnityEngine.UI.Text>().text;
        // A non-zero rolled damage makes the stats comparison at the end meaningful.
        Assert.NotEqual("Damage: 0", shown);
        Assert.True(Game.Walk(1, () => crate == null));
        // Single requires exactly one filled type 0 slot, the one the loot went into.
        var item = Item(Host.All<InventorySlotScript>().Single(s => s.InventorySlotType == 0 && s.Item != null));
        // Type 7 is the sword this seed's crate holds.
        Assert.Equal(7, item.ItemType);
        Assert.Equal(shown, "Damage: " + item.Damage);   // the item keeps the stats its crate rolled and showed
        return item;
    }

}
