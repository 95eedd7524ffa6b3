/*
 * Runs a 2D player character in a Unity scene, frame by frame. It reads keyboard and mouse input
 * to move, jump, toggle the inventory and build menu, place machines, use potions and switch
 * weapon slots. It applies gravity along a vector supplied by MainSceneManager and copies equipped
 * slot items onto on-body sprites and defence totals. It also tracks XP, level, gold and oxygen
 * text and resets the player on death. Update is the hub and calls ConsumableItemsUpdate,
 * SetLevelHealthbarLimits, Gravity, DieReset and CalculateDefencePoints in that order each frame.
 * Start must run first, because it looks up the scene objects and consumable slots that Update
 * uses without null checks.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Almost every GameObject field is an inspector reference that Update reads every frame, so a
/// missing reference throws there rather than at startup.
/// </summary>
public class PlayerControl2d : MonoBehaviour
{
    public float speed;
    /// <summary>
    /// Set true when Space makes the player jump and cleared by any 2D collision entry; while true,
    /// a second jump is refused and LightningStrike skips its first damage argument.
    /// </summary>
    bool hasjumped;
    /// <summary>
    /// Follows the sign of this frame's horizontal movement; when there is no input it keeps its
    /// last value, so the player stays facing the same way.
    /// </summary>
    public bool IsFaceRight= true;
    public bool isopeninventory;
    public GameObject InventoryStuff;
    public GameObject InventoryStatDisplay;
    /// <summary>
    /// Seconds left before the stat panel is hidden. DisplayInventoryStat sets it to 5,
    /// HideInventoryStat sets it to 0, and Update subtracts deltaTime each frame.
    /// </summary>
    float statdisplaytimeout;
    GameObject SceneObject2d;
    public GameObject GlobalManager;
    public GameObject CurrentPlanetStorageController;
    public GameObject PressEUIObject;
    /// <summary>
    /// Read every frame to show or hide PressEUIObject.
    /// </summary>
    public bool ShowPressEText;
    public GameObject InventoryHoverItem;
    /// <summary>
    /// Only while this is true and InventoryHoverItem is set does Update move the item to follow
    /// the mouse, 150 pixels above it.
    /// </summary>
    public bool IsInventoryHoverItem;
    /// <summary>
    /// Kept at 0 or 1 by the wrap checks in Update; keys 1 and 2 select these two values.
    /// </summary>
    public int CurrentWeaponSlot = 0;

    [Header("Armour and Defense")]
    public float ArmourLimit = 1000f;
    public GameObject Healthbar;
    public GameObject StartPosition;

    public GameObject WalkStickMan;

    public GameObject BoxHelmet;
    public GameObject PlayerHelmetDisplaySprite;

    public GameObject BoxShirt;
    public GameObject PlayerShirtDisplaySprite;

    public GameObject BoxLegs;
    public GameObject PlayerLegsDisplaySprite;

    public GameObject BoxBoots;
    public GameObject PlayerBootsDisplaySprite;

    public GameObject BoxOxygen;
    public GameObject PlayerOxygenDisplaySprite;

    public GameObject BoxShield;
    public GameObject PlayerShieldDisplaySprite;
    /// <summary>
    /// True only while the right mouse button is held after being pressed with a shield equipped;
    /// Update forces it false whenever the shield slot is empty.
    /// </summary>
    public bool IsShielding = false;
    public GameObject ArmourStuff;

    [SerializeField] GameObject BuildMenuUI;
    /// <summary>
    /// Indexed by CurrentlySelectedMachine when a machine is placed; its length sets the wrap range
    /// for that index.
    /// </summary>
    [SerializeField] GameObject[] MachineTemplates;
    /// <summary>
    /// Cursor previews for the machines, indexed the same way as MachineTemplates, so the two
    /// arrays are expected to line up entry for entry.
    /// </summary>
    [SerializeField] GameObject[] MachineTemplatesMouseVisual;
    [Header("Automation Build Mode Stuff")]
    public GameObject TempBuildNode;
    public bool IsBuildMode;
    public bool ShowBuildUI;
    /// <summary>
    /// Wrapped into 0..MachineTemplates.Length-1 every frame, so setting it one past either end
    /// cycles to the other end.
    /// </summary>
    public int CurrentlySelectedMachine=0;
    /// <summary>
    /// Recomputed each frame from the current planet's habitability square; when there is no planet
    /// controller, the flags keep their previous values.
    /// </summary>
    bool CanBuildEnergy;
    bool CanBuildMetal;
    bool CanBuildIce;
    [SerializeField] GameObject EnergyMineButton;
    [SerializeField] GameObject CantEnergyMineOverlay;
    [SerializeField] GameObject MetalMineButton;
    [SerializeField] GameObject CantMetalMineOverlay;
    [SerializeField] GameObject IceMineButton;
    [SerializeField] GameObject CantIceMineOverlay;
    
    public float TotalDefencePoints;
    public float TotalDefencePoison;
    public float TotalDefenceIce;
    public float TotalDefenceFire;
    public float TotalDefenceLightning;
    public GameObject TotalDefenceText;


    public int PlayerLevel;
    /// <summary>
    /// XP needed for each level. Levels are linear: level = floor(PlayerXP / 1000).
    /// </summary>
    float XPToLevelUp = 1000f;
    public float PlayerXP;
    public GameObject XPHealthBar;
    public GameObject PlayerLevelText;
    public GameObject XPCollectableTemplate;

    public GameObject PoisonBuildupBar;
    public GameObject IceBuildupBar;
    public GameObject FireBuildupBar;
    public GameObject LightningBuildupBar;

    public GameObject LightningObject;
    public GameObject FireObject;
    public GameObject PoisonObject;
    public GameObject IceObject;

    GameObject MainSceneObject;
    public GameObject SpaceshipObject;
    public GameObject HealthbarUITextGameObject;


    public GameObject OxygenBar;
    public GameObject UIOxygenText;
    /// <summary>
    /// Built in Update only while the player is outside the ship, so inside the ship the last text
    /// stays. DisplayInventoryStat also shows it for oxygen tank items.
    /// </summary>
    string oxygentext;

    /// <summary>
    /// When false, Update skips Gravity entirely, including the rotation toward the gravity vector.
    /// </summary>
    [SerializeField] bool isgravity=true;

    /// <summary>
    /// Becomes true at the very end of the first Update that finishes without throwing.
    /// </summary>
    public bool IsPlayerSetup= false;

    //GOLD

    [SerializeField] int gold;

    /// <summary>
    /// Returns the stored amount. Update clamps negative values to 0 each frame, so a value read
    /// between an AddXPAndGold call and the next Update can be negative.
    /// </summary>
    public int GetGold()
    {
        return gold;
    }

    [SerializeField] GameObject GoldTextGameobject;

    //GOLD END

    [Header("Consumable Items")]
    //Consumable Items
    [SerializeField] GameObject PotionCooldownBar;
    /// <summary>
    /// Index into AllConsumableSlots. Q cycles it, and the F key checks it against 0 for health
    /// potions and 1 for status cure potions.
    /// </summary>
    [SerializeField] int CurrentSelectedConsumable;
    [SerializeField] int HealthPotions;
    [SerializeField] int StatusCurePotions;
    /// <summary>
    /// Filled in Start from objects tagged ConsumableSlot. Slot 0 shows the health potion count and
    /// slot 1 the status cure count, so at least two must exist or ConsumableItemsUpdate throws.
    /// </summary>
    GameObject[] AllConsumableSlots;

    /// <summary>
    /// Refilling PotionCooldownBar to 100 is what blocks the next potion, because F only works
    /// while that bar's Health is at or below zero. The poison buildup bar is also given -45
    /// through Damage.
    /// </summary>
    void DealPotionSideEffects()
    {
        PotionCooldownBar.GetComponent<HealthbarScript>().Health = 100f;
        PoisonBuildupBar.GetComponent<HealthbarScript>().Damage(-45f, 0);
    }

    /// <summary>
    /// Runs once per frame from Update. It clamps the potion counts, moves the selection highlight,
    /// shows or hides the cooldown bar, refreshes the counts and handles Q and F.
    /// </summary>
    void ConsumableItemsUpdate()
    {
        // Counts below zero are pulled back to zero, so the text never shows a negative number.
        if (HealthPotions <= 0)
        {
            HealthPotions = 0;
        }
        if (StatusCurePotions <= 0)
        {
            StatusCurePotions = 0;
        }

        //Selecting Which Consumable Item is selected!

        int i = 0;
        

        // Exactly one slot, the one at CurrentSelectedConsumable, has its highlight turned on; the
        // rest are turned off.
        for (i = 0;i<AllConsumableSlots.Length;i++)
        {
            if (i != CurrentSelectedConsumable)
            {
                AllConsumableSlots[i].GetComponent<ConsumableSlotReferences>().ConsumableHighlightedVisual.SetActive(false);
            }
            else AllConsumableSlots[i].GetComponent<ConsumableSlotReferences>().ConsumableHighlightedVisual.SetActive(true);
        }

        // The cooldown bar is hidden by scaling it to zero once its Health has run out, and shown
        // at full scale while the cooldown is still running.
        if (PotionCooldownBar.GetComponent<HealthbarScript>().Health <= 0f)
        {
            PotionCooldownBar.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else PotionCooldownBar.transform.localScale = new Vector3(1f, 1f, 1f);

        // Q steps forward and wraps: with two slots the index goes 0, 1, 0.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            if (CurrentSelectedConsumable + 1 < AllConsumableSlots.Length)
            {
                CurrentSelectedConsumable++;
            }
            else CurrentSelectedConsumable = 0;
        }

        //UPDATING THE AMOUNT!
        AllConsumableSlots[0].GetComponent<ConsumableSlotReferences>().QuantityText.GetComponent<Text>().text = "X " + HealthPotions;
        // Fixed indices: this line needs a second slot to exist.
        AllConsumableSlots[1].GetComponent<ConsumableSlotReferences>().QuantityText.GetComponent<Text>().text = "X " + StatusCurePotions;

        //USE ITEM CONSUMABLE---------
        if (Input.GetKeyDown(KeyCode.F))
        {
            //Health Potions

            if (CurrentSelectedConsumable == 0 && PotionCooldownBar.GetComponent<HealthbarScript>().Health <= 0f)
            {
                // A potion is used only if one is left; otherwise F does nothing and no side
                // effects apply.
                if (HealthPotions > 0)
                {
                    HealthPotions--;
                    Debug.Log("Heal Effect");
                    // Passes minus half of MaxHealth; with MaxHealth 140 the call is
                    // DamageNoResistance(-70).
                    Healthbar.GetComponent<HealthbarScript>().DamageNoResistance(-Healthbar.GetComponent<HealthbarScript>().MaxHealth / 2);
                    DealPotionSideEffects();
                }
            }

            //Status Cure Potions

            if (CurrentSelectedConsumable == 1 && PotionCooldownBar.GetComponent<HealthbarScript>().Health <= 0f)
            {
                if (StatusCurePotions > 0)
                {
                    StatusCurePotions--;
                    Debug.Log("Status Cure Effect");
                    // Uses the same five-argument overload as LightningStrike: zero for the first
                    // argument and -99999 for the other four.
                    Healthbar.GetComponent<HealthbarScript>().DamageNoResistance(0f, -99999f, -99999f, -99999f, -99999f);
                    DealPotionSideEffects();
                }
            }
        }
    }

    /// <summary>
    /// Turns on LightningObject, which only DieReset turns off. While hasjumped is true the first
    /// damage argument is replaced by 0, so only firedamage (the fourth argument) is passed.
    /// </summary>
    public void LightningStrike(float damage, float firedamage)
    {
        LightningObject.SetActive(true);
        if (!hasjumped)
        {
            Healthbar.GetComponent<HealthbarScript>().DamageNoResistance(damage, 0f, 0f, firedamage, 0f);
        }
        else Healthbar.GetComponent<HealthbarScript>().DamageNoResistance(0f, 0f, 0f, firedamage, 0f);
    }

    /// <summary>
    /// Looks up the scene manager and the 2D scene root by tag, unlocks the cursor and collects the
    /// consumable slots. Update depends on all of these.
    /// </summary>
    void Start()
    {
        SceneObject2d = GameObject.FindGameObjectWithTag("2dScene");
        MainSceneObject = GameObject.FindGameObjectWithTag("MainSceneManager");

        Cursor.lockState = CursorLockMode.None;
        AllConsumableSlots = GameObject.FindGameObjectsWithTag("ConsumableSlot");

    }



    /// <summary>
    /// Clears the held item reference without calling Drop on it.
    /// </summary>
    public void RemoveInventoryHoverItem()
    {
        InventoryHoverItem = null;
        IsInventoryHoverItem = false;
    }

    /// <summary>
    /// Calls Drop on the held item before clearing the reference, so InventoryHoverItem must be
    /// non-null; Update checks this before calling.
    /// </summary>
    public void DropInventoryHoverItem()
    {
        InventoryHoverItem.GetComponent<InventoryItemScript>().Drop();
        InventoryHoverItem = null;
        IsInventoryHoverItem = false;
    }

    /// <summary>
    /// Shows the stat panel for 5 seconds. Type codes 1 to 8 map to display names, and any other
    /// code shows "Null".
    /// </summary>
    public void DisplayInventoryStat(GameObject Item)
    {

        statdisplaytimeout = 5f;
        InventoryStatDisplay.SetActive(true);

        //ITEM TYPE
        string itemtype="Null";

        switch (Item.GetComponent<InventoryItemScript>().ItemType)
        {
            case 1: itemtype = "Shield";
                break;
            case 2: itemtype = "Boots";
                break;
            case 3: itemtype = "Legs";
                break;
            case 4: itemtype = "Shirt";
                break;
            case 5: itemtype = "Helmet";
                break;
            case 6: itemtype = "Gun";
                break;
            case 7: itemtype = "Sword";
                break;
            case 8: itemtype = "Oxygen Tank";
                break;
        }

        // The level comes from the item; the panel is repositioned by Update to sit 250 pixels
        // above the mouse.
        InventoryStatDisplay.GetComponent<InventoryStatReferences>().ItemTypeText.GetComponent<Text>().text = "Item Type: " + itemtype + " (ItemLevel: " + Item.GetComponent<InventoryItemScript>().ItemLevel + ")";

        // Types 1 to 5 show current/start values for the five defences; type 8 reuses the oxygen
        // text built in Update; every other type, including 6, 7 and unknown codes, shows the five
        // damage values.
        if (Item.GetComponent<InventoryItemScript>().ItemType == 1 || Item.GetComponent<InventoryItemScript>().ItemType == 2 || Item.GetComponent<InventoryItemScript>().ItemType == 3 || Item.GetComponent<InventoryItemScript>().ItemType == 4 || Item.GetComponent<InventoryItemScript>().ItemType == 5)
        {
            string defencetext = "Physical Defence: "+Item.GetComponent<InventoryItemScript>().Defence+" / "+Item.GetComponent<InventoryItemScript>().StartDefence;
            defencetext += "\nPoison Defence: " + Item.GetComponent<InventoryItemScript>().DefencePoison + " / " + Item.GetComponent<InventoryItemScript>().StartDefencePoison;
            defencetext += "\nIce Defence: " + Item.GetComponent<InventoryItemScript>().DefenceIce + " / " + Item.GetComponent<InventoryItemScript>().StartDefenceIce;
            defencetext += "\nFire Defence: " + Item.GetComponent<InventoryItemScript>().DefenceFire + " / " + Item.GetComponent<InventoryItemScript>().StartDefenceFire;
            defencetext += "\nLightning Defence: " + Item.GetComponent<InventoryItemScript>().DefenceLightning + " / " + Item.GetComponent<InventoryItemScript>().StartDefenceLightning;

            InventoryStatDisplay.GetComponent<InventoryStatReferences>().ItemDamageText.GetComponent<Text>().text = defencetext;
        }
        else if (Item.GetComponent<InventoryItemScript>().ItemType == 8)
        {
            InventoryStatDisplay.GetComponent<InventoryStatReferences>().ItemDamageText.GetComponent<Text>().text = oxygentext;
        }
        else
        {
            string damagetext = "Physical Damage: " + Item.GetComponent<InventoryItemScript>().Damage;
            damagetext += "\nPoison Damage: " + Item.GetComponent<InventoryItemScript>().DamagePoison;
            damagetext += "\nIce Damage: " + Item.GetComponent<InventoryItemScript>().DamageIce;
            damagetext += "\nFire Damage: " + Item.GetComponent<InventoryItemScript>().DamageFire;
            damagetext += "\nLightning Damage: " + Item.GetComponent<InventoryItemScript>().DamageLightning;

            InventoryStatDisplay.GetComponent<InventoryStatReferences>().ItemDamageText.GetComponent<Text>().text = damagetext;
        }
        
        // Durability is read from the item's own durability bar as Health / MaxHealth.
        InventoryStatDisplay.GetComponent<InventoryStatReferences>().ItemDurabilityText.GetComponent<Text>().text = "Durability: " + Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().Health + " / " + Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().MaxHealth;
        InventoryStatDisplay.GetComponent<InventoryStatReferences>().ItemGoldValueText.GetComponent<Text>().text = "Gold Value: " + Item.GetComponent<InventoryItemScript>().GoldValue;
    }
    /// <summary>
    /// Zeroing the timeout keeps the panel hidden, because Update hides it whenever the timeout is
    /// at or below zero.
    /// </summary>
    public void HideInventoryStat()
    {

        statdisplaytimeout = 0f;
        InventoryStatDisplay.SetActive(false);
    }

    /// <summary>
    /// Sums five stats over the helmet, shirt, legs, boots and shield slots; the oxygen slot is not
    /// counted and empty slots add nothing. Update calls it at the end of every frame, so the
    /// totals always reflect the current equipment.
    /// </summary>
    void CalculateDefencePoints()
    {
        //cal total defence
        TotalDefencePoints = 0f;

        //HELMET
        if (BoxHelmet.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoints += BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Defence;
        }

        //SHIRT
        if (BoxShirt.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoints += BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Defence;
        }

        //LEGGINGS
        if (BoxLegs.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoints += BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Defence;
        }

        //Boots
        if (BoxBoots.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoints += BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Defence;
        }
        //Shield
        if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoints += BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Defence;
        }
        
        //cal total POISON
        TotalDefencePoison = 0f;

        //HELMET
        if (BoxHelmet.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoison += BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefencePoison;
        }

        //SHIRT
        if (BoxShirt.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoison += BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefencePoison;
        }

        //LEGGINGS
        if (BoxLegs.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoison += BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefencePoison;
        }

        //Boots
        if (BoxBoots.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoison += BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefencePoison;
        }
        //Shield
        if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefencePoison += BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefencePoison;
        }

        //cal total ICE
        TotalDefenceIce = 0f;

        //HELMET
        if (BoxHelmet.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceIce += BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceIce;
        }

        //SHIRT
        if (BoxShirt.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceIce += BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceIce;
        }

        //LEGGINGS
        if (BoxLegs.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceIce += BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceIce;
        }

        //Boots
        if (BoxBoots.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceIce += BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceIce;
        }
        //Shield
        if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceIce += BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceIce;
        }

        //cal total FIRE
        TotalDefenceFire = 0f;

        //HELMET
        if (BoxHelmet.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceFire += BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceFire;
        }

        //SHIRT
        if (BoxShirt.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceFire += BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceFire;
        }

        //LEGGINGS
        if (BoxLegs.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceFire += BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceFire;
        }

        //Boots
        if (BoxBoots.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceFire += BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceFire;
        }
        //Shield
        if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceFire += BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceFire;
        }

        //cal total LIGHTNING
        TotalDefenceLightning = 0f;

        //HELMET
        if (BoxHelmet.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceLightning += BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceLightning;
        }

        //SHIRT
        if (BoxShirt.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceLightning += BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceLightning;
        }

        //LEGGINGS
        if (BoxLegs.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceLightning += BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceLightning;
        }

        //Boots
        if (BoxBoots.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceLightning += BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceLightning;
        }
        //Shield
        if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
        {
            TotalDefenceLightning += BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DefenceLightning;
        }

        // The headline total adds all five categories. For example, a helmet with 10 physical and
        // 5 poison defence alone gives "Total Defence: 15 / 1000".
        string defencesummary = "Total Defence: " + (TotalDefencePoints + TotalDefencePoison + TotalDefenceIce + TotalDefenceFire + TotalDefenceLightning) + " / " + ArmourLimit;
        defencesummary += "\nPhysical: " + TotalDefencePoints;
        defencesummary += "\nPoison: " + TotalDefencePoison;
        defencesummary += "\nIce: " + TotalDefenceIce;
        defencesummary += "\nFire: " + TotalDefenceFire;
        defencesummary += "\nLightning: " + TotalDefenceLightning;

        TotalDefenceText.GetComponent<Text>().text = defencesummary;
        
    }
    

    /// <summary>
    /// Called from Update when health reaches zero. It refills the potions to 20 and 10, restores
    /// full health and halves XP and gold, rounding gold down (5 becomes 2). It also removes old
    /// drops, spawns one new drop and clears all four status buildups.
    /// </summary>
    void DieReset()
    {
        HealthPotions = 20;
        StatusCurePotions = 10;
        LightningObject.SetActive(false);
        Healthbar.GetComponent<HealthbarScript>().Health = Healthbar.GetComponent<HealthbarScript>().MaxHealth;
        PlayerXP /= 2f;
        gold /= 2;

        // Earlier drops are destroyed before the new one is made, so this death leaves only the
        // new drop carrying its XP and gold.
        GameObject[] allcollectables1 = GameObject.FindGameObjectsWithTag("XPCollectable");
        foreach (GameObject item in allcollectables1)
        {
            Destroy(item);
        }

        // The position is captured before any teleport, so the drop appears where the player died
        // and not at the start point.
        Vector3 currentpos = GetComponent<Transform>().position;

        // Inside the ship the player is not moved; outside it, the player is placed at
        // StartPosition.
        if (!MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
        {
            GetComponent<Transform>().position = StartPosition.transform.position;
        }
        // The drop holds the halved values, matching the amounts the player keeps.
        GameObject collect1 = Instantiate(XPCollectableTemplate, currentpos, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
        collect1.GetComponent<SimpleCollectableScript>().XPAmount = PlayerXP;
        collect1.GetComponent<SimpleCollectableScript>().GoldAmount = gold;

        PoisonBuildupBar.GetComponent<HealthbarScript>().Health = 0f;
        IceBuildupBar.GetComponent<HealthbarScript>().Health = 0f;
        FireBuildupBar.GetComponent<HealthbarScript>().Health = 0f;
        LightningBuildupBar.GetComponent<HealthbarScript>().Health = 0f;
    }

    /// <summary>
    /// No clamping here; negative results are pulled back to zero by Update on the next frame.
    /// </summary>
    public void AddXPAndGold(float XPIn, int goldIN)
    {
        PlayerXP += XPIn;
        gold += goldIN;
    }

    /// <summary>
    /// Rotates the player so transform.up matches the manager's gravity vector. Outside the ship it
    /// pushes along the opposite direction, so the vector points away from the ground.
    /// </summary>
    void Gravity()
    { 
        transform.up = MainSceneObject.GetComponent<MainSceneManager>().GetGravityVector(transform.position);

        if (!MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
        {
            // The force is 5000 multiplied by deltaTime and applied every frame. With timeScale at
            // 0 (menus open) deltaTime is 0, so no force is applied.
            GetComponent<Rigidbody2D>().AddForce(-1 * MainSceneObject.GetComponent<MainSceneManager>().GetGravityVector(transform.position) * 5000f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Sets MaxHealth to PlayerLevel * 20 + 100 on the health bar and all four buildup bars; level
    /// 3 gives 160.
    /// </summary>
    void SetLevelHealthbarLimits()
    {
        Healthbar.GetComponent<HealthbarScript>().MaxHealth = PlayerLevel * 20 + 100;
        PoisonBuildupBar.GetComponent<HealthbarScript>().MaxHealth = PlayerLevel * 20 + 100;
        IceBuildupBar.GetComponent<HealthbarScript>().MaxHealth = PlayerLevel * 20 + 100;
        FireBuildupBar.GetComponent<HealthbarScript>().MaxHealth = PlayerLevel * 20 + 100;
        LightningBuildupBar.GetComponent<HealthbarScript>().MaxHealth = PlayerLevel * 20 + 100;

        HealthbarUITextGameObject.GetComponent<Text>().text = Healthbar.GetComponent<HealthbarScript>().Health + " / " + Healthbar.GetComponent<HealthbarScript>().MaxHealth;
    }

    /// <summary>
    /// ShowBuildUI must be cleared together with setting IsBuildMode, because an open build menu
    /// forces IsBuildMode back to false on the next frame.
    /// </summary>
    public void SetBuildModeOnButton()
    {
        ShowBuildUI = false;
        IsBuildMode = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Looked up lazily, because the pause check later in Update reads GlobalManager every
        // frame.
        if(GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }

        if (CurrentPlanetStorageController == null)
        {
            // When several objects carry the tag, the loop keeps the last one returned.
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("PlanetStorageController"))
            {
                CurrentPlanetStorageController = item;
            }
        }

        GoldTextGameobject.GetComponent<Text>().text = "Gold: " + gold;
        // Clamped after the text is written, so a negative value can appear in the text for one
        // frame.
        if (gold <= 0)
        {
            gold = 0;
        }

        //building stuff
        if (Input.GetKeyDown(KeyCode.X))
        {
            // X leaves placement mode whatever the planet square is.
            IsBuildMode = false;
        }

        if (MainSceneObject != null)
        {
            // All build permissions below depend on the current planet controller; without one,
            // the menu state and the Can flags are left unchanged.
            if (MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController != null)
            {
                // Squares 3, 6 and 9 close the build menu and block placement; on any other
                // square, Z toggles the menu.
                if(MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 3 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 6 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9)
                {
                    ShowBuildUI = false;
                    IsBuildMode = false;
                }
                else
                {
				    if (Input.GetKeyDown(KeyCode.Z))
				    {
				        ShowBuildUI = !ShowBuildUI;
				    }
                }
				// Applied every frame, so the menu always matches ShowBuildUI.
				BuildMenuUI.SetActive(ShowBuildUI);
			
				if(ShowBuildUI)
				{
					// While the menu is open, placement mode is cancelled; clicks therefore cannot
					// place machines through the menu.
					IsBuildMode = false;
				}
				
                //can build on what?  
			
			    //energy
				if(MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 1 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 2)
				{
				    // Energy is allowed on squares 1 and 2, ice on 1, 4 and 7, and metal on 2, 5
				    // and 8. So square 1 allows energy and ice, square 5 allows only metal, and
				    // squares 3, 6 and 9 allow nothing.
				    CanBuildEnergy = true;
				}
				else
				{
                    CanBuildEnergy = false;
				}
				
				//ICE
				if(MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 1 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 4 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7)
				{
				    CanBuildIce = true;
				}
				else
				{
                    CanBuildIce = false;
				}
				
				//Metal
                if(MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 2 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 5 || MainSceneObject.GetComponent<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 8)
				{
				    CanBuildMetal = true;
				}
				else
				{
                    CanBuildMetal = false;
				}
				
			}
		}
		
		// Each resource shows either its button or its "can't build" overlay, never both.
		if(CanBuildEnergy)
		{
		    EnergyMineButton.SetActive(true);
		    CantEnergyMineOverlay.SetActive(false);
		}
		else
		{
		    EnergyMineButton.SetActive(false);
		    CantEnergyMineOverlay.SetActive(true);
		}
		
		if(CanBuildMetal)
		{
		    MetalMineButton.SetActive(true);
		    CantMetalMineOverlay.SetActive(false);
		}
		else
		{
		    MetalMineButton.SetActive(false);
		    CantMetalMineOverlay.SetActive(true);
		}
		
		if(CanBuildIce)
		{
		    IceMineButton.SetActive(true);
		    CantIceMineOverlay.SetActive(false);
		}
		else
		{
		    IceMineButton.SetActive(false);
		    CantIceMineOverlay.SetActive(true);
		}
        //end of building stuff

        ConsumableItemsUpdate();

        // PlayerLevel is updated further down in this Update, so these limits use the level from
        // the previous frame.
        SetLevelHealthbarLimits();
        
        if(isgravity)
        Gravity();
        // The spaceship object is visible exactly while the player is inside it.
        SpaceshipObject.SetActive(MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip); 

        float movementX = Input.GetAxis("Horizontal");
        float movementY = Input.GetAxis("Vertical");

        // Scaling by deltaTime * 60 makes one frame at 60 fps move one axis unit; at 30 fps
        // (deltaTime 1/30) the multiplier is 2.
        movementX *= Time.deltaTime * 60;
        movementY *= Time.deltaTime * 60;

        // High wind moves the player along local x at 50 units per second times IsHighWindInt.
        // When z is exactly 180, local x points the other way in world space, so the sign is
        // flipped to keep the push in the same world direction.
        if (MainSceneObject.GetComponent<MainSceneManager>().IsHighWindInt != 0)
        {
            if(transform.rotation.eulerAngles.z == 180f)
            {
            GetComponent<Transform>().Translate(new Vector3(-50f * Time.deltaTime * MainSceneObject.GetComponent<MainSceneManager>().IsHighWindInt, 0, 0), Space.Self);
            }
            else GetComponent<Transform>().Translate(new Vector3(50f * Time.deltaTime * MainSceneObject.GetComponent<MainSceneManager>().IsHighWindInt, 0, 0), Space.Self);
        }

        // Full ice buildup cuts movement to a tenth; the sign is kept, so facing and walk
        // animation still respond.
        if (IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete)
        {
            movementX *= 0.1f;
            movementY *= 0.1f;
        }

        //player set to right or left position when in standard 2d camera mode
        if (!MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
        {
            if (transform.rotation.eulerAngles.z == 180f)
            {
                // The same flip at z = 180 as the wind makes left input move left in world space.
                GetComponent<Transform>().Translate(new Vector3(-movementX * speed, 0, 0), Space.Self);
            }
            else GetComponent<Transform>().Translate(new Vector3(movementX * speed, 0, 0), Space.Self);
        }
        else
        {
            Vector3 currentposition = transform.position;
            // Inside the ship, distance from the world origin decides what happens. At 1700 or
            // less the player leaves the ship. Above 1700 and below 4000 the player flies, with x
            // at 20 times speed and y at 10 times. At 4000 or more, ChangeMapScene is called and
            // the player is moved back toward the origin.
            if (currentposition.magnitude > 1700f)
            {
            if (currentposition.magnitude < 4000f)
                {
                    GetComponent<Transform>().Translate(new Vector3(movementX * speed*20, movementY * speed * 10, 0), Space.Self);
                }
            else
                {
                    GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalManager>().ChangeMapScene();
                    // Moves 100 units along -up in world space, pulling the ship back inside the
                    // 4000 boundary.
                    GetComponent<Transform>().Translate(transform.up * -100f, Space.World);
                }
            }
            else
            {
                // Leaving the ship also moves the player 100 units along +up; the two -1 factors
                // cancel.
                MainSceneObject.GetComponent<MainSceneManager>().SetIsInSpaceship(false);
                GetComponent<Transform>().Translate(transform.up * -1f * -100f, Space.World);
            }
        }

        if (BoxOxygen.GetComponent<InventorySlotScript>().Item != null)
        {
            float oxygenseconds = 0f;
            // Remaining seconds are oxygen divided by the depletion rate. For example, 150 oxygen
            // at rate 1 is 150 seconds, shown as 2 minutes and 30 seconds; minutes are truncated
            // by the int cast.
            oxygenseconds = BoxOxygen.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Oxygen / MainSceneObject.GetComponent<MainSceneManager>().OxygenDepletionRate;

            float min = (int)(oxygenseconds / 60);
            float seconds = oxygenseconds % 60;

            if (!MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
            {
                oxygentext = "Oxygen Mins: " + min + " Seconds: " + seconds + "\n" + BoxOxygen.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Oxygen + " / " + BoxOxygen.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().StartOxygen;
            }

            UIOxygenText.GetComponent<Text>().text = oxygentext;
        }
        else UIOxygenText.GetComponent<Text>().text = "No Oxygen Tank";

        // The fire, poison and ice effect objects follow their buildup bars every frame; the
        // lightning object is not managed here.
        if (FireBuildupBar.GetComponent<HealthbarScript>().BuildupComplete)
        {
            FireObject.SetActive(true);
        }
        else FireObject.SetActive(false);

        if (PoisonBuildupBar.GetComponent<HealthbarScript>().BuildupComplete)
        {
            PoisonObject.SetActive(true);
        }
        else PoisonObject.SetActive(false);

        if (IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete)
        {
            IceObject.SetActive(true);
        }
        else IceObject.SetActive(false);

        // The walk animation plays only while there is horizontal movement after the ice slowdown.
        // With no input it stops, and facing keeps its last value.
        if (movementX>0)
        {
            WalkStickMan.GetComponent<SpriteAnimator>().IsPlay = true;
            IsFaceRight = true;
        }
        else if (movementX < 0)
        {
            WalkStickMan.GetComponent<SpriteAnimator>().IsPlay = true;
            IsFaceRight = false;

        }
        else
        {
            WalkStickMan.GetComponent<SpriteAnimator>().IsPlay = false;
        }

        if (IsFaceRight)
        {
            // Facing is drawn by mirroring the whole player with an x scale of -17 and moving the
            // armour offset to the opposite side.
            ArmourStuff.transform.localPosition = new Vector3(-7.8f, 3f, 0f);

            transform.localScale = new Vector3(17f, 17f, 4f);
        }
        else
        {
            ArmourStuff.transform.localPosition = new Vector3(7.8f, 3f, 0f);

            transform.localScale = new Vector3(-17f, 17f, 4f);
        }

        // For example, 2500 XP gives level 2, an XP bar of 500 out of 1000, and "XP Until Next
        // Level Up: 500".
        PlayerLevel = Mathf.FloorToInt(PlayerXP/XPToLevelUp);
        XPHealthBar.GetComponent<HealthbarScript>().MaxHealth = XPToLevelUp;
        XPHealthBar.GetComponent<HealthbarScript>().Health = PlayerXP - XPToLevelUp * PlayerLevel;

        // Clamping happens after the level is computed, so a negative XP value affects this
        // frame's level and bar once before being zeroed.
        if (PlayerXP <= 0f)
        {
            PlayerXP = 0f;
        }

        PlayerLevelText.GetComponent<Text>().text = "Level " + PlayerLevel + " | XP Until Next Level Up: " + (XPToLevelUp - (PlayerXP - XPToLevelUp * PlayerLevel));

        // Death is checked after movement, so the reset and teleport take effect on the same frame
        // health reaches zero.
        if (Healthbar.GetComponent<HealthbarScript>().Health <= 0f)
        {
            DieReset();
        }


        // The panel closes once the timeout counts down to zero or below. Because deltaTime is 0
        // while time is paused, the panel stays open in menus until HideInventoryStat is called.
        statdisplaytimeout -= Time.deltaTime;
        if (statdisplaytimeout <= 0f)
        {
            InventoryStatDisplay.SetActive(false);
        }

            // Only one jump is allowed until the next collision. The upward impulse is 4000, or
            // 2500 with full ice buildup.
            if (Input.GetKeyDown(KeyCode.Space))
        {
            if (!hasjumped)
            {
                if (IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete)
                {
                    GetComponent<Rigidbody2D>().AddForce(transform.up * 2500f);
                }
                else GetComponent<Rigidbody2D>().AddForce(transform.up * 4000f);
                hasjumped = true;
            }
        }

        // Inventory toggling still works while paused, because key input does not depend on
        // timeScale.
        if (Input.GetKeyDown(KeyCode.I))
        {
            isopeninventory = !isopeninventory;
        }

        // Pause menu, open inventory or open build menu, in that order of checks, each freezes
        // time; otherwise time runs normally.
        if(GlobalManager.GetComponent<GlobalManager>().IsPauseMenu)
        {
            Time.timeScale = 0f;
        }
        else if (isopeninventory == true)
        {
            Time.timeScale = 0f;
        }
        else if (ShowBuildUI)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        if (isopeninventory == true)
        {
            // The inventory is shown or hidden by moving it on or off screen instead of
            // deactivating it, so its objects stay active.
            InventoryStuff.transform.position = new Vector3(1337f, 540f, 0f);
        }
        else
        {
            InventoryStuff.transform.position = new Vector3(10000f, 0f, 0f);
        }

        // The stat panel follows the mouse every frame, 250 pixels above the cursor.
        InventoryStatDisplay.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y + 250f, Input.mousePosition.z);

        if (InventoryHoverItem != null)
        {
            if(IsInventoryHoverItem)
            InventoryHoverItem.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y + 150f, Input.mousePosition.z);
        }


        // Wrapping: -1 becomes the last index, and Length becomes 0.
        if (CurrentlySelectedMachine < 0)
        {
            CurrentlySelectedMachine = (MachineTemplates.Length-1);
        }
        if (CurrentlySelectedMachine > (MachineTemplates.Length-1))
        {
            CurrentlySelectedMachine = 0;
        }

        int temp = 0;

        // Every preview is parked far out of view at y = 1,000,000, and in build mode only the
        // selected one is then brought to the cursor.
        for (temp = 0; temp < MachineTemplatesMouseVisual.Length; temp++)
        {
                MachineTemplatesMouseVisual[temp].transform.position = new Vector3(0f,1000000f,0f);
        }

        Vector3 BUILDMOUSEPOS = new Vector3(0f,0f,0f);
        // The mouse is converted to world space through the main camera, and z is then flattened
        // to 0 for placement.
        BUILDMOUSEPOS = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector3 newveec = new Vector3(BUILDMOUSEPOS.x,BUILDMOUSEPOS.y,0f);

        
        if (IsBuildMode)
        {

            for (temp=0;temp<MachineTemplatesMouseVisual.Length; temp++)
            {
               if(CurrentlySelectedMachine == temp)
               {
                    MachineTemplatesMouseVisual[temp].transform.position = newveec;
               }
            }

            // Each left click in build mode spawns the selected machine under the
            // AutomationModulesParent object and tags it with the current planet ID.
            if (Input.GetMouseButtonDown(0))
            {
                
                    GameObject newmachine = Instantiate(MachineTemplates[CurrentlySelectedMachine],newveec,Quaternion.identity, GameObject.FindGameObjectWithTag("AutomationModulesParent").transform);
                    // ThisPlanetID links the new machine to the planet the player is on when it is
                    // built.
                    newmachine.GetComponent<AutomationModuleScript>().ThisPlanetID = MainSceneObject.GetComponent<MainSceneManager>().CurrentPlanetID;
                
            }
        }
        //build mode stuff end
        
        if (Input.GetMouseButtonDown(1))
        {
            // A right click first drops any held item, then starts shielding if a shield is
            // equipped.
            if (InventoryHoverItem != null)
            {
                DropInventoryHoverItem();
            }

            if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
            {
                IsShielding = true;
            }

        }
        // Releasing the right button always ends shielding, whether or not a shield was raised.
        if (Input.GetMouseButtonUp(1))
        {
            IsShielding = false;
        }
        

        if (ShowPressEText== true)
        {
            PressEUIObject.SetActive(true);
        }
        else PressEUIObject.SetActive(false);




        // Weapon keys are ignored inside the ship.
        if (!MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                CurrentWeaponSlot = 0;
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                CurrentWeaponSlot = 1;
            }
        }

        // Keeps the slot within 0..1: above 1 wraps to 0 and below 0 wraps to 1.
        if (CurrentWeaponSlot >1)
        {
            CurrentWeaponSlot = 0;
        }
        if (CurrentWeaponSlot < 0)
        {
            CurrentWeaponSlot = 1;
        }


        // Each equipped item is tinted onto its body sprite with the item's colour; empty slots
        // hide their sprite.
        if (BoxHelmet.GetComponent<InventorySlotScript>().Item != null)
        {

            PlayerHelmetDisplaySprite.GetComponent<SpriteRenderer>().color = BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;
            PlayerHelmetDisplaySprite.SetActive(true);
        }
        else PlayerHelmetDisplaySprite.SetActive(false);

        if (BoxShirt.GetComponent<InventorySlotScript>().Item != null)
        {

            PlayerShirtDisplaySprite.GetComponent<SpriteRenderer>().color = BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;
            PlayerShirtDisplaySprite.SetActive(true);
        }
        else PlayerShirtDisplaySprite.SetActive(false);

        if (BoxLegs.GetComponent<InventorySlotScript>().Item != null)
        {

            PlayerLegsDisplaySprite.GetComponent<SpriteRenderer>().color = BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;
            PlayerLegsDisplaySprite.SetActive(true);
        }
        else PlayerLegsDisplaySprite.SetActive(false);

        if (BoxBoots.GetComponent<InventorySlotScript>().Item != null)
        {

            PlayerBootsDisplaySprite.GetComponent<SpriteRenderer>().color = BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;
            PlayerBootsDisplaySprite.SetActive(true);
        }
        else PlayerBootsDisplaySprite.SetActive(false);

        if (BoxOxygen.GetComponent<InventorySlotScript>().Item != null)
        {

            PlayerOxygenDisplaySprite.GetComponent<SpriteRenderer>().color = BoxOxygen.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;
            PlayerOxygenDisplaySprite.SetActive(true);
        }
        else PlayerOxygenDisplaySprite.SetActive(false);

        if (BoxShield.GetComponent<InventorySlotScript>().Item != null)
        {
            PlayerShieldDisplaySprite.SetActive(true);
            PlayerShieldDisplaySprite.GetComponent<SpriteRenderer>().color = BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().ItemColour;

            // A raised shield is drawn at scale 6, a lowered one at 4.
            if (IsShielding)
            {
                PlayerShieldDisplaySprite.transform.localScale = new Vector3(6f, 6f, 0f);
            }
            else PlayerShieldDisplaySprite.transform.localScale = new Vector3(4f, 4f, 0f);
            
        }
        else
        {
            // Without a shield item, shielding is cleared, so a right click held from before
            // cannot keep it on.
            IsShielding = false;
            PlayerShieldDisplaySprite.SetActive(false);
        }

        // Defence totals and text are refreshed every frame after the equipment visuals.
        CalculateDefencePoints();

        IsPlayerSetup = true;
    }

    /// <summary>
    /// Any 2D collision, including a wall or ceiling, restores the ability to jump.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        hasjumped = false;
    }
}
