/*
 * Represents one item in the inventory UI. It holds an item type, level, tint, gold value and
 * per-element damage and defence stats, rolls those stats relative to the player's level, and
 * shows the matching texture on its RawImage. Stats come from a shop slot calling
 * RandomiseStatsNearPlayerLevel, from SetAttributes, or from Start when nothing set IsStatsSet
 * first. Each frame Update reprices the item, scales defences by the durability bar's
 * Health/MaxHealth ratio, and refreshes the stat panel while the item is hovered. Click handlers
 * move the item between its CurrentSlot and the player's held item, charging gold when it is taken
 * from a shop slot, and Drop turns it into a crate in the world.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static UnityEngine.UI.Image;

public class InventoryItemScript : MonoBehaviour
{
    /// <summary>
    /// -1 matches no case in Start's texture switch, so an item left at -1 keeps its prefab
    /// texture. Type 8 also exists: RandomiseItemType can roll it, and Update ties its durability
    /// bar to Oxygen.
    /// </summary>
    public int ItemType = -1;
    //Item Type = 1 Helmet
    //Item Type = 2 Chestplate
    //Item Type = 3 Pants
    //Item Type = 4 Boots
    //Item Type = 5 Gloves
    //Item Type = 6 Sword
    //Item Type = 7 Shield

    public int ItemLevel;
    public Color ItemColour;

    /// <summary>
    /// Recomputed in Update once GlobalManager is found; until then this serialized default is what
    /// shops charge and what sell slots pay.
    /// </summary>
    public int GoldValue = 10;

    public GameObject ItemCrateTemplate;
    public GameObject CurrentSlot;

    public GameObject DurabilityHealthbar;

    private GameObject GlobalManager;

    public Texture[] Textures;

    private bool DisplayInventoyStat;

    /// <summary>
    /// Flat bonus added to each element value rolled by RandomiseStatsNearPlayerLevel.
    /// </summary>
    private int MinimumItemStat = 2;

    private GameObject player;

    [Header("Defence Stats")]
    public float Defence;
    public float DefencePoison;
    public float DefenceIce;
    public float DefenceFire;
    public float DefenceLightning;

    /// <summary>
    /// Full-durability defence values. Update rebuilds the live Defence fields from these every
    /// frame, so any change meant to last must be written here.
    /// </summary>
    public float StartDefence;
    public float StartDefencePoison;
    public float StartDefenceIce;
    public float StartDefenceFire;
    public float StartDefenceLightning;

    [Header("Damage Stats")]
    public float Damage;
    public float DamagePoison;
    public float DamageIce;
    public float DamageFire;
    public float DamageLightning;

    [Header("Oxygen Stats")]
    public float Oxygen;
    public float StartOxygen;

    /// <summary>
    /// Inspector toggle: when ticked, the next Update rerolls the stats once and then clears it.
    /// </summary>
    [SerializeField]
    private bool DoStatRandom;
    [SerializeField]
    private bool IsStatsSet;//stats rolled or assigned before Start are kept

    /// <summary>
    /// Sets only the type and the physical damage and leaves every other stat as it is. Setting
    /// IsStatsSet stops Start from rolling over these values, so this must run before the item's
    /// Start.
    /// </summary>
    public void SetAttributes(int type, int d)
    {
        ItemType = type;
        Damage = d;
        IsStatsSet = true;
    }

    public void RandomiseItemType()
    {
        // The integer Range excludes its max, which gives types 1 to 8. Type n shows
        // Textures[n-1], so Textures needs at least eight entries.
        ItemType = Random.Range(1, 9);
        switch (ItemType)
        {
            case 1:
                GetComponent<RawImage>().texture = Textures[0];
                break;
            case 2:
                GetComponent<RawImage>().texture = Textures[1];
                break;
            case 3:
                GetComponent<RawImage>().texture = Textures[2];
                break;
            case 4:
                GetComponent<RawImage>().texture = Textures[3];
                break;
            case 5:
                GetComponent<RawImage>().texture = Textures[4];
                break;
            case 6:
                GetComponent<RawImage>().texture = Textures[5];
                break;
            case 7:
                GetComponent<RawImage>().texture = Textures[6];
                break;
            case 8:
                GetComponent<RawImage>().texture = Textures[7];
                break;
        }
    }

    /// <summary>
    /// Each chance is a percentage: 100 or more always enables the element, and 0 or less never
    /// does. Otherwise Range(0,100) yields 0 to 99, so a chance of 50 succeeds for 50 of the 100
    /// values. Each element is decided on its own, so several elements or none can end up enabled.
    /// </summary>
    public void RandomiseStatsNearPlayerLevel(bool IsRandomiseType, int PhysicalChance, int PoisonChance, int IceChance, int FireChance, int LightningChance)
    {
        bool bIsPhysical = false;
        bool bIsPoison = false;
        bool bIsIce = false;
        bool bIsFire = false;
        bool bIsLightning = false;
        if (PhysicalChance > 0)
        {
            if (PhysicalChance >= 100)
            {
                bIsPhysical = true;
            }
            else if (UnityEngine.Random.Range(0, 100) < PhysicalChance)
            {
                bIsPhysical = true;
            }
        }
        if (PoisonChance > 0)
        {
            if (PoisonChance >= 100)
            {
                bIsPoison = true;
            }
            else if (UnityEngine.Random.Range(0, 100) < PoisonChance)
            {
                bIsPoison = true;
            }
        }
        if (IceChance > 0)
        {
            if (IceChance >= 100)
            {
                bIsIce = true;
            }
            else if (UnityEngine.Random.Range(0, 100) < IceChance)
            {
                bIsIce = true;
            }
        }
        if (FireChance > 0)
        {
            if (FireChance >= 100)
            {
                bIsFire = true;
            }
            else if (UnityEngine.Random.Range(0, 100) < FireChance)
            {
                bIsFire = true;
            }
        }
        if (LightningChance > 0)
        {
            if (LightningChance >= 100)
            {
                bIsLightning = true;
            }
            else if (UnityEngine.Random.Range(0, 100) < LightningChance)
            {
                bIsLightning = true;
            }
        }

        if (IsRandomiseType)
        {
            RandomiseItemType();
        }

        // player is cached here as well, so this method works when it runs before Start, as it
        // does for items generated by a shop slot.
        player = GameObject.FindGameObjectWithTag("2dplayer");
        // The integer Range excludes its max: with PlayerLevel 5 the item level is 4 to 12, and it
        // is then clamped at 0.
        ItemLevel = UnityEngine.Random.Range(player.GetComponent<PlayerControl2d>().PlayerLevel - 1, player.GetComponent<PlayerControl2d>().PlayerLevel + 8);
        if (ItemLevel <= 0)
        {
            ItemLevel = 0;
        }

        int LevelDifferece = ItemLevel - player.GetComponent<PlayerControl2d>().PlayerLevel;


        float MinRange = 0;
        float MaxRange = 0;

        // Example: PlayerLevel 5 and ItemLevel 9 give LevelDifferece 4, MinRange 12 and MaxRange
        // 24. Each enabled stat is then Range(12,24) + 18 + 2, which lies between 32 and 44. When
        // LevelDifferece is 2 or less, MaxRange is not above MinRange.
        MinRange = (player.GetComponent<PlayerControl2d>().PlayerLevel + 1) * 2;
        MaxRange = (player.GetComponent<PlayerControl2d>().PlayerLevel + 1) * LevelDifferece;

        // All stats are cleared first, so any element not enabled on this roll ends at 0 and keeps
        // no value from an earlier roll.
        Damage = 0;
        DamagePoison = 0;
        DamageIce = 0;
        DamageFire = 0;
        DamageLightning = 0;

        Defence = 0;
        DefencePoison = 0;
        DefenceIce = 0;
        DefenceFire = 0;
        DefenceLightning = 0;

        if (bIsPhysical)
        {
            Damage = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsPoison)
        {
            DamagePoison = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsIce)
        {
            DamageIce = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsFire)
        {
            DamageFire = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsLightning)
        {
            DamageLightning = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }

        // Defence uses the same enabled elements as damage, but each value gets a separate roll.
        if (bIsPhysical)
        {
            Defence = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsPoison)
        {
            DefencePoison = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsIce)
        {
            DefenceIce = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsFire)
        {
            DefenceFire = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }
        if (bIsLightning)
        {
            DefenceLightning = UnityEngine.Random.Range(MinRange, MaxRange) + (ItemLevel * 2) + MinimumItemStat;
        }

        // Snapshots the fresh defences as the full-durability values that Update scales from.
        StartDefence = Defence;
        StartDefencePoison = DefencePoison;
        StartDefenceIce = DefenceIce;
        StartDefenceFire = DefenceFire;
        StartDefenceLightning = DefenceLightning;


        // The integer overload gives 500 to 1999.
        Oxygen = Random.Range(500, 2000);
        StartOxygen = Oxygen;
        IsStatsSet = true;
    }

    /// <summary>
    /// Rolls every damage and defence element uniformly between min and max, with an item level of
    /// PlayerLevel-4 to PlayerLevel+3. It reads the cached player, so Start or
    /// RandomiseStatsNearPlayerLevel must have run first, and it leaves IsStatsSet unchanged.
    /// </summary>
    public void RandomiseStatsWithinRange(float min, float max)
    {
        ItemLevel = UnityEngine.Random.Range(player.GetComponent<PlayerControl2d>().PlayerLevel - 4, player.GetComponent<PlayerControl2d>().PlayerLevel + 4);
        if (ItemLevel <= 0)
        {
            ItemLevel = 0;
        }

        Damage = UnityEngine.Random.Range(min, max);
        DamagePoison = UnityEngine.Random.Range(min, max);
        DamageIce = UnityEngine.Random.Range(min, max);
        DamageFire = UnityEngine.Random.Range(min, max);
        DamageLightning = UnityEngine.Random.Range(min, max);

        Defence = UnityEngine.Random.Range(min, max);
        DefencePoison = UnityEngine.Random.Range(min, max);
        DefenceIce = UnityEngine.Random.Range(min, max);
        DefenceFire = UnityEngine.Random.Range(min, max);
        DefenceLightning = UnityEngine.Random.Range(min, max);

        StartDefence = Defence;
        StartDefencePoison = DefencePoison;
        StartDefenceIce = DefenceIce;
        StartDefenceFire = DefenceFire;
        StartDefenceLightning = DefenceLightning;


        Oxygen = Random.Range(500, 2000);
        StartOxygen = Oxygen;
    }

    void Start()
    {
        // A new random tint is picked on every Start, whatever stats were preset; Update applies
        // it to the RawImage.
        ItemColour = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));

        // Snapshotting here keeps preset stats, from the prefab or from SetAttributes, as the
        // full-durability values. When stats are rolled further down, that roll takes its own
        // snapshot.
        StartOxygen = Oxygen;

        StartDefence = Defence;
        StartDefencePoison = DefencePoison;
        StartDefenceIce = DefenceIce;
        StartDefenceFire = DefenceFire;
        StartDefenceLightning = DefenceLightning;

        player = GameObject.FindGameObjectWithTag("2dplayer");
        if (!IsStatsSet)
        {
            ItemLevel = UnityEngine.Random.Range(player.GetComponent<PlayerControl2d>().PlayerLevel - 4, player.GetComponent<PlayerControl2d>().PlayerLevel + 4);
        }
        if (ItemLevel <= 0)
        {
            ItemLevel = 0;
        }


        // Uses the same mapping as RandomiseItemType: type n shows Textures[n-1], and any other
        // type leaves the texture alone.
        switch (ItemType)
        {
            case 1:
                GetComponent<RawImage>().texture = Textures[0];
                break;
            case 2:
                GetComponent<RawImage>().texture = Textures[1];
                break;
            case 3:
                GetComponent<RawImage>().texture = Textures[2];
                break;
            case 4:
                GetComponent<RawImage>().texture = Textures[3];
                break;
            case 5:
                GetComponent<RawImage>().texture = Textures[4];
                break;
            case 6:
                GetComponent<RawImage>().texture = Textures[5];
                break;
            case 7:
                GetComponent<RawImage>().texture = Textures[6];
                break;
            case 8:
                GetComponent<RawImage>().texture = Textures[7];
                break;
        }

        if (!IsStatsSet)
        {
            // Default roll: physical is always enabled, each other element has a 50% chance, and
            // the type is kept.
            RandomiseStatsNearPlayerLevel(false, 100, 50, 50, 50, 50);
        }
    }

    bool IsMouseOver()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }

    // Update is called once per frame
    void Update()
    {
        // GlobalManager is looked up lazily, and the frame that finds it skips repricing.
        if (GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }
        else
        {
            if (ItemType == 6 || ItemType == 7)
            {
                // Weapons and shields (6, 7) are priced on total damage. The cast truncates the
                // sum before the multiply, and the multiplier is floored: a damage total of 37.6
                // with multiplier 1.9 gives 37 * 1 = 37.
                GoldValue = (int)(Damage + DamagePoison + DamageIce + DamageFire + DamageLightning) * Mathf.FloorToInt(GlobalManager.GetComponent<GlobalManager>().ItemWorthMultiplier);
            }
            else
            {
                // Uses the current, durability-scaled defences, so a worn item is worth less.
                GoldValue = (int)(Defence + DefencePoison + DefenceIce + DefenceFire + DefenceLightning) * Mathf.FloorToInt(GlobalManager.GetComponent<GlobalManager>().ItemWorthMultiplier);
            }
        }

        GetComponent<RawImage>().color = ItemColour;

        // For type 8 the durability bar mirrors Oxygen, with StartOxygen as its maximum.
        if (ItemType == 8)
        {
            DurabilityHealthbar.GetComponent<HealthbarScript>().Health = Oxygen;
            DurabilityHealthbar.GetComponent<HealthbarScript>().MaxHealth = StartOxygen;
        }

        // Every item needs a DurabilityHealthbar with a HealthbarScript. For example, Health 500
        // of MaxHealth 1000 halves every defence relative to its start value. A MaxHealth of 0
        // makes the ratio non-finite.
        float OxyValue = DurabilityHealthbar.GetComponent<HealthbarScript>().Health/ DurabilityHealthbar.GetComponent<HealthbarScript>().MaxHealth;

        Defence = StartDefence * OxyValue;
        DefencePoison = StartDefencePoison * OxyValue;
        DefenceIce = StartDefenceIce * OxyValue;
        DefenceFire = StartDefenceFire * OxyValue;
        DefenceLightning = StartDefenceLightning * OxyValue;

        // Set by OnPointerEnter and cleared by OnPointerExit, so the stat panel is refreshed every
        // frame while the item is hovered.
        if (DisplayInventoyStat) 
        {
            player.GetComponent<PlayerControl2d>().DisplayInventoryStat(this.gameObject);

        }
        if (DoStatRandom)
        {
            RandomiseStatsNearPlayerLevel(false, 100, 50, 50, 50, 50);
            DoStatRandom = false;
        }

    }

    /// <summary>
    /// Spawns a crate 20 units left of the player, under the object tagged 2dScene, and links this
    /// item to it. The item object is not destroyed; it is moved far off-screen and stays
    /// referenced by the crate.
    /// </summary>
    public void Drop()
    {
        GameObject ItemSpawned = Instantiate(ItemCrateTemplate, new Vector3(player.transform.position.x - 20, player.transform.position.y, player.transform.position.z), Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);

        ItemSpawned.GetComponent<PhysicalItemScript>().Item = this.gameObject;
        transform.position = new Vector3(100000, 0);
        if (CurrentSlot.GetComponent<InventorySlotScript>().Item == this.gameObject)//its old slot may hold another item now
        {
            CurrentSlot.GetComponent<InventorySlotScript>().RemoveCurrentItem();
        }

    }

    /// <summary>
    /// If the player already holds an item, a click drops it into this item's slot when the slot
    /// accepts its type, and AddItem swaps this item into the player's hand. With nothing held, the
    /// click picks this item up.
    /// </summary>
    public void OnPointerClick()
    {
        bool PickUpItem = false;

        if (player.GetComponent<PlayerControl2d>().InventoryHoverItem != null)
        {
            if (CurrentSlot != null && CurrentSlot.GetComponent<InventorySlotScript>().CanAddItem())
            {
                //AddItem places the held item and hands this one to the player
                player.GetComponent<PlayerControl2d>().InventoryHoverItem.transform.position = this.gameObject.transform.position;
                CurrentSlot.GetComponent<InventorySlotScript>().AddItem();
            }
        }
        else
        {
            PickUpItem = true;
        }
        if (PickUpItem)
        {
            // Shop slots (-2) sell the item at its GoldValue at the moment of the click. With too
            // little gold nothing moves and the shortfall is logged.
            if (CurrentSlot.GetComponent<InventorySlotScript>().InventorySlotType == -2)
            {
                if (player.GetComponent<PlayerControl2d>().GetGold() >= GoldValue)
                {

                    // Gold is taken through AddXPAndGold with a negative amount before the item is
                    // handed over.
                    player.GetComponent<PlayerControl2d>().AddXPAndGold(0, -GoldValue);
                    player.GetComponent<PlayerControl2d>().IsInventoryHoverItem = true;
                    player.GetComponent<PlayerControl2d>().InventoryHoverItem = this.gameObject;
                    if (CurrentSlot != null)
                    {
                        // Emptying a shop slot lets that slot's Update clear HasGeneratedShopItem,
                        // so the slot stocks a new item on a following frame.
                        CurrentSlot.GetComponent<InventorySlotScript>().RemoveCurrentItem();
                    }
                }
                else
                {
                    Debug.Log("Not Enough gold to buy shop item, need " + (GoldValue - player.GetComponent<PlayerControl2d>().GetGold()) + " More");
                }

            }
            else
            {
                player.GetComponent<PlayerControl2d>().IsInventoryHoverItem = true;
                player.GetComponent<PlayerControl2d>().InventoryHoverItem = this.gameObject;
                if (CurrentSlot != null)
                {
                    CurrentSlot.GetComponent<InventorySlotScript>().RemoveCurrentItem();
                }
            }
        }


    }

    public void OnPointerEnter()
    {
        DisplayInventoyStat = true;

    }

    /// <summary>
    /// Hiding the panel here is needed because Update only ever shows it.
    /// </summary>
    public void OnPointerExit()
    {
        DisplayInventoyStat = false;
        player.GetComponent<PlayerControl2d>().HideInventoryStat();
    }
}
