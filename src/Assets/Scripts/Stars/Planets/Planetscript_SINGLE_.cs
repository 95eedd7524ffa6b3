/*
 * Simulates one planet: seeded random traits, a 3×3 habitability grid from temperature and
 * atmosphere, food-driven population change, and the shared planet info panel. Start seeds Unity's
 * Random with PlanetSeed, rolls traits and enemies, takes the next ID from GalaxySpawner_SINGLE_,
 * classifies the grid square and opens a short hover window. Each Update fills the panel while
 * ishover is set, recomputes habitability from the dot's distance to the grid square, runs the
 * food and population step, clamps values and reclassifies. On the first frame it also picks the
 * planet material. Other scripts read and nudge values through GetValues and ChangeValues, and
 * keep the panel open by calling ShowHoverInfo.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Planetscript_SINGLE_ : MonoBehaviour
{
    /// <summary>
    /// Its Starsystemscript_SINGLE_ isclaimed flag decides whether the panel hides the
    /// population-unknown image.
    /// </summary>
    public GameObject ParentStar;
    public GameObject[] PreviousPlanets;
    public GameObject PlanetSphere;

    [Header("PlanetMaterials")]
    public GameObject AtmosphereSphere;
    public Material LowAtmosphereOkTemperature;
    public Material LowAtmosphereLowTemperature;
    public Material LowAtmosphereHighTemperature;
    public Material HighAtmosphereLowTemperature;
    public Material HighAtmosphereOkTemperature;
    public Material HighAtmosphereHighTemperature;
    public Material OkAtmosphereLowTemperature;
    public Material OkAtmosphereOkTemperature;
    public Material OkAtmosphereHighTemperature;
    /// <summary>
    /// When false, the next Update picks a sphere material and atmosphere tint; Update sets it to
    /// true after that pick.
    /// </summary>
    public bool HasAssignedMaterial;

    public int PlanetNumberFromStar = 1;

    [Header("Planet Attributes")]
    public string planetname="";
    public bool IsWindRight = false;
    public int ThisPlanetID = -1;
    /// <summary>
    /// Seed passed to Random.InitState in Start; the same seed reproduces the traits rolled there.
    /// </summary>
    public int PlanetSeed = -1;
    /// <summary>
    /// Rolled as 0, 1 or 2; only 1 gives strong wind, and only on high-atmosphere squares 1 to 3.
    /// </summary>
    public int PlanetRandAttribute = -1;
    public int RandNumPlants = 100;
    public float Atmosphere = 5f;
    public float Temperature = 5f;
    public float habitability = 10f;
    /// <summary>
    /// Grid cell 1 to 9 from CalculateCurrentHabitabilitySquare; rows run high, medium, low
    /// atmosphere and columns cold, mild, hot.
    /// </summary>
    public int CurrentHabitabilitySquare = 5;
    /// <summary>
    /// Recomputed every Update as 200 × (habitability − 7), or 0 when that is not positive, so this
    /// start value is overwritten on the first frame.
    /// </summary>
    private float FoodProductionLimit = 500f;
    public float FoodProduction;
    public float FoodConsumption;
    public float NetFoodProduction;
    private float FoodStorageCapacity = 1000f;
    public float CurrentFoodStorage;
    /// <summary>
    /// Scales both per-capita food use and the growth step in Update; raising it speeds every
    /// population change.
    /// </summary>
    private float PopulationChangeSpeedMultiplier = 100f;
    public float population;
    private float NetSurvivability;

    private int metals = 5;

    private int HostilePlanetType = 0;

    [Header("Planet Enemy Types")]
    public bool IsSlime1 = false;
    public bool IsSnake1 = false;
    public bool IsBat1 = false;
    public bool IsWheel1 = false;
    public bool IsSkeletonMage1 = false;
    public bool IsBoss1 = false;
    public bool IsBossSnake1 = false;


    public float[] GetValues()
    {
        // Order is fixed: atmosphere, temperature, population, food storage; callers index the
        // array by that order.
        return new float[4] { Atmosphere, Temperature, population, CurrentFoodStorage };
    }
    private void SetValues(float ASet, float TSet, float PSet, float FSet)
    {
        population = PSet;
        CurrentFoodStorage = FSet;
        Atmosphere = ASet;
        Temperature = TSet;
    }
    public void ChangeValues(float Achange, float Tchange, float Pchange, float Fchange)
    {
        // Population and food deltas apply as given, while atmosphere and temperature deltas are
        // per-second rates scaled by frame time; Update then clamps those two to ±50.
        population = population + Pchange;
        CurrentFoodStorage = CurrentFoodStorage + Fchange;
        Atmosphere = Atmosphere + (Achange * Time.deltaTime);
        Temperature = Temperature + (Tchange * Time.deltaTime);
    }

    //UI stuff
    private void GetPlanetCanvasReferences()
    {
        // Caches the panel's text and image objects from PlanetCanvasReferences. It must run
        // before SetUITexts or Update touch them, which Start ensures by calling it first.
        PlanetCanvas = GameObject.FindGameObjectWithTag("PlanetCanvas");
        planetnametext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().planetnametext;
        habitabilitytext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().habitabilitytext;
        populationtext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().populationtext;
        metalstext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().metalstext;
        atmospheretext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().atmospheretext;
        temperaturetext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().temperaturetext;
        thisplanetidtext = PlanetCanvas.GetComponent<PlanetCanvasReferences>().thisplanetidtext;
        HabitabilityDot = PlanetCanvas.GetComponent<PlanetCanvasReferences>().HabitabilityDot;
        HabitabilitySquare = PlanetCanvas.GetComponent<PlanetCanvasReferences>().HabitabilitySquare;
        HoverInfo = PlanetCanvas.GetComponent<PlanetCanvasReferences>().HoverInfo;
        PopulationUnknownImage = PlanetCanvas.GetComponent<PlanetCanvasReferences>().PopulationUnknownImage;
        FoodProductionText = PlanetCanvas.GetComponent<PlanetCanvasReferences>().FoodProductionText;
        FoodConsumptionText = PlanetCanvas.GetComponent<PlanetCanvasReferences>().FoodConsumptionText;
        NetFoodProductionText = PlanetCanvas.GetComponent<PlanetCanvasReferences>().NetFoodProductionText;
        FoodStorageText = PlanetCanvas.GetComponent<PlanetCanvasReferences>().FoodStorageText;

    }
    public GameObject PlanetCanvas;
    public GameObject HoverInfo;
    private float hoverinfotimer = 0;
    public bool ishover = false;
    public GameObject planetnametext;
    public Color PlanetAtmosphereColour;
    public GameObject habitabilitytext;
    public GameObject populationtext;
    public GameObject metalstext;
    public GameObject FoodProductionText;
    public GameObject FoodConsumptionText;
    public GameObject NetFoodProductionText;
    public GameObject FoodStorageText;
    public GameObject atmospheretext;
    public GameObject temperaturetext;
    private GameObject GalaxySpawner;
    public GameObject thisplanetidtext;
    
    public GameObject PopulationUnknownImage;

    public GameObject HabitabilityDot;
    private Vector3 HabitabilityDotPosLocal;
    private Vector3 HabitabilityDotPos;
    private Vector3 HabitabilitySquarePos;
    public GameObject HabitabilitySquare;

    public void SetRandomAttributes()
    {
        // Integer Range excludes its max, so metals lands in 0..9 and temperature and atmosphere
        // in −50..49, inside the ±50 clamp Update applies.
        metals = UnityEngine.Random.Range(0, 10);
        Temperature = UnityEngine.Random.Range(-50, 50);
        Atmosphere = UnityEngine.Random.Range(-50, 50);
        PlanetAtmosphereColour = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
        // Sets this object's own renderer, not PlanetSphere, which gets its material later in
        // AssignAppropriateMaterial.
        GetComponent<Renderer>().material = OkAtmosphereOkTemperature;
    }

    private bool ReturnRandomBool(int chance)
    {
        // Range(0, 100) yields 0..99, so chance is a percentage: 50 gives even odds, 0 is never
        // true and 100 is always true.
        if (UnityEngine.Random.Range(0, 100) < chance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void Start()
    {
        // InitState reseeds Unity's shared generator, and every draw below follows in order.
        // Reordering, adding or removing a Random call changes which traits a given seed yields.
        UnityEngine.Random.InitState(PlanetSeed);
        PlanetRandAttribute = UnityEngine.Random.Range(0, 3);
        RandNumPlants = UnityEngine.Random.Range(70, 200);
        IsSlime1 = false;
        IsSnake1 = false;
        IsBat1 = false;
        IsWheel1 = false;
        IsSkeletonMage1 = false;
        IsBoss1 = false;
        IsBossSnake1 = false;
        IsSlime1 = ReturnRandomBool(50);
        IsSnake1 = ReturnRandomBool(50);
        IsBat1 = ReturnRandomBool(50);
        IsWheel1 = ReturnRandomBool(50);
        IsSkeletonMage1 = ReturnRandomBool(50);
        // Values 51..99 give right wind, 49 cases out of 100.
        if (UnityEngine.Random.Range(0, 100) > 50)
        {
            IsWindRight = true;
        }
        else
        {
            IsWindRight = false;
        }
        GetPlanetCanvasReferences();
        GalaxySpawner = GameObject.FindGameObjectWithTag("GalaxySpawner");
        // Each planet takes the counter's value after its own increment, so successive Starts get
        // consecutive IDs.
        GalaxySpawner.GetComponent<GalaxySpawner_SINGLE_>().planetid += 1;
        ThisPlanetID = GalaxySpawner.GetComponent<GalaxySpawner_SINGLE_>().planetid;
        planetname = this.gameObject.name;
        planetnametext.GetComponent<Text>().text = planetname;
        SetRandomAttributes();
        // Must follow SetRandomAttributes, which supplies the temperature and atmosphere the grid
        // reads.
        CalculateCurrentHabitabilitySquare();

        // Squares 3, 6 and 9 form the hot column (temperature above 16). A 40% gate, then 50/50,
        // gives BossSkeleton 20% and BossSnake 10% there, never both.
        if ((CurrentHabitabilitySquare == 3 || CurrentHabitabilitySquare == 6) || CurrentHabitabilitySquare == 9)
        {
            if (ReturnRandomBool(40))
            {
                IsBoss1 = ReturnRandomBool(50);
                if (!IsBoss1)
                {
                    IsBossSnake1 = ReturnRandomBool(50);
                }
            }
        }

        // Opens a 0.2 s hover window, so the first Updates fill the panel and compute habitability
        // from the dot before any real hover.
        ShowHoverInfo();

        // Both spheres start hidden; AssignAppropriateMaterial still sets their materials in the
        // first Update.
        PlanetSphere.SetActive(false);
        AtmosphereSphere.SetActive(false);
    }

    public void ShowHoverInfo()
    {
        ishover = true;
        // Callers must repeat this while the pointer stays over the planet; Update clears ishover
        // once the 0.2 s runs out.
        hoverinfotimer = 0.2f;
    }

    private void SetUITexts()
    {
        atmospheretext.GetComponent<Text>().text = "Atmosphere: " + Atmosphere.ToString();
        temperaturetext.GetComponent<Text>().text = "Temperature: " + Temperature.ToString();
        habitabilitytext.GetComponent<Text>().text = "Habitability: " + habitability + " / 10";
        // Each present enemy appends its name with a separator; the list goes into the population
        // text object.
        string listOfEnemiesText = "Enemies: ";
        if (IsSlime1)
        {
            listOfEnemiesText += "Slime, ";
        }
        if (IsSnake1)
        {
            listOfEnemiesText += "Snake, ";
        }
        if (IsBat1)
        {
            listOfEnemiesText += "Bat, ";
        }
        if (IsWheel1)
        {
            listOfEnemiesText += "Wheel, ";
        }
        if (IsSkeletonMage1)
        {
            listOfEnemiesText += "SkeletonMage, ";
        }
        if (IsBoss1)
        {
            listOfEnemiesText += "BossSkeleton, ";
        }
        if (IsBossSnake1)
        {
            listOfEnemiesText += "BossSnake ";
        }
        populationtext.GetComponent<Text>().text = listOfEnemiesText;
        metalstext.GetComponent<Text>().text = "Metals: " + metals + " / 10";
        thisplanetidtext.GetComponent<Text>().text = "Planet ID: " + ThisPlanetID;
        
        // Places the dot on the panel's chart by local position, with x from temperature and y
        // from atmosphere, both in −50..50.
        HabitabilityDotPosLocal = new Vector3(Temperature, Atmosphere, 0);
        HabitabilityDot.GetComponent<Transform>().localPosition = HabitabilityDotPosLocal;
        planetnametext.GetComponent<Text>().text = planetname;

        // World positions are captured here for Update's habitability distance. Update reads them
        // before calling SetUITexts, so it uses the previous hovered frame's values.
        HabitabilityDotPos = (HabitabilityDot.GetComponent<Transform>().position);
        HabitabilitySquarePos = (HabitabilitySquare.GetComponent<Transform>().position);

        // The food text objects are reused for seed, random attribute, wind and plant count.
        FoodProductionText.GetComponent<Text>().text = "Planet Seed: " + PlanetSeed.ToString();
        FoodConsumptionText.GetComponent<Text>().text = "Planet Rand Attribute: " + PlanetRandAttribute.ToString();
        // Wind text needs a high-atmosphere square (1 to 3) and PlanetRandAttribute 1. Otherwise
        // it reports no wind or too little atmosphere.
        if (CurrentHabitabilitySquare == 1 || CurrentHabitabilitySquare == 2 || CurrentHabitabilitySquare == 3)
        {
            if (PlanetRandAttribute == 1)
            {
                if (IsWindRight)
                {
                    NetFoodProductionText.GetComponent<Text>().text = "Strong Wind To The Right";
                }
                else
                {
                    NetFoodProductionText.GetComponent<Text>().text = "Strong Wind To The Left";
                }
            }
            else
            {
                NetFoodProductionText.GetComponent<Text>().text = "No Strong Wind";
            }
        }
        else
        {
            NetFoodProductionText.GetComponent<Text>().text = "Atmosphere Not Big Enough For Strong Wind";
        }
        FoodStorageText.GetComponent<Text>().text = "RandNumPlants: " + RandNumPlants.ToString();

    }

    //planet materials
    [SerializeField]
    private Material[] SnowSprites;
    [SerializeField]
    private Material[] HabitableSprites;
    [SerializeField]
    private Material[] LavaSprites;
    [SerializeField]
    private Material[] NoAtmColdSprites;
    [SerializeField]
    private Material[] NoAtmOkSprites;
    [SerializeField]
    private Material[] NoAtmHotSprites;
    [SerializeField]
    private Material[] HighAtmColdSprites;
    [SerializeField]
    private Material[] HighAtmOKSprites;
    [SerializeField]
    private Material[] HighAtmHotSprites;

    private Material GetRandMatFromHabitability(int habitabilitysquare)
    {
        // Chooses from the sprite set by CurrentHabitabilitySquare. Each set in use must hold at
        // least one material, since Range(0, 0) returns 0 and indexing an empty array throws.
        // Values outside 1..9 fall back to LowAtmosphereLowTemperature.
        if (CurrentHabitabilitySquare == 1)
        {
            return HighAtmColdSprites[UnityEngine.Random.Range(0, HighAtmColdSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 2)
        {
            return HighAtmOKSprites[UnityEngine.Random.Range(0, HighAtmOKSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 3)
        {
            return HighAtmHotSprites[UnityEngine.Random.Range(0, HighAtmHotSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 4)
        {
            return SnowSprites[UnityEngine.Random.Range(0, SnowSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 5)
        {
            return HabitableSprites[UnityEngine.Random.Range(0, HabitableSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 6)
        {
            return LavaSprites[UnityEngine.Random.Range(0, LavaSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 7)
        {
            return NoAtmColdSprites[UnityEngine.Random.Range(0, NoAtmColdSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 8)
        {
            return NoAtmOkSprites[UnityEngine.Random.Range(0, NoAtmOkSprites.Length)];
        }
        if (CurrentHabitabilitySquare == 9)
        {
            return NoAtmHotSprites[UnityEngine.Random.Range(0, NoAtmHotSprites.Length)];
        }
        return LowAtmosphereLowTemperature;
    }

    private void AssignAppropriateMaterial()
    {
        PlanetSphere.GetComponent<Renderer>().material = GetRandMatFromHabitability(CurrentHabitabilitySquare);
        // Random tilt of −45..45 degrees about z and spin of 0..365 about y, so planets sharing a
        // material are oriented differently.
        PlanetSphere.GetComponent<Transform>().Rotate(new Vector3(0, 0, 1), UnityEngine.Random.Range(-45f, 45f));
        PlanetSphere.GetComponent<Transform>().Rotate(new Vector3(0, 1, 0), UnityEngine.Random.Range(0f, 365f));
        // Atmosphere tint alpha: 0.2 for medium atmosphere, 0.4 for high (squares 1–3), 0 for none
        // (7–9).
        Color temp = new Color(PlanetAtmosphereColour.r, PlanetAtmosphereColour.g, PlanetAtmosphereColour.b, 0.2f);
        if (CurrentHabitabilitySquare == 1 || CurrentHabitabilitySquare == 2 || CurrentHabitabilitySquare == 3)
        {
            temp = new Color(PlanetAtmosphereColour.r, PlanetAtmosphereColour.g, PlanetAtmosphereColour.b, 0.4f);
        }
        if (CurrentHabitabilitySquare == 7 || CurrentHabitabilitySquare == 8 || CurrentHabitabilitySquare == 9)
        {
            temp = new Color(PlanetAtmosphereColour.r, PlanetAtmosphereColour.g, PlanetAtmosphereColour.b, 0f);
        }

        AtmosphereSphere.GetComponent<MeshRenderer>().material.SetColor("_Color", temp);
    }

    /// <summary>
    /// Thresholds are ±16. Temperature below −16 is cold and above 16 hot; atmosphere of 16 or more
    /// is high and below −16 low. Temperature 20 with atmosphere −30 gives square 9, and
    /// temperature exactly −16 counts as mild.
    /// </summary>
    void CalculateCurrentHabitabilitySquare()
    {
        if (Temperature < -16)
        {
            if (Atmosphere < 16)
            {
                if (Atmosphere < -16)
                {
                    CurrentHabitabilitySquare = 7;
                }
                else
                {
                    CurrentHabitabilitySquare = 4;
                }
            }
            else
            {
                CurrentHabitabilitySquare = 1;
            }
        }
        else
        {
            if (Temperature > 16)
            {
                if (Atmosphere < 16)
                {
                    if (Atmosphere < -16)
                    {
                        CurrentHabitabilitySquare = 9;
                    }
                    else
                    {
                        CurrentHabitabilitySquare = 6;
                    }
                }
                else
                {
                    CurrentHabitabilitySquare = 3;
                }
            }
            else
            {
                if (Atmosphere < 16)
                {
                    if (Atmosphere < -16)
                    {
                        CurrentHabitabilitySquare = 8;
                    }
                    else
                    {
                        CurrentHabitabilitySquare = 5;
                    }
                }
                else
                {
                    CurrentHabitabilitySquare = 2;
                }
            }
        }
    }



    void Update()
    {
        {
            // Counts down the window opened by ShowHoverInfo.
            hoverinfotimer -= Time.deltaTime;
            if (hoverinfotimer <= 0)
            {
                hoverinfotimer = 0f;
                ishover = false;
            }
            
            if (ishover)
            {
                if (ParentStar.GetComponent<Starsystemscript_SINGLE_>().isclaimed)
                {
                    PopulationUnknownImage.SetActive(false);
                }
                else
                {
                    PopulationUnknownImage.SetActive(true);
                }
                Vector3 distance = HabitabilitySquarePos - HabitabilityDotPos;
                // Habitability falls by 5√2 ≈ 7.07 per world unit between dot and square: distance
                // 0 gives 10, distance 1 about 2.93, and distance √2 gives 0. It is only computed
                // while hovered; otherwise the last value stays and drives the food step below.
                habitability = 10 - (5 * Mathf.Sqrt(2) * distance.magnitude);
                PlanetCanvas.GetComponent<PlanetCanvasReferences>().ResetHoverTimer();
                SetUITexts();
                // Moves the shared panel to a fixed offset from this planet's world position.
                PlanetCanvas.GetComponent<PlanetCanvasReferences>().PlanetCanvasStuff.transform.position = new Vector3(gameObject.GetComponent<Transform>().position.x + 320, gameObject.GetComponent<Transform>().position.y + 223, gameObject.GetComponent<Transform>().position.z);
            }

            
            // Food needs habitability above 7. Habitability 9 gives NetSurvivability 2, so
            // population 1 produces 1×100×4×0.5 = 200 against a limit of 400 and a consumption of
            // 100.
            NetSurvivability = habitability - 7;
            FoodProduction = (population * PopulationChangeSpeedMultiplier) * (NetSurvivability + 2) * 0.5f;
            FoodConsumption = (population * PopulationChangeSpeedMultiplier);
            if (NetSurvivability > 0)
            {
                FoodProductionLimit = 200 * NetSurvivability;
            }
            else
            {
                FoodProductionLimit = 0;
            }

            if (FoodConsumption <= 0)
            {
                FoodConsumption = 0;
            }
            if (FoodProduction <= 0)
            {
                FoodProduction = 0;
            }
            if (FoodProduction >= FoodProductionLimit)
            {
                FoodProduction = FoodProductionLimit;
            }
            // Continuing the example, net 100 adds 10 food per second to storage. At habitability
            // 7 or less, production is capped at 0 and net equals minus consumption.
            NetFoodProduction = FoodProduction - FoodConsumption;

            if (NetFoodProduction < 0)
            {
                // A deficit drains storage at a tenth of the shortfall first; only once storage is
                // empty does population drop by the full shortfall per second.
                if (CurrentFoodStorage > 0)
                {
                    CurrentFoodStorage = CurrentFoodStorage + (NetFoodProduction * Time.deltaTime * 0.1f);
                }
                else
                {
                    population = population + (NetFoodProduction * Time.deltaTime);
                }
            }
            else
            {
                CurrentFoodStorage = CurrentFoodStorage + (NetFoodProduction * Time.deltaTime * 0.1f);
                // Growth needs people, at least 4 stored food and consumption under 90% of the
                // cap. In the example 100 < 360, so storage loses 400 and population gains 200 per
                // second.
                if (population > 0 && CurrentFoodStorage >= 4 && FoodConsumption < FoodProductionLimit * 0.9f)
                {
                    CurrentFoodStorage = CurrentFoodStorage - (4 * Time.deltaTime * PopulationChangeSpeedMultiplier);
                    population = population + (2 * Time.deltaTime * PopulationChangeSpeedMultiplier);
                }
            }
            // A single step can push storage past either bound, so it is clamped to 0..1000 here.
            if (CurrentFoodStorage <= 0)
            {
                CurrentFoodStorage = 0;
            }
            if (CurrentFoodStorage >= FoodStorageCapacity)
            {
                CurrentFoodStorage = FoodStorageCapacity;
            }
            // Population at or below 0.5 snaps to 0, which stops both consumption and growth.
            if (population <= 0.5f)
            {
                population = 0;
            }
            // Keeps ChangeValues drift inside the −50..50 range the grid and chart expect.
            if (Temperature <= -50f)
            {
                Temperature = -50f;
            }
            if (Temperature >= 50f)
            {
                Temperature = 50f;
            }
            if (Atmosphere <= -50f)
            {
                Atmosphere = -50f;
            }
            if (Atmosphere >= 50f)
            {
                Atmosphere = 50f;
            }
            // Reclassified every frame because ChangeValues can move temperature and atmosphere.
            CalculateCurrentHabitabilitySquare();
            // The material comes from the square on the first frame; later square changes don't
            // re-texture unless HasAssignedMaterial is cleared.
            if (!HasAssignedMaterial)
            {
                AssignAppropriateMaterial();
                HasAssignedMaterial = true;
            }
        }
    }
}
