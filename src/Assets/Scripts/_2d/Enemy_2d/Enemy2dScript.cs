/*
 * Drives one 2D enemy whose behaviour is picked by the integer EnemyType, with branches for the
 * values 0 to 8. Each frame, Update applies wind and the ice slowdown, sets the level once, runs
 * the movement and projectile firing for the type, turns the enemy to match the planet's gravity
 * and runs Gravity, shows the status effects, and ends with death once the health bar reaches
 * zero. Level scaling goes through SetLevel into EnemyLevelSetup, which works out damage, rewards
 * and bar sizes from EnemyLevel and the player's level. Damage comes in through the physics
 * callbacks and goes to the HealthbarScript on Healthbar. Other scripts call the public
 * DoDamagePlayer and LightningStrike. The player and the scene managers are found by tag in Start,
 * and the global manager is found later in Update, before any level setup reads it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One component serves every enemy kind, so most fields are used only by some EnemyType values;
/// the Header groups show which ones.
/// </summary>
public class Enemy2dScript : MonoBehaviour
{
    /// <summary>
    /// Found by tag in Start, so any value assigned in the Inspector is replaced. Nearly every
    /// per-frame branch reads it, which makes the player object a precondition for Update.
    /// </summary>
    public GameObject player;
    public GameObject playerweapon;
    /// <summary>
    /// Scales the per-frame forces for type 0 (both chasing and walking) and for type 3's walk.
    /// </summary>
    public float speed = 100;

    /// <summary>
    /// Limits a type 0 enemy to one jump while it is stalled. A collision with anything other than
    /// a bullet sets it back to false.
    /// </summary>
    public bool hasjumped;

    public GameObject ExplosionObject;

    /// <summary>
    /// Both reward values are overwritten by EnemyLevelSetup, so the Inspector values only hold if
    /// no level is ever set.
    /// </summary>
    public float XPWorth = 100;
    public int GoldWorth = 10;
    private GameObject SceneObject2d;
    private GameObject MainSceneManager;
    private GameObject GlobalManager;


    public GameObject Healthbar;
    public GameObject PoisonBuildupBar;
    public GameObject IceBuildupBar;
    public GameObject FireBuildupBar;
    public GameObject LightningBuildupBar;
    public GameObject LightningObject;
    public GameObject FireObject;
    public GameObject PoisonObject;
    public GameObject IceObject;

    /// <summary>
    /// The five damage channels passed to the player's health bar in DoDamagePlayer.
    /// EnemyLevelSetup sets each one to EnemyLevel * 2.
    /// </summary>
    public float Damage;
    public float DamagePoison;
    public float DamageIce;
    public float DamageFire;
    public float DamageLightning;

    public float TotalDefencePoints;
    public float TotalDefencePoison;
    public float TotalDefenceIce;
    public float TotalDefenceFire;
    public float TotalDefenceLightning;
    /// <summary>
    /// When false, Start hides all five bars and every damage path in the hit callbacks is skipped.
    /// </summary>
    public bool IsCapableOfTakingDamage = true;
    public bool IsCapableOfDamagingPlayer = true;
    


    /// <summary>
    /// Displacement used for the 400-unit range check near the end of Update. Each type reassigns
    /// it to its own target, so the check measures distance to that target rather than always to
    /// the player.
    /// </summary>
    Vector3 disptoplayer;

    [Header("Snake Enemy")]
    public GameObject SnakeHead;
    public GameObject SnakeBody1;
    public GameObject SnakeBody2;
    public GameObject SnakeBody3;



    
    public float ArmourLimit = 1000;
    public bool issetcolour = false;
    public Color enemycolour;

    [Header("Projectile / Skeleton mage")]
    public GameObject ProjectileTemplate;
    /// <summary>
    /// Countdown in seconds to the next projectile for types 2 and 4. It is reset to 5 after each
    /// shot, so the first shot comes 5 seconds after spawning.
    /// </summary>
    private float ProjectileInstantiateTime = 5;

    /// <summary>
    /// Lets a type 4 enemy teleport once per time the player leaves its range. It is cleared
    /// whenever the displacement is back under 400.
    /// </summary>
    private bool HasTeleported;

    [Header("Enemy Boss")]
    
    public GameObject ParentGameobject;
    public GameObject BossNameTextObject;
    public string BossName;
    public GameObject ExplosiveObject;
    [SerializeField]
    private bool isgravity = true;
    [SerializeField]
    private float BossStateTimer = 1;
    /// <summary>
    /// Starts at zero, so the boss throws its first explosive on its first boss frame.
    /// </summary>
    private float ExplosiveSpawnTimer = 0;
    public int EnemyLevel;
    public GameObject EnemyLevelTextGameobject;
    [SerializeField]
    private int EnemyType;
    [Header("Manual Enemy Level")]
    [SerializeField]
    private bool ManualEnemyLevelSet = false;
    [SerializeField]
    private int ManualEnemyLevelValue = 0;
    /// <summary>
    /// Guards the one-time level assignment in Update so that health is not refilled and rewards
    /// are not rerolled every frame.
    /// </summary>
    private bool onetimelevelset = false;

    [Header("Other")]
    private float originalmass;
    [SerializeField]
    private int BossState;
    [SerializeField]
    private GameObject BossHand1;
    [SerializeField]
    private GameObject BossHand1Marker;
    [SerializeField]
    private GameObject BossHand2;
    [SerializeField]
    private GameObject BossHand2Marker;

    // Start is called before the first frame update
    void Start()
    {
        // All four lookups are by tag. If a tagged object is missing, the fields stay null and
        // later calls on them fail.
        MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");
        SceneObject2d = GameObject.FindGameObjectWithTag("2dScene");
        player = GameObject.FindGameObjectWithTag("2dplayer");
        playerweapon = GameObject.FindGameObjectWithTag("2dplayerWeapon");
        
        // An enemy that cannot be damaged shows no health or buildup bars, which matches the
        // damage paths skipping it.
        if (IsCapableOfTakingDamage == false)
        {
            Healthbar.SetActive(false);
            PoisonBuildupBar.SetActive(false);
            IceBuildupBar.SetActive(false);
            FireBuildupBar.SetActive(false);
            LightningBuildupBar.SetActive(false);
        }
        
        // Read before any ice effect can change the mass. Types 6 and 7 may lose their Rigidbody2D
        // later, so the mass is taken here while the component still exists.
        originalmass = GetComponent<Rigidbody2D>().mass;//also check update iceeffect
        // Only the type 1 snake recolours its segments; type 8 uses the same segments but keeps
        // their own colours.
        if(EnemyType == 1)
        {
            if (issetcolour == true)
            {
                SnakeHead.GetComponent<SpriteAnimator>().SetColour(enemycolour);
                SnakeBody1.GetComponent<SpriteAnimator>().SetColour(enemycolour);
                SnakeBody2.GetComponent<SpriteAnimator>().SetColour(enemycolour);
                SnakeBody3.GetComponent<SpriteAnimator>().SetColour(enemycolour);
            }
        }

        

    }

    /// <summary>
    /// Shows the lightning visual and deals plain and fire damage through the health bar. Update
    /// sets LightningObject to the lightning buildup state every frame, so the visual lasts past
    /// the next Update only if that buildup is complete.
    /// </summary>
    public void LightningStrike(float damage, float firedamage)
    {
        LightningObject.SetActive(true);
        Healthbar.GetComponent<HealthbarScript>().Damage(damage, 0, 0, firedamage, 0, this.gameObject);
    }
    /// <summary>
    /// Applies per-type planet gravity. Setting transform.up only chooses a direction, so the * 10
    /// scaling has no effect on orientation. Forces use -transform.up, which points toward the
    /// surface.
    /// </summary>
    void Gravity()
    {
        //these enemies are under the influence of gravity
        if (EnemyType == 0)
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position) * 10;
            GetComponent<Rigidbody2D>().AddForce(-transform.up.normalized * 1000 * Time.deltaTime);
        }
        if (EnemyType == 1)
        {
            // Snakes pull only the head and only while it is out of the floor, and they pull
            // toward the world origin rather than along the gravity vector. The body segments
            // follow the head in Update.
            if(SnakeHead.GetComponent<snakehead2d>().IsInFloor == false)
            {
                SnakeHead.GetComponent<Rigidbody2D>().AddForce(-SnakeHead.transform.position.normalized * 4000 * Time.deltaTime);
            }
        }
        if (EnemyType == 2)
        {
            // Types 2, 4 and 5 are only turned to face away from the planet and get no force, so
            // they float.
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
        }
        if (EnemyType == 3)
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
            GetComponent<Rigidbody2D>().AddForce(-transform.up.normalized * 1000 * Time.deltaTime);
        }
        if (EnemyType == 4)
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
        }

        if (EnemyType == 5)//boss
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
        }
        if (EnemyType == 6)//captive Enemy
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
            // Types 6 and 7 use a very large force that is not scaled by frame time, so they drop
            // almost at once. After landing, OnCollisionEnter2D turns off isgravity, so this
            // stops.
            GetComponent<Rigidbody2D>().AddForce(-transform.up.normalized * 10000000);

        }
        if (EnemyType == 7)//spaceship Enemy
        {
            transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position);
            GetComponent<Rigidbody2D>().AddForce(-transform.up.normalized * 10000000);

        }
        if (EnemyType == 8)
        {
            if (SnakeHead.GetComponent<snakehead2d>().IsInFloor == false)
            {
                SnakeHead.GetComponent<Rigidbody2D>().AddForce(-SnakeHead.transform.position.normalized * 8000 * Time.deltaTime);
            }
        }
    }


    /// <summary>
    /// Derives combat stats, rewards and bar sizes from EnemyLevel. For example, level 12 gives 24
    /// in each damage channel and 240 health, and the health is refilled to that maximum.
    /// </summary>
    void EnemyLevelSetup()
    {
        Damage = EnemyLevel * 2;
        DamagePoison = EnemyLevel *2;
        DamageIce = EnemyLevel * 2;
        DamageFire = EnemyLevel * 2;
        DamageLightning = EnemyLevel * 2;
        // A positive difference means the enemy outranks the player and earns a bonus that grows
        // with both the gap and the enemy's own level.
        int leveldif = EnemyLevel - player.GetComponent<PlayerControl2d>().PlayerLevel;
        float multiplier = 1;
        if (leveldif >= 1)
        {
            // For example, enemy level 12 against player level 10 with a worth multiplier of 0.5
            // gives 2 * 0.5 * 112 + 100 = 212 gold and XP. GlobalManager must already be found,
            // which Update does before it calls any SetLevel.
            multiplier = leveldif *GlobalManager.GetComponent<GlobalManager>().EnemyWorthMultiplier *(100 + EnemyLevel) + 100;
        }
        else if(100 + leveldif > 0)
        {
            // For an equal or weaker enemy the reward is 100 minus the gap: level 9 against 10
            // gives 99. A gap of 100 or more leaves the multiplier at 1.
            multiplier = 100 + leveldif;
        }

        GoldWorth = Mathf.FloorToInt(multiplier);
        XPWorth = multiplier;

        Healthbar.GetComponent<HealthbarScript>().MaxHealth = EnemyLevel * 20;
        Healthbar.GetComponent<HealthbarScript>().Health = Healthbar.GetComponent<HealthbarScript>().MaxHealth;

        // The buildup bars get the same size as health, so higher-level enemies need
        // proportionally more elemental buildup before an effect triggers.
        PoisonBuildupBar.GetComponent<HealthbarScript>().MaxHealth = EnemyLevel *20;
        IceBuildupBar.GetComponent<HealthbarScript>().MaxHealth = EnemyLevel *20;
        FireBuildupBar.GetComponent<HealthbarScript>().MaxHealth = EnemyLevel *20;
        LightningBuildupBar.GetComponent<HealthbarScript>().MaxHealth = EnemyLevel * 20;
    }
    void SetLevel(int level)
    {
        EnemyLevel = level;
        EnemyLevelSetup();
    }

    void SetLevel()
    {
        // The integer Random.Range excludes the upper bound, so the level is from PlayerLevel - 1
        // to PlayerLevel + 7. For player level 1 the range is 0 to 8, and 0 is raised to 1 below.
        EnemyLevel = Random.Range(player.GetComponent<PlayerControl2d>().PlayerLevel-1, player.GetComponent<PlayerControl2d>().PlayerLevel+8);
        if(EnemyLevel <= 1)
        {
            EnemyLevel = 1;
        }
        EnemyLevelSetup();
    }

    /// <summary>
    /// Runs every frame for type 5 from Update. It forces level 100, switches between random
    /// movement states on a timer, moves the two hands, and throws explosives.
    /// </summary>
    void BossUpdate()
    {
        // SetLevel refills health, so this runs only while the level differs from 100, which in
        // practice is the first boss frame.
        if (EnemyLevel != 100)
        {
            SetLevel(100);
        }
        BossStateTimer -= Time.deltaTime;
        if (BossStateTimer <= 0)
        {
            // Each state lasts between 0.4 and 4 seconds. The integer Random.Range(0, 5) returns 0
            // to 4.
            BossStateTimer = Random.Range(0.4f, 4f);
            BossState = Random.Range(0, 5);
        }

        if (BossState == 1)
        {
            // Lerping by deltaTime * 4 each frame moves a fixed fraction of the remaining
            // distance, so the boss eases toward a point 100 units above the player's head.
            transform.position = Vector3.Lerp(transform.position, player.transform.position + player.transform.up * 100, Time.deltaTime * 4);
        }
        if (BossState == 2)
        {
            BossHand1.transform.position = Vector3.Lerp(BossHand1.transform.position, player.transform.position, Time.deltaTime * 4);
        }
        if (BossState == 3)
        {
            BossHand2.transform.position = Vector3.Lerp(BossHand2.transform.position, player.transform.position, Time.deltaTime * 4);
        }
        if (BossState == 4)
        {
            transform.position = Vector3.Lerp(transform.position, player.transform.position, Time.deltaTime * 1);
        }
        // Any hand not currently attacking eases back to its marker, which keeps the hands
        // attached to the boss's position.
        if (BossState != 2 && BossState != 3)
        {
            BossHand1.transform.position = Vector3.Lerp(BossHand1.transform.position, BossHand1Marker.transform.position, Time.deltaTime * 4);
            BossHand2.transform.position = Vector3.Lerp(BossHand2.transform.position, BossHand2Marker.transform.position, Time.deltaTime * 4);
        }
        Vector3 im1dis = BossHand1.transform.position - player.transform.position;
        Vector3 im2dis = BossHand2.transform.position - player.transform.position;
        // If either hand ends up more than 200 units from the player, the boss is forced into
        // state 1 to close in again. This can cut short a state chosen by the timer.
        if (im1dis.magnitude > 200 || im2dis.magnitude > 200)
        {
            BossState = 1;
        }


        ExplosiveSpawnTimer -= Time.deltaTime;
        if (ExplosiveSpawnTimer <= 0)
        {
            GameObject ins = Instantiate(ExplosiveObject, this.transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
            // Each explosive is thrown sideways along the boss's right axis at a random speed from
            // -500 to 500. The next throw comes 1 to 5 seconds later.
            ins.GetComponent<Rigidbody2D>().velocity = transform.right * Random.Range(-500f, 500f);
            ExplosiveSpawnTimer = Random.Range(1f, 5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Local death routine, called only from the end of Update once health is zero or less. It
        // spawns a green explosion sized by type (yellow for the boss), removes the boss parent
        // object, pays out the XP and gold set by level setup, and destroys this object.
        void EnemyDie()
        {
            if (EnemyType == 0)
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            if (EnemyType == 1)
            {
                // Snake types explode at the head, because the head moves on its own Rigidbody2D
                // and can be far from this object's transform.
                GameObject ins = Instantiate(ExplosionObject, SnakeHead.transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(500, 500, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            if (EnemyType == 2)
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(100, 100, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            if (EnemyType == 3)
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(300, 300, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            if (EnemyType == 4)
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(100, 100, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            if (EnemyType == 5)//boss
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(500, 500, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.yellow;
                Destroy(ParentGameobject);
                
            }
            if (EnemyType == 6)//captive enemy
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(100, 100, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
                


            }
            if (EnemyType == 7)//spaceship enemy
            {
                GameObject ins = Instantiate(ExplosionObject, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(500, 500, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            if (EnemyType == 8)
            {
                GameObject ins = Instantiate(ExplosionObject, SnakeHead.transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                ins.transform.localScale = new Vector3(500, 500, 1);
                ins.GetComponent<SpriteRenderer>().color = Color.green;
            }
            player.GetComponent<PlayerControl2d>().AddXPAndGold(XPWorth, GoldWorth);
            Destroy(gameObject);
        }
        // Fetched here and not in Start, and always before the level setup below, because
        // EnemyLevelSetup reads it when the enemy outranks the player.
        if(GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }
        // High wind pushes the enemy along its local x axis at 50 units per second times
        // IsHighWindInt. The direction is flipped when it is upside down at exactly 180 degrees,
        // so the push keeps the same world side.
        if (EnemyType != 7 && EnemyType != 6)
        {
            if (MainSceneManager.GetComponent<MainSceneManager>().IsHighWindInt != 0)
            {
                if (transform.rotation.eulerAngles.z == 180)
                {
                    GetComponent<Transform>().Translate(new Vector3(-50 * Time.deltaTime * MainSceneManager.GetComponent<MainSceneManager>().IsHighWindInt, 0), Space.Self);
                }
                else
                {
                    GetComponent<Transform>().Translate(new Vector3(50 * Time.deltaTime * MainSceneManager.GetComponent<MainSceneManager>().IsHighWindInt, 0), Space.Self);
                }
            }
        }
        
        if (EnemyType == 5)//boss
        {
            BossUpdate();
        }
        if (IceBuildupBar != null)
        {
            // Types 6 and 7 are skipped, and the Rigidbody2D is null-checked, because those types
            // destroy their Rigidbody2D when they land.
            if (EnemyType != 7 && EnemyType != 6)
            {
                if (GetComponent<Rigidbody2D>() != null)
                {
                    if (IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete == true)
                    {
                        GetComponent<Rigidbody2D>().mass = originalmass * 2;//this is naff
                    }
                    else
                    {
                        GetComponent<Rigidbody2D>().mass = originalmass;
                    }
                }
            }
        }


        // SetLevel reads the player's level, so level setup is put off until the player reports it
        // is set up.
        if (player.GetComponent<PlayerControl2d>().IsPlayerSetup == true)//waiting till the player level is load before setting enemy level
        {
            if (ManualEnemyLevelSet == true)//if the level is manual
            {
                if (onetimelevelset == false)
                {
                    SetLevel(ManualEnemyLevelValue);
                    onetimelevelset = true;//done befor eos loop again for drops
                }
            }
            else
            {
                if (onetimelevelset == false && EnemyType != 5)//if set by the palyer; a boss keeps the level 100 BossUpdate gives it
                {
                    SetLevel();
                    onetimelevelset = true;
                }
            }
        }
        
        if (EnemyLevelTextGameobject != null)
        {
            EnemyLevelTextGameobject.GetComponent<Text>().text = "LVL " + EnemyLevel;
        }

        if (BossNameTextObject != null)
        {
            BossNameTextObject.SetActive(true);
            BossNameTextObject.GetComponent<Text>().text = BossName;
        }

        // Stays zero for types that do not set a target, so the chase force further down adds
        // nothing for them.
        Vector3 tmoveto = Vector3.zero;
        disptoplayer = player.transform.position - transform.position;
        if (EnemyType == 0)
        {
            disptoplayer = player.transform.position - transform.position;
            tmoveto = disptoplayer.normalized;
            // A type 0 enemy that has nearly stopped jumps once along its up axis. It cannot jump
            // again until a non-bullet collision clears hasjumped.
            if (GetComponent<Rigidbody2D>().velocity.magnitude <1)
            {
                if (hasjumped == false)
                {
                    GetComponent<Rigidbody2D>().AddForce(transform.up * 4000 * Time.deltaTime);
                    hasjumped = true;
                }
            }
        }
        if (EnemyType == 1)
        {
            // The snake aims at a point picked again each frame up to 100 units either side of the
            // player along the player's right axis, so its path wanders.
            Vector3 itp = player.transform.position + player.transform.right * (float)Random.Range(-100, 100);
            disptoplayer = itp - SnakeHead.transform.position;
            tmoveto = disptoplayer.normalized;

            // The head faces along its own velocity. Each body segment then faces the one ahead of
            // it, with a 90-degree yaw added to line the sprites up with the LookAt axis.
            SnakeHead.transform.LookAt(SnakeHead.GetComponent<Rigidbody2D>().velocity + new Vector2(SnakeHead.transform.position.x, SnakeHead.transform.position.y));
            SnakeHead.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            SnakeBody1.transform.LookAt(SnakeHead.transform);
            SnakeBody1.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            SnakeBody2.transform.LookAt(SnakeBody1.transform);
            SnakeBody2.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            SnakeBody3.transform.LookAt(SnakeBody2.transform);
            SnakeBody3.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            // Each segment moves at most 20, 19 and 18 units toward a point just beside the
            // segment ahead, so the body trails the head in a chain.
            SnakeBody1.transform.position = Vector2.MoveTowards(SnakeBody1.transform.position, SnakeHead.transform.position + new Vector3(SnakeHead.transform.right.x * 20, SnakeHead.transform.right.y, 0), 20);
            SnakeBody2.transform.position = Vector2.MoveTowards(SnakeBody2.transform.position, SnakeBody1.transform.position + new Vector3(SnakeBody1.transform.right.x * 20, SnakeBody1.transform.right.y, 0), 19);
            SnakeBody3.transform.position = Vector2.MoveTowards(SnakeBody3.transform.position, SnakeBody2.transform.position + new Vector3(SnakeBody2.transform.right.x * 20, SnakeBody2.transform.right.y, 0), 18);
            // The snake lunges only after its head has spent at least 2 by InFloorTimer in the
            // floor. Gravity handles it while it is out.
            if (SnakeHead.GetComponent<snakehead2d>().InFloorTimer >= 2)
            {
                SnakeHead.GetComponent<Rigidbody2D>().AddForce((disptoplayer.normalized) * 7000 * Time.deltaTime);
            }


        }
        if (EnemyType == 2)
        {
            // This type homes only when it is on the same planet as the player, aiming at a point
            // 50 units above the player's head.
            if (MainSceneManager.GetComponent<MainSceneManager>().IsOnSamePlanet(player, this.gameObject))
            {
                disptoplayer = player.transform.position + player.transform.up * 50 - transform.position;
                GetComponent<Rigidbody2D>().AddForce(disptoplayer.normalized * 1000 * Time.deltaTime);
            }

            ProjectileInstantiateTime -= Time.deltaTime;
            if (ProjectileInstantiateTime <= 0)
            {
                ProjectileInstantiateTime = 5;
                // The spawn is skipped when no 2dScene object exists, but the timer has already
                // been reset, so the next try comes 5 seconds later.
                if (GameObject.FindGameObjectWithTag("2dScene"))
                {
                    GameObject ima = Instantiate(ProjectileTemplate, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                    ima.transform.localScale = new Vector3(100, 100, 100);
                    // Gives the projectile a link back to the enemy that fired it.
                    ima.GetComponent<MageProjectileScript>().ParentMageEnemy = this.gameObject;


                }
            }

        }
        if (EnemyType == 3)
        {
            // This type rolls steadily along its negative right axis. Any collision gives it an
            // upward kick in OnCollisionEnter2D.
            GetComponent<Rigidbody2D>().AddForce(-transform.right * speed * Time.deltaTime);
        }
        if (EnemyType == 4)
        {
            ProjectileInstantiateTime -= Time.deltaTime;
            if (ProjectileInstantiateTime <= 0)
            {
                ProjectileInstantiateTime = 5;
                if (GameObject.FindGameObjectWithTag("2dScene"))
                {
                    GameObject ima = Instantiate(ProjectileTemplate, transform.position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);
                    ima.transform.localScale = new Vector3(100, 100, 100);
                    ima.GetComponent<MageProjectileScript>().ParentMageEnemy = this.gameObject;


                }
            }
        }


        if (EnemyType == 8)
        {
            // This snake aims 500 units above the player and lunges after 3 by InFloorTimer, so it
            // bursts up from below.
            Vector3 itp = player.transform.position + player.transform.up * 500;
            disptoplayer = itp - SnakeHead.transform.position;
            tmoveto = disptoplayer.normalized;

            SnakeHead.transform.LookAt(SnakeHead.GetComponent<Rigidbody2D>().velocity + new Vector2(SnakeHead.transform.position.x, SnakeHead.transform.position.y));
            SnakeHead.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            SnakeBody1.transform.LookAt(SnakeHead.transform);
            SnakeBody1.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            SnakeBody2.transform.LookAt(SnakeBody1.transform);
            SnakeBody2.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            SnakeBody3.transform.LookAt(SnakeBody2.transform);
            SnakeBody3.transform.rotation *= Quaternion.Euler(new Vector3(0, 90, 0));

            if (SnakeHead.GetComponent<snakehead2d>().InFloorTimer >= 3)
            {
                SnakeHead.GetComponent<Rigidbody2D>().AddForce((disptoplayer.normalized) * 50000 * Time.deltaTime);
            }

            // Once this snake's head leaves the floor, every object tagged Enemy2dSnake is
            // destroyed with a black explosion at its head. These removals go through Destroy
            // directly, so EnemyDie does not run and no XP or gold is paid out.
            if (SnakeHead.GetComponent<snakehead2d>().IsInFloor == false)
            {
                foreach (GameObject igame in GameObject.FindGameObjectsWithTag("Enemy2dSnake"))
                {
                    MainSceneManager.GetComponent<MainSceneManager>().SpawnExplosion(Color.black, 100, igame.GetComponent<Enemy2dScript>().SnakeHead.transform.position);
                    Destroy(igame);
                }
            }
        }


        // Every type is turned to face away from the planet each frame. For types with isgravity
        // set, Gravity then applies its own orientation and force.
        transform.up = MainSceneManager.GetComponent<MainSceneManager>().GetGravityVector(transform.position) * 10;


        if (isgravity == true)
        {
            Gravity();
        }

        // Each effect visual shows while its buildup bar reports the buildup as complete.
        LightningObject.SetActive(LightningBuildupBar.GetComponent<HealthbarScript>().BuildupComplete);
        FireObject.SetActive(FireBuildupBar.GetComponent<HealthbarScript>().BuildupComplete);
        PoisonObject.SetActive(PoisonBuildupBar.GetComponent<HealthbarScript>().BuildupComplete);
        IceObject.SetActive(IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete);
       

        // The range check uses the displacement chosen by the type above, so for snakes and type 2
        // the distance is to their offset target.
        if (disptoplayer.magnitude <400)
        {
            if(EnemyType == 0)
            {
                if (IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete == true)
                {
                    // While the ice buildup is complete, a type 0 chaser uses a tenth of its
                    // normal chasing force.
                    GetComponent<Rigidbody2D>().AddForce(tmoveto * speed * 0.1f * Time.deltaTime);//enemies slow down if they are effected by IceDamage
                }
                else
                {
                    GetComponent<Rigidbody2D>().AddForce(tmoveto * speed * Time.deltaTime);//enemies move towards the player
                }
            }
            
            if(EnemyType == 4)
            {
                HasTeleported = false;
            }
        }
        else
        {
            if (EnemyType == 0)
            {
                // Out of range, a type 0 enemy patrols along its negative right axis.
                GetComponent<Rigidbody2D>().AddForce(-transform.right * speed * Time.deltaTime);
            }
            if (EnemyType == 4)//teleports if player is too far away
            {
                // Teleports to a random point within 100 units of the player on each axis, but
                // only on the same planet and only while the player is not inside the ship.
                // HasTeleported then blocks further teleports until the player is back within 400.
                if (HasTeleported == false && MainSceneManager.GetComponent<MainSceneManager>().IsOnSamePlanet(player,this.gameObject) && (MainSceneManager.GetComponent<MainSceneManager>().PlayerInsideShip == false))
                {
                    transform.position = player.transform.position + new Vector3(Random.Range(-100,100), Random.Range(-100, 100), 0);
                    MainSceneManager.GetComponent<MainSceneManager>().SpawnExplosion(Color.red, 100, this.transform.position);
                    HasTeleported = true;
                }
            }
        }
        // Death is checked last, after this frame's movement. EnemyDie then destroys the object.
        if (Healthbar.GetComponent<HealthbarScript>().Health <= 0)
        {
            EnemyDie();
        }

    }
    
    /// <summary>
    /// Handles trigger hits from the player's melee hitbox and bullets. A fist costs a flat 2
    /// health. Any other weapon deals the equipped sword item's damage through the health bar and
    /// costs that item 0.1 durability.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "SwordHitbox")
        {
            if (playerweapon.GetComponent<WeaponScript2d>().Fist.activeSelf == true)
            {
                if (IsCapableOfTakingDamage == true)
                {
                    Healthbar.GetComponent<HealthbarScript>().Health -=2;
                }
            }
            else
            {
                if (IsCapableOfTakingDamage == true)
                {
                    Healthbar.GetComponent<HealthbarScript>().Damage(this.gameObject, playerweapon.GetComponent<WeaponScript2d>().BoxSword.GetComponent<InventorySlotScript>().Item);
                }
                // Durability is lost on every non-fist hit, even when this enemy cannot take
                // damage.
                float dura = 0.1f;
                playerweapon.GetComponent<WeaponScript2d>().BoxSword.GetComponent<InventorySlotScript>().Item.GetComponent<InventoryItemScript>().DurabilityHealthbar.GetComponent<HealthbarScript>().DamageNoResistance(dura);
            }
            
        }

        if (collision.gameObject.tag == "2dbullet")
        {
            if (IsCapableOfTakingDamage == true)
            {
                // A triggering bullet deals 5 in each of the five channels, ignoring resistance.
                // It is destroyed only when this enemy can be damaged, so it passes through one
                // that cannot.
                Healthbar.GetComponent<HealthbarScript>().DamageNoResistance(5,5,5,5,5, this.gameObject);
                Debug.Log(this.gameObject.name + " Hit By Bullet");
                Destroy(collision.gameObject);
            }
        }

    }

    /// <summary>
    /// Sends this enemy's five damage values, set by level, to the player's health bar. Other
    /// scripts can call it as well as the player collision below.
    /// </summary>
    public void DoDamagePlayer()
    {
        if (IsCapableOfDamagingPlayer == true)
        {
            player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().Damage(Damage, DamagePoison, DamageIce, DamageFire, DamageLightning);
        }
            
    }

    

    /// <summary>
    /// Handles landing for types 6 and 7, bullet damage, the jump reset, contact damage to the
    /// player, and the type 3 bounce.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "FloorSquare")
        {
            
            // On landing, types 6 and 7 stop using gravity, turn to the surface normal and lose
            // their Rigidbody2D, so they stay stuck where they touched down.
            if (EnemyType == 7 || EnemyType == 6)
            {
                isgravity = false;
                transform.up = collision.GetContact(0).normal;
                Destroy(GetComponent<Rigidbody2D>());
            }
        }
        if (collision.gameObject.tag == "2dbullet")
        {
            if (IsCapableOfTakingDamage == true)
            {
                // A bullet that collides (rather than triggers) deals damage from the gun item in
                // the weapon's gun slot.
                Healthbar.GetComponent<HealthbarScript>().Damage(this.gameObject, playerweapon.GetComponent<WeaponScript2d>().BoxGun.GetComponent<InventorySlotScript>().Item);
            }
        }
        else
        {
            // Any collision that is not with a bullet, including with the floor or the player,
            // allows a type 0 enemy to jump again.
            hasjumped = false;
        }
        if (collision.gameObject.tag == "2dplayer")
        {
            DoDamagePlayer();
        }
        if (EnemyType == 3)
        {
            // A type 3 enemy gets an upward push on every collision, which makes it hop as it
            // rolls.
            GetComponent<Rigidbody2D>().AddForce(transform.up * 20000 * Time.deltaTime);
        }

    }
}
