/*
 * One component serves three roles, chosen by flags: a plain health bar, an elemental buildup bar
 * (isabuildupbar, typed by BuildupBarType), or an oxygen bar (IsOxygenBar). The Damage overloads
 * scale incoming damage by a resistance factor, (ArmourLimit − a defence total) / ArmourLimit
 * floored at 0, read from Enemy2dScript or PlayerControl2d. The main-bar overloads pass elemental
 * amounts as negative damage to the owner's four buildup bars, which makes those bars fill. Update
 * redraws the bar, drains buildup bars and fires their effects, drains oxygen outside the ship,
 * and clamps Health to 0..MaxHealth at the end of every frame. Start must run before any
 * player-related call, because it looks up the player.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthbarScript : MonoBehaviour
{
    public GameObject Healthbar;
    public float MaxHealth;
    public float Health;

    public bool IsPlayerRelated;
    public bool IsDamagePlayer;
    public GameObject HealthbarText;
    private GameObject player;
    public GameObject Enemy;
    public GameObject HealthbarCanvas;

    [Header("Is Buildup Bar Variables")]
    [SerializeField]
    private bool isabuildupbar = false;
    /// <summary>
    /// Recomputed every Update, so the value set here is never used for draining.
    /// </summary>
    private float BarReduceRate = 0.1f;
    public bool BuildupComplete = false;
    /// <summary>
    /// DamageFrequency is a countdown in seconds between damage ticks. OriginalDamageFreq holds its
    /// starting value from Start and is used to reset it.
    /// </summary>
    public float DamageFrequency = 1;
    public float DamagePerFrequency = 5;
    public float OriginalDamageFreq;
    /// <summary>
    /// Uses the same codes as DamageType: -1 plain defence, 0 poison, 1 ice, 2 fire, 3 lightning.
    /// </summary>
    public int BuildupBarType;
    public GameObject StatusEffectIcon;
    [Header("Is Oxygen Bar Variables")]
    [SerializeField]
    private bool IsOxygenBar = false;
    public bool OxygenDepleted;
    public GameObject SpaceshipTriggerObject;
    private GameObject MainSceneObject;
    // Start is called before the first frame update
    void Start()
    {
        MainSceneObject = GameObject.FindGameObjectWithTag("MainSceneManager");
        player = GameObject.FindGameObjectWithTag("2dplayer");

        OriginalDamageFreq = DamageFrequency;
    }
    /// <summary>
    /// Wears each equipped shield, helmet, shirt, legs and boots item by the same amount, applied
    /// to its durability bar with no resistance. Slots with no Item are skipped.
    /// </summary>
    private void DamageArmourItems(float damage)
    {
        if (player.GetComponent<PlayerControl2d>().BoxShield.GetComponent<InventorySlotScript>().Item)
        {
            player.GetComponent<PlayerControl2d>().BoxShield.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().
                DamageNoResistance(damage);
        }
        //helmet
        if (player.GetComponent<PlayerControl2d>().BoxHelmet.GetComponent<InventorySlotScript>().Item)
        {
            player.GetComponent<PlayerControl2d>().BoxHelmet.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().
                DamageNoResistance(damage);
        }
        //shirt
        if (player.GetComponent<PlayerControl2d>().BoxShirt.GetComponent<InventorySlotScript>().Item)
        {
            player.GetComponent<PlayerControl2d>().BoxShirt.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().
                DamageNoResistance(damage);
        }
        //legs
        if (player.GetComponent<PlayerControl2d>().BoxLegs.GetComponent<InventorySlotScript>().Item)
        {
            player.GetComponent<PlayerControl2d>().BoxLegs.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().
                DamageNoResistance(damage); 
        }
        //boots
        if (player.GetComponent<PlayerControl2d>().BoxBoots.GetComponent<InventorySlotScript>().Item)
        {
            player.GetComponent<PlayerControl2d>().BoxBoots.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().
                DamageNoResistance(damage);
        }
    }
    /// <summary>
    /// Reads the weapon's five damage values from its InventoryItemScript. For example, ArmourLimit
    /// 100 and TotalDefencePoints 30 give res 0.7, so 20 damage removes 14 Health. Defence above
    /// the limit would give a negative res, which is clamped to 0 so a hit never heals.
    /// </summary>
    public void Damage(GameObject Enemy, GameObject AttackingItem)
    {
        float damage = AttackingItem.GetComponent<InventoryItemScript>().Damage;
        float poison = AttackingItem.GetComponent<InventoryItemScript>().DamagePoison;
        float ice = AttackingItem.GetComponent<InventoryItemScript>().DamageIce;
        float fire = AttackingItem.GetComponent<InventoryItemScript>().DamageFire;
        float lightning = AttackingItem.GetComponent<InventoryItemScript>().DamageLightning;
        float res = (Enemy.GetComponent<Enemy2dScript>().ArmourLimit - Enemy.GetComponent<Enemy2dScript>().TotalDefencePoints) / Enemy.GetComponent<Enemy2dScript>().ArmourLimit;
        if (res < 0)
        {
            res = 0;
        }
        Health -= (damage *res);
        // The amounts are negated so the buildup bar's Health rises. The last argument selects
        // that element's defence total.
        Enemy.GetComponent<Enemy2dScript>().PoisonBuildupBar.GetComponent<HealthbarScript>().Damage(-poison, Enemy, 0);
        Enemy.GetComponent<Enemy2dScript>().IceBuildupBar.GetComponent<HealthbarScript>().Damage(-ice, Enemy, 1);
        Enemy.GetComponent<Enemy2dScript>().FireBuildupBar.GetComponent<HealthbarScript>().Damage(-fire, Enemy, 2);
        Enemy.GetComponent<Enemy2dScript>().LightningBuildupBar.GetComponent<HealthbarScript>().Damage(-lightning, Enemy, 3);
    }
    /// <summary>
    /// The same resistance and buildup-filling steps as the weapon overload, but with raw damage
    /// values.
    /// </summary>
    public void Damage(float damage, float poison, float ice, float fire, float lightning, GameObject Enemy)
    {
        float res = (Enemy.GetComponent<Enemy2dScript>().ArmourLimit - Enemy.GetComponent<Enemy2dScript>().TotalDefencePoints) / Enemy.GetComponent<Enemy2dScript>().ArmourLimit;
        if (res < 0)
        {
            res = 0;
        }
        Health -= (damage * res);
        Enemy.GetComponent<Enemy2dScript>().PoisonBuildupBar.GetComponent<HealthbarScript>().Damage(-poison, Enemy, 0);
        Enemy.GetComponent<Enemy2dScript>().IceBuildupBar.GetComponent<HealthbarScript>().Damage(-ice, Enemy, 1);
        Enemy.GetComponent<Enemy2dScript>().FireBuildupBar.GetComponent<HealthbarScript>().Damage(-fire, Enemy, 2);
        Enemy.GetComponent<Enemy2dScript>().LightningBuildupBar.GetComponent<HealthbarScript>().Damage(-lightning, Enemy, 3);
    }
    /// <summary>
    /// Only a player-related bar does anything here. It also wears every armour piece by 1/20 of
    /// the raw damage, so 40 damage costs each piece 2 durability. Any other bar only logs.
    /// </summary>
    public void Damage(float damage, float poison, float ice, float fire, float lightning)
    {
        if (IsPlayerRelated)
        {
            float res = (player.GetComponent<PlayerControl2d>().ArmourLimit - player.GetComponent<PlayerControl2d>().TotalDefencePoints) / player.GetComponent<PlayerControl2d>().ArmourLimit;
            if (res < 0)
            {
                res = 0;
            }
            Health -= (damage * res);

            DamageArmourItems(damage / 20);


            player.GetComponent<PlayerControl2d>().PoisonBuildupBar.GetComponent<HealthbarScript>().Damage(-poison, 0);
            player.GetComponent<PlayerControl2d>().IceBuildupBar.GetComponent<HealthbarScript>().Damage(-ice, 1);
            player.GetComponent<PlayerControl2d>().FireBuildupBar.GetComponent<HealthbarScript>().Damage(-fire, 2);
            player.GetComponent<PlayerControl2d>().LightningBuildupBar.GetComponent<HealthbarScript>().Damage(-lightning, 3);
        }
        else
        {
            Debug.Log("Healthbar Script Wrong damage function for enemy");
        }
    }
    /// <summary>
    /// Used on an enemy's buildup bars. DamageType picks which defence total is subtracted; any
    /// other code subtracts nothing, giving res 1. For example, ArmourLimit 50, TotalDefenceFire 10
    /// and type 2 give res 0.8, so Damage(-5, enemy, 2) adds 4.
    /// </summary>
    public void Damage(float damage, GameObject Enemy, int DamageType)
    {
        float actuallimit = Enemy.GetComponent<Enemy2dScript>().ArmourLimit;
        if(DamageType == -1)
        {
            actuallimit -= Enemy.GetComponent<Enemy2dScript>().TotalDefencePoints;
        }
        if (DamageType == 0)
        {
            actuallimit -= Enemy.GetComponent<Enemy2dScript>().TotalDefencePoison;
        }
        if (DamageType == 1)
        {
            actuallimit -= Enemy.GetComponent<Enemy2dScript>().TotalDefenceIce;
        }
        if (DamageType == 2)
        {
            actuallimit -= Enemy.GetComponent<Enemy2dScript>().TotalDefenceFire;
        }
        if (DamageType == 3)
        {
            actuallimit -= Enemy.GetComponent<Enemy2dScript>().TotalDefenceLightning;
        }
        float res = actuallimit / Enemy.GetComponent<Enemy2dScript>().ArmourLimit;
        if (res < 0)
        {
            res = 0;
        }
        
        // A full bar ignores further buildup until it has drained back to 0.
        if (!BuildupComplete)
        {
            Health -= (damage * res);
        }
    }
    /// <summary>
    /// The player counterpart of the enemy buildup overload. The BuildupComplete check wraps the
    /// whole body.
    /// </summary>
    public void Damage(float damage, int DamageType)
    {

        if (!BuildupComplete)
        {
            if (IsPlayerRelated)
            {
                float actuallimit = player.GetComponent<PlayerControl2d>().ArmourLimit;
                if (DamageType == -1)
                {
                    actuallimit -= player.GetComponent<PlayerControl2d>().TotalDefencePoints;
                }
                if (DamageType == 0)
                {
                    actuallimit -= player.GetComponent<PlayerControl2d>().TotalDefencePoison;
                }
                if (DamageType == 1)
                {
                    actuallimit -= player.GetComponent<PlayerControl2d>().TotalDefenceIce;
                }
                if (DamageType == 2)
                {
                    actuallimit -= player.GetComponent<PlayerControl2d>().TotalDefenceFire;
                }
                if (DamageType == 3)
                {
                    actuallimit -= player.GetComponent<PlayerControl2d>().TotalDefenceLightning;
                }
                float res = actuallimit / player.GetComponent<PlayerControl2d>().ArmourLimit;
                if (res < 0)
                {
                    res = 0;
                }
                Health -= (damage * res);
                // Armour wears only on positive damage, so the negative amounts that fill buildup
                // bars leave it untouched.
                if (damage > 0) DamageArmourItems(damage / 20);
            }
            else
            {
                Debug.Log("Healthbar Script Wrong damage function for enemy");
            }
        }
        
    }
    /// <summary>
    /// Subtracts the amount directly; a negative amount raises Health. The armour durability bars
    /// are hit through this.
    /// </summary>
    public void DamageNoResistance(float damage)
    {
        Health -= (damage);
    }
    /// <summary>
    /// Adds elemental amounts straight to the player's buildup bars, bypassing both defence and the
    /// BuildupComplete check.
    /// </summary>
    public void DamageNoResistance(float damage, float poison, float ice, float fire, float lightning)
    {
        if (IsPlayerRelated)
        {
            Health -= damage;
            player.GetComponent<PlayerControl2d>().PoisonBuildupBar.GetComponent<HealthbarScript>().Health += poison;
            player.GetComponent<PlayerControl2d>().IceBuildupBar.GetComponent<HealthbarScript>().Health += ice;
            player.GetComponent<PlayerControl2d>().FireBuildupBar.GetComponent<HealthbarScript>().Health += fire;
            player.GetComponent<PlayerControl2d>().LightningBuildupBar.GetComponent<HealthbarScript>().Health += lightning;
        }
        else
        {
            Debug.Log("Healthbar Script Wrong damage function for enemy");
        }
    }
    /// <summary>
    /// The enemy version has no IsPlayerRelated check.
    /// </summary>
    public void DamageNoResistance(float damage, float poison, float ice, float fire, float lightning, GameObject Enemy)
    {
        Health -= damage;
        Enemy.GetComponent<Enemy2dScript>().PoisonBuildupBar.GetComponent<HealthbarScript>().Health += poison;
        Enemy.GetComponent<Enemy2dScript>().IceBuildupBar.GetComponent<HealthbarScript>().Health += ice;
        Enemy.GetComponent<Enemy2dScript>().FireBuildupBar.GetComponent<HealthbarScript>().Health += fire;
        Enemy.GetComponent<Enemy2dScript>().LightningBuildupBar.GetComponent<HealthbarScript>().Health += lightning;
    }
    /// <summary>
    /// While this bar is full or oxygen is out, the countdown runs; each time it expires, the
    /// target's main bar loses 5% of its MaxHealth with no resistance. For example, MaxHealth 200
    /// loses 10 per tick. The target is the player when IsDamagePlayer or OxygenDepleted is set,
    /// otherwise Enemy. When neither condition holds, the countdown holds its current value.
    /// </summary>
    private void DamageBuildupPoison()
    {
        if (BuildupComplete || OxygenDepleted)
        {
            DamageFrequency -= Time.deltaTime;
            if (DamageFrequency <= 0)
            {
                DamageFrequency = OriginalDamageFreq;
                if (IsDamagePlayer || OxygenDepleted)
                {
                    player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().
                        DamageNoResistance((player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().MaxHealth/100) * 5, 0, 0, 0, 0);
                }
                else
                {
                    // Unity's == null is also true for a destroyed object, so ticks stop once the
                    // enemy is gone.
                    if(Enemy != null)
                    {

                        Enemy.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().
                           DamageNoResistance((Enemy.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().MaxHealth / 100) * 5, 0, 0, 0, 0, Enemy);
                    }
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        StatusEffectIcon.SetActive(BuildupComplete);
        if (!(BuildupBarType == -1)
        )
        {
            // With MaxHealth 100 the drain is 4 per second, so a full bar empties in 25 seconds.
            // Type -1 drains a flat 20 per second.
            BarReduceRate = MaxHealth / 25;
        }
        else
        {
            BarReduceRate = 20;
        }
        // Drawn before this frame's drain and clamp, so it shows the previous frame's value.
        Healthbar.GetComponent<Transform>().localScale = new Vector3(Health / MaxHealth, 1, 1);
        if(isabuildupbar)
        {
            Health -= (BarReduceRate * Time.deltaTime);
            // Once a bar has reached MaxHealth and been marked complete, it stays complete while
            // it drains and clears only at 0. The effect therefore lasts the whole drain, e.g. 25
            // seconds at MaxHealth 100.
            if(Health <= 0)
            {
                BuildupComplete = false;
                HealthbarCanvas.SetActive(false);
            }
            else
            {
                HealthbarCanvas.SetActive(true);
            }
            if(Health >= MaxHealth)
            {
                BuildupComplete = true;
            }
            // Poison and fire share the same percentage tick damage. Ice (type 1) has no per-frame
            // effect in this method.
            if(BuildupBarType == 0)
            {//poison
                DamageBuildupPoison();
            }
            if(BuildupBarType == 2)
            {//fire
                DamageBuildupPoison();
            }
            // Lightning fires once: half and a third of the target main bar's MaxHealth go to
            // LightningStrike. Health is then zeroed, so the next frame's drain takes it to 0 or
            // below and clears BuildupComplete.
            if(BuildupBarType == 3 && BuildupComplete == true)//lightning
            {
                if (IsDamagePlayer)
                {
                    player.GetComponent<PlayerControl2d>().LightningStrike(player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().MaxHealth / 2,
                        player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().MaxHealth / 3);
                }
                else
                {
                    Enemy.GetComponent<Enemy2dScript>().LightningStrike(Enemy.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().MaxHealth / 2,
                        Enemy.GetComponent<Enemy2dScript>().Healthbar.GetComponent<HealthbarScript>().MaxHealth / 3);
                }
                Health = 0;
            }
        }
        if (IsOxygenBar)
        {
            // Oxygen drains unless the player is both in the ship region and inside the ship.
            if (!SpaceshipTriggerObject.GetComponent<SpaceshipTriggerScript>().PlayerInShipRegion || !MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
            {
                // Health divided by the per-second rate gives seconds left. For example, Health
                // 300 at rate 2 gives 150 seconds, shown as "Mins: 2 Seconds: 30"; seconds keep
                // their fraction.
                float oxygenleft = (Health / MainSceneObject.GetComponent<MainSceneManager>().OxygenDepletionRate);
                float min = (int)(oxygenleft / 60);
                float seconds = (oxygenleft % 60);
                HealthbarText.GetComponent<Text>().text = "Oxygen Mins: " + min + " Seconds: " + seconds;
                Health -= (MainSceneObject.GetComponent<MainSceneManager>().OxygenDepletionRate * Time.deltaTime);
                if (player.GetComponent<PlayerControl2d>().BoxOxygen.GetComponent<InventorySlotScript>().Item != null)
                {
                    // diff is the oxygen missing from the bar. If the tank holds more than that,
                    // it pays diff and the bar refills. For example, MaxHealth 100, Health 99.9
                    // and a tank of 50 leave the tank at 49.9. This repeats every frame, so the
                    // bar stays full until the tank runs low.
                    float diff = MaxHealth - Health;
                    if (player.GetComponent<PlayerControl2d>().BoxOxygen.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Oxygen > diff)
                    {
                        player.GetComponent<PlayerControl2d>().BoxOxygen.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().Oxygen -= diff;
                        Health = MaxHealth;
                        HealthbarCanvas.SetActive(false);
                    }
                    else
                    {
                        HealthbarCanvas.SetActive(true);
                    }
                }
                else
                {
                    // With no tank equipped, the bar is shown only while the player is outside the
                    // ship.
                    if (!MainSceneObject.GetComponent<MainSceneManager>().PlayerInsideShip)
                    {
                        HealthbarCanvas.SetActive(true);
                    }
                    else
                    {
                        HealthbarCanvas.SetActive(false);
                    }
                    
                }
                if (Health <= 0)
                {
                    OxygenDepleted = true;
                }
                else
                {
                    OxygenDepleted = false;
                }
                if (OxygenDepleted)
                {
                    DamageBuildupPoison();
                }
            }
            

        }
        // The final clamp keeps Health within 0..MaxHealth after all of this frame's changes.
        if (Health >= MaxHealth)
        {
            Health = MaxHealth;
        }
        if (Health <= 0)
        {
            Health = 0;
        }
    }
}
