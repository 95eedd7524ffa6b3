/*
 * Builds a circular 2D planet from a seed and keeps the scene running while the player is on it.
 * CreateWorld is the entry point, reached from Start or from CreateWorldFromMap. It tears down the
 * previous planet, reseeds UnityEngine.Random and spawns a parent object with an atmosphere and
 * rings of floor blocks grouped into chunks. SetWorldStatusEffects turns the habitability square
 * (1–9) into visual settings, rain, oxygen and buildup rates. Creation clears hasdoneplantspawn,
 * so the next Update with the 2D scene active spawns plants, clouds, hazards and enemy spawners
 * once. Update also picks the planet music, shows background planets and applies the world
 * buildups to the player whenever they are outside the ship.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class MainSceneManager : MonoBehaviour
{
    public GameObject ChunkParent;
    private GameObject player;
    public GameObject Parallax1;
    public GameObject Parallax2;
    public GameObject Parallax3;
    public GameObject ExplosionObject;
    public GameObject WorldMeshSprite;

    /// <summary>
    /// Blocks created per chunk. Start multiplies it by ChunkAmount to size PointsArray, and
    /// ChunkSpawn uses it to number blocks and place chunks.
    /// </summary>
    public int BlocksPerChunk = 100;
    /// <summary>
    /// Number of terrain heights CreateVerticies writes. It must not exceed ChunkAmount *
    /// BlocksPerChunk, the length Start gives PointsArray, or the write throws.
    /// </summary>
    public int TotalPoints = 2000;
    private GameObject GlobalManager;
    /// <summary>
    /// Id of the planet now built. WorldSpawn sets it, and it is -1 for the world Start creates.
    /// </summary>
    public int CurrentPlanetID = -1;
    [SerializeField]
    private GameObject MainCam;

    public float WaveWidth1;
    public int WaveHeight1;
    public float WaveWidth2;
    public int WaveHeight2;
    public float WaveWidth3;
    public int WaveHeight3;
    public int ChunkAmount;
    public GameObject Block;
    public GameObject BlockEnd;
    public GameObject RainObject;
    public GameObject BackgroundItemsParentObject;

    [SerializeField]
    private GameObject EmptyPlanetTemplate;
    [SerializeField]
    private GameObject PlanetStorageControllerTemplate;

    public GameObject[] LevelPrefabs;
    private int totalblockcount;
    /// <summary>
    /// Terrain heights from CreateVerticies, stored as (index, height) with index i as x. Start
    /// allocates it before any world is built.
    /// </summary>
    public Vector3[] PointsArray;
    [SerializeField]
    private float offsety;

    public GameObject StartPosition;

    public GameObject InsideShipPosition;

    /// <summary>
    /// Cleared by WorldDestroy and set by the first BlockSpawn of each new world. That first block
    /// is where the player is looked up again and marked as inside the ship.
    /// </summary>
    private bool HasSetFirstBlockY = false;

    public GameObject AtmosphereOverlaySprite;
    public GameObject AtmosphereBackdropSprite;
    public Color PlanetAtmosphereColour;
    public GameObject AtmospherePrefab;

    /// <summary>
    /// Seed of the current world. It offsets the Perlin sample positions in BlockSpawn and
    /// CreateVerticies, and CreateWorld feeds it to UnityEngine.Random.InitState.
    /// </summary>
    private int SeedNum = -1;
    /// <summary>
    /// Every chunk object created since the last WorldDestroy. ChunksUpdate reads it to toggle
    /// chunks by distance.
    /// </summary>
    List<GameObject> ChunkList = new List<GameObject>();
    /// <summary>
    /// Planet parent objects in the scene. The nearest-planet queries search it, and WorldDestroy
    /// destroys and clears it.
    /// </summary>
    List<GameObject> AllPlanets;
    /// <summary>
    /// Everything RandomChanceSpawnPlants and SpawnCloud create, including enemy spawners, bosses,
    /// buildings, wind, geysers and clouds, so DestroyPreviousPlants can remove them all at once.
    /// </summary>
    List<GameObject> AllPlants;
    List<GameObject> AllFloorSquares;
    GameObject[] AllRain;

    /// <summary>
    /// Back and front atmosphere alphas passed to SetAtmosphereColour. A habitability square
    /// outside 1–9 leaves the previous values in place, starting from 0.6 and 0.3.
    /// </summary>
    private float alphaback = 0.6f;
    private float alphafront = 0.3f;

    public GameObject StarGameobject;
    /// <summary>
    /// Background planet slots, paired by index with PrevPlanetsAtmospheres. Update fills them from
    /// the current planet's PreviousPlanets list.
    /// </summary>
    public GameObject[] PrevPlanets;
    public GameObject[] PrevPlanetsAtmospheres;
    public GameObject CurrPlanetController;
    /// <summary>
    /// Oxygen rate chosen for the current world. Update copies it back into OxygenDepletionRate
    /// each frame the player is outside the ship, because inside the ship that rate is forced to
    /// zero.
    /// </summary>
    public float PrevOxygenDepletionRate;
    public float OxygenDepletionRate = 1.0f;
    public float WorldPoisonBuildup = 0;
    public float WorldIceBuildup = 0;
    public float WorldFireBuildup = 0;
    public float WorldLightningBuildup = 0;

    /// <summary>
    /// Wind direction of the current world: 1 for right, -1 for left, 0 for none.
    /// RandomChanceSpawnPlants resets it to 0, and SpawnCloud sets it only on squares 1–3 with
    /// PlanetRandAttribute 1.
    /// </summary>
    public int IsHighWindInt = 0;

    /// <summary>
    /// Read by Update to choose between ship conditions (oxygen rate 0) and surface conditions
    /// (oxygen restored, buildups applied).
    /// </summary>
    public bool PlayerInsideShip = true;

    /// <summary>
    /// True only for habitability squares 1, 2, 4 and 5. It is set in SetWorldStatusEffects.
    /// </summary>
    public bool CanPlanetRain = false;



    public GameObject Spaceship;


    /// <summary>
    /// Moves both the player and the ship along the player's own up axis. On entering, the player
    /// is first moved to a point 3000 units from the origin in that direction, the ship is put
    /// there, and the player is moved 100 units further out. That order matters because the ship
    /// reads the player's position after the first move. On leaving, the ship goes 100 units above
    /// the player, the player goes 10 units above the ship (110 above where they stood), and their
    /// velocity is zeroed so they fall from rest.
    /// </summary>
    public void SetIsInSpaceship(bool b)
    {
        PlayerInsideShip = b;
        // The player is looked up again here because this can be called before Start has set the
        // field.
        player = GameObject.FindGameObjectWithTag("2dplayer");
        if (b)
        {
            player.transform.position = player.transform.up.normalized * 3000.0f;
            Spaceship.transform.position = player.transform.position;
            player.transform.position = Spaceship.transform.position + player.transform.up.normalized * 100.0f;
        }
        else
        {
            Spaceship.transform.position = player.transform.position + player.transform.up * 100.0f;
            player.transform.position = Spaceship.transform.position + player.transform.up * 10.0f;
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

    /// <summary>
    /// Creates an explosion sprite scaled to size on x and y and tinted with Colour, parented to
    /// the object tagged "2dScene". The player takes all five damage values in one Damage call when
    /// the explosion centre is at most RadiusDamage away. For example, an explosion 40 units from
    /// the player with RadiusDamage 50 hits, and one 60 units away does not. Uses the cached player
    /// field, so Start or SetIsInSpaceship must have run first.
    /// </summary>
    public void SpawnExplosion(Color Colour, int size,Vector3 position, float PhysicalDamage, float PoisonDamage, float IceDamage, float FireDamage, float LightningDamage, float RadiusDamage)
    {
        GameObject newexplosion = Instantiate(ExplosionObject, position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);

        newexplosion.transform.localScale = new Vector3(size, size, 1);
        newexplosion.GetComponent<SpriteRenderer>().color = Colour;
        if ((newexplosion.transform.position - player.transform.position).magnitude <= RadiusDamage)
        {
            player.GetComponent<PlayerControl2d>().Healthbar.GetComponent<HealthbarScript>().Damage(PhysicalDamage, PoisonDamage, IceDamage, FireDamage, LightningDamage);

        }
    }
    /// <summary>
    /// Visual-only overload: the same sprite, scale and tint, with no distance check and no damage.
    /// </summary>
    public void SpawnExplosion(Color Colour, int size, Vector3 position)
    {
        GameObject newexplosion = Instantiate(ExplosionObject, position, Quaternion.identity, GameObject.FindGameObjectWithTag("2dScene").transform);

        newexplosion.transform.localScale = new Vector3(size, size, 1);
        newexplosion.GetComponent<SpriteRenderer>().color = Colour;
    }
    // Start is called before the first frame update
    private void Start()
    {
        // The lists must exist before CreateWorld, because WorldDestroy clears AllPlanets and
        // AllFloorSquares without checking them for null. The clock ticks are truncated to int to
        // seed Random, so each run draws a different SeedNum in -9000000..8999999 (the upper bound
        // of the int Range is exclusive). The first world uses planet id -1 and square 4. With no
        // CurrPlanetController yet, its blocks keep their prefab colour and no plants spawn for
        // it.
        AllPlanets = new List<GameObject>();
        AllPlants = new List<GameObject>();
        AllFloorSquares = new List<GameObject>();
        Scene2d = GameObject.FindGameObjectWithTag("2dScene");
        PrevOxygenDepletionRate = OxygenDepletionRate;

        PointsArray = new Vector3[ChunkAmount * BlocksPerChunk];

        this.GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        player = GameObject.FindGameObjectWithTag("2dplayer");

        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);

        SeedNum = UnityEngine.Random.Range(-9000000, 9000000);

        CreateWorld(SeedNum, 1.0f, 2.0f, 3.0f, 4, Color.red, Color.red, 1.0f, -1, "No Planet Name");
    }
    /// <summary>
    /// Reads habitabilitysquare, which CreateWorld sets first, as a 3x3 grid numbered 1–9. The row
    /// (1–3, 4–6, 7–9) sets the atmosphere alphas and the oxygen rate. The column mostly sets the
    /// parallax tint, except that 5 is green rather than grey. Square 6, for example, gives alphas
    /// 0.9 and 0.1, red parallax with the heat shader on, no rain, oxygen 0, fire 7 and lightning
    /// 7. A value outside 1–9 changes only the heat shader (off) and rain (off) and leaves every
    /// other value as it was.
    /// </summary>
    private void SetWorldStatusEffects(GameObject Atmosphere)
    {
        // The alphas must be chosen before the SetAtmosphereColour call further down, which reads
        // them.
        if (habitabilitysquare == 1 || habitabilitysquare == 2 || habitabilitysquare == 3)
        {
            alphaback = 1.0f; alphafront = 0.7f;
        }
        if (habitabilitysquare == 4 || habitabilitysquare == 5 || habitabilitysquare == 6)
        {
            alphaback = 0.9f; alphafront = 0.1f;
        }
        if (habitabilitysquare == 7 || habitabilitysquare == 8 || habitabilitysquare == 9)
        {
            alphaback = 0.0f; alphafront = 0.0f;
        }


        if (habitabilitysquare == 1 || habitabilitysquare == 4 || habitabilitysquare == 7) {
            Parallax1.GetComponent<SpriteRenderer>().color = Color.white;
            Parallax2.GetComponent<SpriteRenderer>().color = Color.white;
            Parallax3.GetComponent<SpriteRenderer>().color = Color.white;
        }
        if (habitabilitysquare == 2 || habitabilitysquare == 8) {
            Parallax1.GetComponent<SpriteRenderer>().color = Color.grey;
            Parallax2.GetComponent<SpriteRenderer>().color = Color.grey;
            Parallax3.GetComponent<SpriteRenderer>().color = Color.grey;
        }
        if (habitabilitysquare == 5) {
            Parallax1.GetComponent<SpriteRenderer>().color = Color.green;
            Parallax2.GetComponent<SpriteRenderer>().color = Color.green;
            Parallax3.GetComponent<SpriteRenderer>().color = Color.green;
        }
        // The heat shader is switched on only for the right-hand column (3, 6, 9) and switched off
        // for every other value, so it never carries over from a previous world.
        if (habitabilitysquare == 3 || habitabilitysquare == 6 || habitabilitysquare == 9) {
            Parallax1.GetComponent<SpriteRenderer>().color = Color.red;
            Parallax2.GetComponent<SpriteRenderer>().color = Color.red;
            Parallax3.GetComponent<SpriteRenderer>().color = Color.red;
            MainCam.GetComponent<CamFollowPlayerScript>().IsHeatEffectShader = true;
        }
        else {
            MainCam.GetComponent<CamFollowPlayerScript>().IsHeatEffectShader = false;
        }
        if (habitabilitysquare == 1 || habitabilitysquare == 2 || habitabilitysquare == 4 || habitabilitysquare == 5)
        {
            CanPlanetRain = true;
        }
        else
        {
            CanPlanetRain = false;
        }


        Atmosphere.GetComponent<AtmosphereReferences>().SetAtmosphereColour(PlanetAtmosphereColour, alphafront, alphaback);
        

        // Squares 1–6 give oxygen rate 0 and squares 7–9 give 2. The four buildup values become
        // per-second rates in Update.
        if (habitabilitysquare == 1)
        {
            OxygenDepletionRate = 0.0f;
            WorldPoisonBuildup = 7.0f;
            WorldIceBuildup = 10.0f;
            WorldFireBuildup = 0.0f;
            WorldLightningBuildup = 10.0f;
        }
        if (habitabilitysquare == 2)
        {
            OxygenDepletionRate = 0.0f;
            WorldPoisonBuildup = 7.0f;
            WorldIceBuildup = 0.0f;
            WorldFireBuildup = 0.0f;
            WorldLightningBuildup = 10.0f;
        }
        if (habitabilitysquare == 3)
        {
            OxygenDepletionRate = 0.0f;
            WorldPoisonBuildup = 7.0f;
            WorldIceBuildup = 0.0f;
            WorldFireBuildup = 10.0f;
            WorldLightningBuildup = 10.0f;
        }
        if (habitabilitysquare == 4)
        {
            OxygenDepletionRate = 0.0f;
            WorldPoisonBuildup = 0.0f;
            WorldIceBuildup = 7.0f;
            WorldFireBuildup = 0.0f;
            WorldLightningBuildup = 7.0f;
        }
        if (habitabilitysquare == 5)
        {
            OxygenDepletionRate = 0.0f;
            WorldPoisonBuildup = 7.0f;
            WorldIceBuildup = 0.0f;
            WorldFireBuildup = 0.0f;
            WorldLightningBuildup = 7.0f;
        }
        if (habitabilitysquare == 6)
        {
            OxygenDepletionRate = 0.0f;
            WorldPoisonBuildup = 0.0f;
            WorldIceBuildup = 0.0f;
            WorldFireBuildup = 7.0f;
            WorldLightningBuildup = 7.0f;
        }
        if (habitabilitysquare == 7)
        {
            OxygenDepletionRate = 2.0f;
            WorldPoisonBuildup = 0.0f;
            WorldIceBuildup = 7.0f;
            WorldFireBuildup = 0.0f;
            WorldLightningBuildup = 0.0f;
        }
        if (habitabilitysquare == 8)
        {
            OxygenDepletionRate = 2.0f;
            WorldPoisonBuildup = 0.0f;
            WorldIceBuildup = 0.0f;
            WorldFireBuildup = 0.0f;
            WorldLightningBuildup = 0.0f;
        }
        if (habitabilitysquare == 9)
        {
            OxygenDepletionRate = 2.0f;
            WorldPoisonBuildup = 0.0f;
            WorldIceBuildup = 0.0f;
            WorldFireBuildup = 7.0f;
            WorldLightningBuildup = 0.0f;
        }
        // Saved so Update can restore the rate after the player leaves the ship, since being
        // inside forces it to zero.
        PrevOxygenDepletionRate = OxygenDepletionRate;


    }

    /// <summary>
    /// Finds the nearest planet parent to each object by straight-line distance and compares the
    /// two. Only planets closer than 100000000 units count. If AllPlanets is empty, both nearest
    /// results stay null and the method returns true. With two planets at (0,0) and (5000,0),
    /// objects at (100,0) and (4900,0) pick different planets and the result is false.
    /// </summary>
    public bool IsOnSamePlanet(GameObject Object1, GameObject Object2)
    {
        float MinD1 = 100000000;
        GameObject MinD1Object = null;
        float MinD2 = 100000000;
        GameObject MinD2Object = null;

        Vector3 d;
        if (AllPlanets != null)
        {
            foreach (GameObject g in AllPlanets)
            {

                d = g.transform.position - Object1.transform.position;
                if (d.magnitude < MinD1)
                {
                    MinD1 = d.magnitude;
                    MinD1Object = g;
                }
            }
            foreach (GameObject g in AllPlanets)
            {

                d = g.transform.position - Object2.transform.position;
                if (d.magnitude < MinD2)
                {
                    MinD2 = d.magnitude;
                    MinD2Object = g;
                }
            }
            if (MinD1Object == MinD2Object)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            Debug.Log("All Planets not set (IsOnSamePlanet)");
            return false;
        }
    }

    /// <summary>
    /// Linear search for the planet parent whose position is closest to ThisPosition. It returns
    /// null when AllPlanets is null or empty, or when every planet is 100000000 units or more away.
    /// </summary>
    public GameObject GetNearestPlanet(Vector3 ThisPosition)
    {
        float MinD1 = 100000000;
        GameObject MinD1Object = null;

        Vector3 d;
        if (AllPlanets != null)
        {
            foreach (GameObject g in AllPlanets)
            {

                d = g.transform.position - ThisPosition;
                if (d.magnitude < MinD1)
                {
                    MinD1 = d.magnitude;
                    MinD1Object = g;
                }
            }
            if (MinD1Object != null)
            {
                Vector3 a = ThisPosition - MinD1Object.transform.position;
            }

            return MinD1Object;

        }
        else
        {
            Debug.Log("Get nearest planet failed - Allplanets == null");
            return null;
        }
    }

    /// <summary>
    /// Returns the unit vector pointing from the nearest planet's centre out to ThisPosition, which
    /// is the local "up" there. With a planet at the origin, a position of (0,-2000,0) gives
    /// (0,-1,0). It returns the zero vector when there is no planet to measure from.
    /// </summary>
    public Vector3 GetGravityVector(Vector3 ThisPosition)
    {
        float MinD1 = 100000000;
        GameObject MinD1Object = null;

        Vector3 d;
        if (AllPlanets != null)
        {
            foreach (GameObject g in AllPlanets)
            {

                d = g.transform.position - ThisPosition;
                if (d.magnitude < MinD1)
                {
                    MinD1 = d.magnitude;
                    MinD1Object = g;
                }
            }

            if (MinD1Object != null)
            {
                return (ThisPosition - MinD1Object.transform.position).normalized;
            }
            else
            {
                return new Vector3(0, 0, 0);
            }

        }
        else
        {
            Debug.Log("Get nearest planet (Vector3) failed - Allplanets == null");
            return new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Reads every world parameter from the planet's Planetscript_SINGLE_ and the material colour
    /// of its parent star, then rebuilds the world through CreateWorld. Storing
    /// CurrPlanetController first matters, because BlockSpawn, RandomChanceSpawnPlants and Update
    /// read it during and after the build.
    /// </summary>
    public void CreateWorldFromMap(GameObject PlanetController)
    {

        CurrPlanetController = PlanetController;
        int id = PlanetController.GetComponent<Planetscript_SINGLE_>().ThisPlanetID;
        String planetname = PlanetController.GetComponent<Planetscript_SINGLE_>().planetname;
        int seed = PlanetController.GetComponent<Planetscript_SINGLE_>().PlanetSeed;
        float atm = PlanetController.GetComponent<Planetscript_SINGLE_>().Atmosphere;
        float tem = PlanetController.GetComponent<Planetscript_SINGLE_>().Temperature;
        float hab = PlanetController.GetComponent<Planetscript_SINGLE_>().habitability;
        int habsquare = PlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare;
        Color pcolour = PlanetController.GetComponent<Planetscript_SINGLE_>().PlanetAtmosphereColour;
        Color starcolour = PlanetController.GetComponent<Planetscript_SINGLE_>().ParentStar.GetComponent<MeshRenderer>().material.color;
        float starsize = 1f;
        // The star shrinks as the planet's number from its star grows: (11 - n - 1.5) / 2. Planet
        // 1 gives 4.25, planet 3 gives 3.25, and planet 9 gives 0.25.
        starsize = 11f - PlanetController.GetComponent<Planetscript_SINGLE_>().PlanetNumberFromStar - 1.5f;
        starsize /= 2f;
        CreateWorld(seed, atm, tem, hab, habsquare, pcolour, starcolour, starsize, id, planetname);

    }

    /// <summary>
    /// Rebuilds the 2D world from scratch. The habitability square must be stored before
    /// WorldSpawn, since SetWorldStatusEffects reads it there.
    /// </summary>
    public void CreateWorld(int Seed, float atm, float tem, float hab, int habsquare, Color pcolour, Color StarColour, float StarSize, int thisplanetid, String planetname)
    {
        HasAssignedBackgroundPlanetMaterials = false;

        StarGameobject.GetComponent<star2dscript>().SetStarVariables(StarColour, StarSize);

        PlanetAtmosphereColour = pcolour;

        // Stays false during the rebuild, and WorldDestroy clears hasdoneplantspawn. Once set true
        // below, the next Update with the 2D scene active spawns this world's plants.
        hasdonecreateworld = false;
        xoffset = 0;
        atmosphere = atm;
        temperature = tem;
        habitability = hab;
        habitabilitysquare = habsquare;

        // The old planet is removed before reseeding and spawning. Unity's Destroy takes effect at
        // the end of the frame, so the old parent objects still exist while the new ones are
        // created.
        WorldDestroy();
        SeedNum = Seed;
        // Reseeding with the planet's seed makes the spawn sequence repeatable. The plants are
        // drawn later, in Update, from the same global generator, so any other Random calls made
        // in between change what they get.
        UnityEngine.Random.InitState(SeedNum);
        WorldSpawn(0, 0, thisplanetid, planetname);
        hasdonecreateworld = true;
    }

    /// <summary>
    /// Fills PointsArray with terrain heights. Each is the sum of three Perlin noise samples scaled
    /// by WaveHeight1–3 and truncated to int.
    /// </summary>
    private void CreateVerticies(int offsetz)
    {
        Vector3 p;
        int i = 0;
        int j;

        for (i = 0; i < TotalPoints; i++) //build vericies
        {
            // Adding the seed shifts the sample position, so different seeds read different
            // stretches of the same noise. The +5000 and +10000 offsets keep the three layers from
            // repeating one another. With WaveHeight1 = 10 and a noise value of 0.57, the first
            // layer adds 5.
            j = i + SeedNum;
            int x = (int)(WaveHeight1 * Mathf.PerlinNoise(((float)j) / WaveWidth1, 0));
            int y = (int)(WaveHeight2 * Mathf.PerlinNoise(((float)(j + 5000) / WaveWidth2), 0));
            int z = (int)(WaveHeight3 * Mathf.PerlinNoise(((float)(j + 10000) / WaveWidth3), 0));
            p = new Vector2(i, (float)(x + y + z));
            PointsArray[i] = p;
        }
    }

    private float angle = 0.0f;

    /// <summary>
    /// Removes the current planet: every planet parent, and with it its chunks, blocks and
    /// atmosphere. It also clears the floor and chunk lists and resets the flags used to spawn
    /// plants and set up the first block. Plants in AllPlants are not destroyed here;
    /// RandomChanceSpawnPlants clears them before spawning new ones.
    /// </summary>
    private void WorldDestroy()
    {
        hasdoneplantspawn = false;
        AllRain = GameObject.FindGameObjectsWithTag("RainObject");
        //Destroy all current chunks
        if (AllPlanets != null)
        {
            foreach (GameObject g in AllPlanets)
            {
                Destroy(g);
            }
        }
        AllPlanets.Clear();
        AllFloorSquares.Clear();

        HasSetFirstBlockY = false;
        ChunkList.Clear();
    }
    /// <summary>
    /// Reuses the PlanetStorageController whose thisplanetid matches the requested id. If several
    /// match, the last one found is used. If none matches, a new one is made from the template and
    /// given the id and name. A planet parent is then created under the 2D scene, with its
    /// atmosphere, status effects and ChunkAmount chunks of blocks, and it is registered in
    /// AllPlanets.
    /// </summary>
    private void WorldSpawn(int wxoff, int wyoff, int planetid, string planetname)
    {
        WorldOffsetVector.z = 0;
        WorldOffsetVector.x = wxoff;
        WorldOffsetVector.y = wyoff;


        CurrentPlanetID = planetid;


        GameObject[] AllPlanetStorageControllers = GameObject.FindGameObjectsWithTag("PlanetStorageController");

        // Stays true only when no existing storage controller carries this planet id, which is the
        // case that creates a new one.
        bool HasEncountered = true;
        GameObject unvisitedplanet = null;
        foreach (GameObject g in AllPlanetStorageControllers)
        {
            if (g.GetComponent<PlanetController>().thisplanetid == planetid)
            {
                unvisitedplanet = g;
                HasEncountered = false;
            }
        }

        if (HasEncountered)
        {
            unvisitedplanet = Instantiate(PlanetStorageControllerTemplate);
        }

        GameObject CurrentPlanetsParent = Instantiate(EmptyPlanetTemplate);
        CurrentPlanetsParent.name = "Planet ";
        CurrentPlanetsParent.tag = "2dPlanet";
        CurrentPlanetsParent.transform.position = new Vector3(0, 0, 0);
        CurrentPlanetsParent.transform.parent = Scene2d.transform;
        CurrentPlanetsParent.GetComponent<PlanetParentIDScript>().ThisPlanetID = planetid;
        unvisitedplanet.GetComponent<PlanetController>().thisplanetid = planetid;
        unvisitedplanet.GetComponent<PlanetController>().thisplanetname = planetname;

        // The atmosphere sits at z = 6 under the planet parent. It is passed straight to
        // SetWorldStatusEffects to be tinted with the chosen alphas.
        GameObject Atmosphere = Instantiate(AtmospherePrefab, new Vector3(0, 0, 6), Quaternion.identity, CurrentPlanetsParent.transform);

        SetWorldStatusEffects(Atmosphere);


        worldspawni = 0;
        // Chunks are numbered 0..ChunkAmount-1, and each produces BlocksPerChunk blocks with
        // global indices chunk * BlocksPerChunk + k.
        while (worldspawni < ChunkAmount)
        {
            ChunkSpawn(worldspawni, Block, 0, CurrentPlanetsParent);
            worldspawni++;
        }
        worldspawni++;
        // The parent is moved only after all blocks exist, so any non-zero offset shifts the whole
        // planet as one. CreateWorld passes 0,0, so it stays at the origin.
        CurrentPlanetsParent.transform.position = new Vector3(wxoff, wyoff, 0);

        AllPlanets.Add(CurrentPlanetsParent);
    }

    /// <summary>
    /// Destroys every spawned background object, then empties the list so the next spawn pass
    /// starts clean.
    /// </summary>
    private void DestroyPreviousPlants()
    {
        if (AllPlants != null)
        {
            foreach (GameObject g in AllPlants)
            {
                Destroy(g);
            }
        }

        AllPlants.Clear();
    }

    private void RandSpawnItems(bool tree, bool plantenemy, bool grass, bool bush, bool rock, bool geyser, bool cloud)
    {
    }

    /// <summary>
    /// Called once per cloud slot by RandomChanceSpawnPlants, and creates at most one hazard, wind
    /// or cloud, depending on the current planet's square. Squares 7 and 9 may get a geyser that
    /// deals ice or fire damage, and square 8 gets nothing. Squares 1–3 get dark clouds scaled 4–14
    /// and, when PlanetRandAttribute is 1, high wind with a chance of a wind object. Squares 4–6
    /// get white clouds scaled 1–2.
    /// </summary>
    private void SpawnCloud(Vector3 pos, Vector3 poscloud)
    {
        int CloudNum = 1;

        int CloudSpeed = 0;

        Color ColourCloud = Color.white;
        if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 8 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9)
        {
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9)
            {
                // Range(0, 100) returns 0..99, so "> 50" passes for 51..99, a 49% chance. The wind
                // and cloud rolls below use the same test.
                if (UnityEngine.Random.Range(0, 100) > 50)
                {
                    GameObject newgeohazard = Instantiate(Geyser1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);

                    newgeohazard.GetComponent<GeyserScript>().RandMin = 2;
                    newgeohazard.GetComponent<GeyserScript>().RandMax = 10;
                    if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7)
                    {
                        newgeohazard.GetComponent<SpriteRenderer>().color = Color.white;
                        newgeohazard.GetComponent<GeyserScript>().PhysicalDamage = 20.0f;
                        newgeohazard.GetComponent<GeyserScript>().IceDamage = 50.0f;
                    }
                    if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9)
                    {
                        newgeohazard.GetComponent<SpriteRenderer>().color = Color.red;
                        newgeohazard.GetComponent<GeyserScript>().PhysicalDamage = 20.0f;
                        newgeohazard.GetComponent<GeyserScript>().FireDamage = 50.0f;
                    }
                    newgeohazard.transform.localScale = new Vector3(100, 100, 1);
                    AllPlants.Add(newgeohazard);
                }
            }
        }
        else
        {
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 1 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 2 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 3)
            {
                // Integer Range excludes its upper bound, so this scale is 4..14. The white-cloud
                // branch below gives 1 or 2.
                CloudNum = UnityEngine.Random.Range(4, 15);
                ColourCloud = Color.black;
                // Only this attribute gives the world wind. The direction is stored in
                // IsHighWindInt and used as the sign of the cloud and wind speeds: 400 for clouds,
                // 450 for wind objects.
                if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PlanetRandAttribute == 1)
                {
                    if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsWindRight)
                    {
                        IsHighWindInt = 1;
                        CloudSpeed = 400;
                    }
                    else
                    {
                        IsHighWindInt = -1;
                        CloudSpeed = -400;
                    }
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        // The wind object is moved along pos's own direction by -100..19 units.
                        // From a base radius of 2000, it ends up 1900 to 2019 units from the
                        // origin.
                        Vector3 newwindpos = pos + pos.normalized * UnityEngine.Random.Range(-100, 20);
                        GameObject newwind = Instantiate(Wind1, newwindpos, Quaternion.identity, BackgroundItemsParentObject.transform);
                        newwind.GetComponent<SpriteAnimator>().cloudspeed = 450 * IsHighWindInt;
                        newwind.transform.localScale = new Vector3(100.0f, 100.0f, 1);

                        AllPlants.Add(newwind);
                    }
                }
            }
            else
            {
                CloudNum = UnityEngine.Random.Range(1, 3);
                ColourCloud = Color.white;
            }



            

            

            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                GameObject newcloud = Instantiate(Cloud1, poscloud, Quaternion.identity, BackgroundItemsParentObject.transform);



                // The speed and tint go on a referenced child object, while the scale goes on the
                // root. A cloud's speed is 0 unless this world has high wind.
                newcloud.GetComponent<SimpleReference>().TheReferenceGameobject.GetComponent<SpriteAnimator>().cloudspeed = CloudSpeed;
                newcloud.transform.localScale = new Vector3(CloudNum, CloudNum, 1);
                newcloud.GetComponent<SimpleReference>().TheReferenceGameobject.GetComponent<SpriteRenderer>().color = ColourCloud;
                AllPlants.Add(newcloud);
            }
        }
    }

    /// <summary>
    /// Replaces all background objects for the current planet, drawing positions from the global
    /// Random generator. Enemy spawners, bosses and the square-5 building all share one random
    /// point 2000 units from the origin. Then RandNumPlants attempts each pick one of five item
    /// types, and numcloud calls go to SpawnCloud. Without a CurrPlanetController the old objects
    /// are still removed, but nothing new is created.
    /// </summary>
    private void RandomChanceSpawnPlants()
    {
        // The wind state is cleared first, so a windless world never keeps the direction of the
        // previous planet.
        IsHighWindInt = 0;
        DestroyPreviousPlants();


        int numitems = 100;
        int idxitem = 0;
        int numcloud = 50;
        int idxcloud = 0;

        bool CanSpawn1 = false;
        bool CanSpawn2 = false;
        bool CanSpawn3 = false;
        bool CanSpawn4 = false;
        bool CanSpawn5 = false;

        // Random vectors in a 20x20 square, normalised and scaled, give points on a circle of
        // radius 2000. The cloud points fall 1950 to 2249 units out.
        Vector3 pos = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-10.0f, 10.0f), 0);
        pos = pos.normalized * 2000;
        Vector3 poscloud = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-10.0f, 10.0f), 0);
        poscloud = poscloud.normalized * UnityEngine.Random.Range(1950, 2250);

        
        if (CurrPlanetController != null)
        {
            numitems = CurrPlanetController.GetComponent<Planetscript_SINGLE_>().RandNumPlants;
            Debug.Log("Planet Rand Attribute: " + CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PlanetRandAttribute);

            // Each flag on the planet adds one spawner at the shared point. Several flags place
            // several objects at the same position.
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsSlime1)
            {
                GameObject newspawnerenemy = Instantiate(SlimeSpawner1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsSnake1)
            {
                GameObject newspawnerenemy = Instantiate(SnakeSpawner1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsBat1)
            {
                GameObject newspawnerenemy = Instantiate(BatSpawner1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsWheel1)
            {
                GameObject newspawnerenemy = Instantiate(WheelSpawner1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsSkeletonMage1)
            {
                GameObject newspawnerenemy = Instantiate(SkeletonMageSpawner1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsBoss1)
            {
                GameObject newspawnerenemy = Instantiate(Boss1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().IsBossSnake1)
            {
                GameObject newspawnerenemy = Instantiate(BossSnake1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                AllPlants.Add(newspawnerenemy);
            }
            // Per square, these flags allow item types 0 to 4 (tree, plant enemy, grass, bush,
            // rock). The cloud count is 100 for squares 1–3 and 50 for the rest. Squares outside
            // 1–9 keep everything off except the default of 50 cloud slots.
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 1) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = true; CanSpawn4 = false; CanSpawn5 = true; numcloud = 100; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 2) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = true; CanSpawn4 = false; CanSpawn5 = true; numcloud = 100; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 3) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = true; CanSpawn4 = false; CanSpawn5 = true; numcloud = 100; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 4) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = true; CanSpawn4 = true; CanSpawn5 = true; numcloud = 50; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 5) {
                CanSpawn1 = true; CanSpawn2 = true; CanSpawn3 = true; CanSpawn4 = true; CanSpawn5 = true; numcloud = 50;

                GameObject newbuilding = Instantiate(NpcGroupBuilding1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);

                AllPlants.Add(newbuilding);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 6) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = true; CanSpawn4 = true; CanSpawn5 = true; numcloud = 50; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = false; CanSpawn4 = false; CanSpawn5 = true; numcloud = 50; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 8) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = false; CanSpawn4 = false; CanSpawn5 = true; numcloud = 50; }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9) { CanSpawn1 = false; CanSpawn2 = false; CanSpawn3 = false; CanSpawn4 = false; CanSpawn5 = true; numcloud = 50; }

            

            // Each attempt rolls one type from 0 to 4 and spawns only if that type is allowed. On
            // square 4, with three of five types allowed and 100 attempts, about 60 items appear,
            // each 2000 units from the origin.
            for (idxitem = 0; idxitem < numitems; idxitem++)
            {
                pos = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-10.0f, 10.0f), 0);
                pos = pos.normalized * 2000;
                poscloud = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-10.0f, 10.0f), 0);
                poscloud = poscloud.normalized * UnityEngine.Random.Range(1950, 2250);
                int randspawn = UnityEngine.Random.Range(0, 5);
                if (randspawn == 0 && CanSpawn1)
                {
                    GameObject newtree = Instantiate(Tree1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                    AllPlants.Add(newtree);
                }
                if (randspawn == 1 && CanSpawn2)
                {
                    GameObject newplant = Instantiate(plantenemy1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                    AllPlants.Add(newplant);
                }
                if (randspawn == 2 && CanSpawn3)
                {
                    GameObject newgrass = Instantiate(Grass1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                    AllPlants.Add(newgrass);
                }
                if (randspawn == 3 && CanSpawn4)
                {
                    GameObject newbush = Instantiate(Bush1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);
                    AllPlants.Add(newbush);
                }
                if (randspawn == 4 && CanSpawn5)
                {
                    GameObject newrock = Instantiate(Rock1, pos, Quaternion.identity, BackgroundItemsParentObject.transform);

                    AllPlants.Add(newrock);
                }
            }

            // These cloud points use a 1850 to 2099 radius. SpawnCloud may still spawn nothing for
            // a given slot.
            for (idxcloud = 0; idxcloud < numcloud; idxcloud++)
            {

                pos = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-10.0f, 10.0f), 0);
                pos = pos.normalized * 2000;
                poscloud = new Vector3(UnityEngine.Random.Range(-10.0f, 10.0f), UnityEngine.Random.Range(-10.0f, 10.0f), 0);
                poscloud = poscloud.normalized * UnityEngine.Random.Range(1850, 2100);
                SpawnCloud(pos, poscloud);

            }
        }
    }

    /// <summary>
    /// Places block i on a circle of radius 1000 at an angle of i radians. Block 0 sits at (1000,
    /// 0) and block 1 at about (540, 841). Because the angle steps a whole radian each time,
    /// successive blocks wrap around the circle and fill it unevenly instead of walking round in
    /// order. Each block is tinted from the current planet's square, rotated to face outward, and
    /// added to AllFloorSquares.
    /// </summary>
    private void BlockSpawn(int i, GameObject parentchunk, GameObject Blocktype)
    {
        angle += 0.1f;

        int j = i + SeedNum;
        int x = (int)(WaveHeight1 * Mathf.PerlinNoise(((float)j) / WaveWidth1, 0));
        int y = (int)(WaveHeight2 * Mathf.PerlinNoise(((float)(j + 5000) / WaveWidth2), 0));
        int z = (int)(WaveHeight3 * Mathf.PerlinNoise(((float)(j + 10000) / WaveWidth3), 0));
        xoffset += (int)Blocktype.GetComponent<BoxCollider2D>().size.x;
        // Instantiate with a parent keeps this world-space position, so a chunk's own offset does
        // not move its blocks at spawn time.
        GameObject newblock = Instantiate(Blocktype, new Vector3(Mathf.Cos((float)i) * 1000.0f, Mathf.Sin((float)i) * 1000.0f, 0), Quaternion.identity, parentchunk.transform);

        // The floor colour index follows the same columns as the parallax tint: 0 for 1/4/7, 1 for
        // 2/8, 2 for 5, and 3 for 3/6/9. With no planet controller, as for the world Start builds,
        // the prefab's own colour stays.
        if(CurrPlanetController != null)
        {
            if(CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 1 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 4 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 7)
            {
                newblock.GetComponent<PlanetFloorScript>().SetFloorColour(0);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 2 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 8)
            {
                newblock.GetComponent<PlanetFloorScript>().SetFloorColour(1);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 5)
            {
                newblock.GetComponent<PlanetFloorScript>().SetFloorColour(2);
            }
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 3 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 6 || CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare == 9)
            {
                newblock.GetComponent<PlanetFloorScript>().SetFloorColour(3);
            }
        }
        AllFloorSquares.Add(newblock);

        // Setting up to the normalised position turns the block so its top faces away from the
        // planet centre.
        newblock.transform.up = newblock.transform.position.normalized;

        totalblockcount += 1;

        // The running block count keeps names unique across rebuilds, because WorldDestroy does
        // not reset it.
        newblock.name = ("Square " + totalblockcount + " (" + newblock.transform.position.x + ", " + newblock.transform.position.y + ", " + newblock.transform.position.z + ")");

        // Runs once per world. It refreshes the cached player and marks them as inside the ship,
        // so Update applies ship conditions until SetIsInSpaceship(false) is called.
        if (!HasSetFirstBlockY)
        {
            HasSetFirstBlockY = true;
            player = GameObject.FindGameObjectWithTag("2dplayer");

            PlayerInsideShip = true;
        }
    }

    /// <summary>
    /// Creates an empty chunk object tagged "2dChunk" under the planet parent and records it in
    /// ChunkList. For chunktype 0 it fills the chunk with BlocksPerChunk blocks; any other
    /// chunktype leaves it empty.
    /// </summary>
    private void ChunkSpawn(int chunknum, GameObject blocktype, int chunktype, GameObject PlanetParent)
    {
        GameObject NewChunk = new GameObject("Chunk " + chunknum);
        NewChunk.tag = "2dChunk";
        // This local x equals the chunk's first block index, for example chunk 3 with 100 blocks
        // per chunk sits at x = 300, and ChunksUpdate measures distance from it.
        NewChunk.transform.position = new Vector3((chunknum * BlocksPerChunk), 0, 0);
        NewChunk.transform.parent = PlanetParent.transform;
        ChunkList.Add(NewChunk);


        int i;
        if (chunktype == 0)
        {
            for (i = 0; i < BlocksPerChunk; i++)
            {
                BlockSpawn(i + chunknum * BlocksPerChunk, NewChunk, blocktype);

            }
        }
    }
    /// <summary>
    /// Switches each chunk on or off by horizontal distance alone between the chunk origin and the
    /// player. With chunk x = 300 and player x = 50, the gap of 250 exceeds 200 and the chunk is
    /// turned off. It needs the player field to be set.
    /// </summary>
    private void ChunksUpdate()
    {
        foreach (GameObject chunk in ChunkList)
        {
            Vector3 d = new Vector3(chunk.transform.position.x - player.transform.position.x, 0, 0);
            if (d.magnitude > 200)
            {
                chunk.SetActive(false);
            }
            else
            {
                chunk.SetActive(true);
            }
        }
    }

    /// <summary>
    /// hasdonecreateworld is true once a world is fully built. hasdoneplantspawn is true once its
    /// plants exist. Update spawns plants when the first is set and the second is not.
    /// </summary>
    private bool hasdonecreateworld = false;
    private bool hasdoneplantspawn = false;

    /// <summary>
    /// Makes Update copy the background planet materials only once per world. CreateWorld clears
    /// it.
    /// </summary>
    private bool HasAssignedBackgroundPlanetMaterials = false;

    float atmosphere;
    float temperature;
    float habitability;
    /// <summary>
    /// Grid cell 1–9 of the current world. It drives SetWorldStatusEffects.
    /// </summary>
    int habitabilitysquare;
    int worldspawni;

    int xoffset;

    Vector3 WorldOffsetVector;

    [Header("Background / Plants")]
    public GameObject plantenemy1;
    public GameObject Tree1;
    public GameObject Grass1;
    public GameObject Bush1;
    public GameObject Rock1;
    public GameObject Cloud1;
    public GameObject Wind1;
    public GameObject SlimeSpawner1;
    public GameObject SnakeSpawner1;
    public GameObject BatSpawner1;
    public GameObject WheelSpawner1;
    public GameObject SkeletonMageSpawner1;
    public GameObject Boss1;
    public GameObject BossSnake1;
    /// <summary>
    /// Tracks indexed by habitability square minus one. Square 5, for example, plays element 4.
    /// </summary>
    public GameObject[] PlanetMusicObjects;
    public GameObject NpcGroupBuilding1;
    public GameObject Geyser1;



    private GameObject Scene2d;

    bool DoneMusicSet = false;
    int CurrentPlanetMusic = -1;

    // Update is called once per frame
    void Update()
    {
        if(CurrPlanetController != null)
        {
            // Leaving the planet scene stops every track and clears DoneMusicSet, so the right
            // track starts again on return. Inside the scene, the track is chosen only on the
            // first frame after that.
            if (GlobalManager.GetComponent<GlobalManager>().isplanetscene == false)
            {
                DoneMusicSet = false;
                int miu = 0;
                for (miu = 0; miu < PlanetMusicObjects.Length; miu += 1)
                {
                    PlanetMusicObjects[miu].GetComponent<AudioSource>().Stop();
                }
            }
            else
            {
                if (DoneMusicSet == false)
                {
                    CurrentPlanetMusic = CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare;
                    int miu = 0;
                    for (miu = 0; miu < PlanetMusicObjects.Length; miu += 1)
                    {
                        PlanetMusicObjects[miu].GetComponent<AudioSource>().Stop();
                        // Every track is stopped and only the one matching the square is played,
                        // so exactly one can be running. A square with no matching element leaves
                        // all of them silent.
                        if ((CurrentPlanetMusic - 1) == miu)
                        {
                            PlanetMusicObjects[miu].GetComponent<AudioSource>().Play();
                        }
                    }
                    DoneMusicSet = true;
                }
            }
            int miu2 = 0;
            for (miu2 = 0; miu2 < PlanetMusicObjects.Length; miu2 += 1)
            {
                // Volume is copied from the global setting every frame, so changes to it take
                // effect at once.
                PlanetMusicObjects[miu2].GetComponent<AudioSource>().volume = GlobalManager.GetComponent<GlobalManager>().MusicMasterVolume;
            }

            // Waits until the planet controller reports its material as assigned, then runs once.
            // Slot i is shown only when i is below the length of the planet's PreviousPlanets
            // list; the inner loop's i == j test matches exactly one j in that case. Slot i then
            // takes that planet's sphere material.
            if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().HasAssignedMaterial && HasAssignedBackgroundPlanetMaterials == false)
            {
                int i = 0;
                int j = 0;
                for (i = 0; i < PrevPlanets.Length; i++)
                {
                    if (PrevPlanets[i] != null)
                    {
                        PrevPlanets[i].SetActive(false);
                        PrevPlanetsAtmospheres[i].SetActive(false);
                        for (j = 0; j < CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets.Length; j++)
                        {
                            if (i == j)
                            {
                                PrevPlanets[i].SetActive(true);
                                // Planets on squares 7–9 are shown with no atmosphere ring. The
                                // rest get their atmosphere colour with alpha fixed at 0.7.
                                if (CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare != 7 && CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare != 8 && CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare != 9)
                                {
                                    PrevPlanetsAtmospheres[i].SetActive(true);
                                }
                                PrevPlanets[i].GetComponent<Renderer>().material = CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().PlanetSphere.GetComponent<Renderer>().material;
                                Color prevpa = new Color(CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().PlanetAtmosphereColour.r,
                                                     CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().PlanetAtmosphereColour.g,
                                                     CurrPlanetController.GetComponent<Planetscript_SINGLE_>().PreviousPlanets[j].GetComponent<Planetscript_SINGLE_>().PlanetAtmosphereColour.b, 0.7f);
                                PrevPlanetsAtmospheres[i].GetComponent<Renderer>().material.color = prevpa;
                            }
                        }
                    }
                }

                HasAssignedBackgroundPlanetMaterials = true;
            }
        }
        if (Scene2d.activeSelf)
        {
            // Spawning waits for an active 2D scene and a finished CreateWorld, and the flag keeps
            // it to once per world.
            if (hasdonecreateworld && !hasdoneplantspawn)
            {
                RandomChanceSpawnPlants();
                hasdoneplantspawn = true;
            }
        }

        // Outside the ship, each buildup bar that has not completed is fed the negated world rate
        // times the frame time, tagged 0 for poison, 1 for ice, 2 for fire and 3 for lightning.
        // With WorldIceBuildup = 7 and a 0.02 s frame, the ice bar gets Damage(-0.14, 1). Once a
        // bar reports BuildupComplete, it receives nothing more.
        if (!PlayerInsideShip)
        {
            OxygenDepletionRate = PrevOxygenDepletionRate;

            if (player != null)
            {
                if (player.GetComponent<PlayerControl2d>().PoisonBuildupBar.GetComponent<HealthbarScript>().BuildupComplete == false)
                {
                    player.GetComponent<PlayerControl2d>().PoisonBuildupBar.GetComponent<HealthbarScript>().Damage(-WorldPoisonBuildup * Time.deltaTime, 0);
                }
                if (player.GetComponent<PlayerControl2d>().IceBuildupBar.GetComponent<HealthbarScript>().BuildupComplete == false)
                {
                    player.GetComponent<PlayerControl2d>().IceBuildupBar.GetComponent<HealthbarScript>().Damage(-WorldIceBuildup * Time.deltaTime, 1);
                }
                if (player.GetComponent<PlayerControl2d>().FireBuildupBar.GetComponent<HealthbarScript>().BuildupComplete == false)
                {
                    player.GetComponent<PlayerControl2d>().FireBuildupBar.GetComponent<HealthbarScript>().Damage(-WorldFireBuildup * Time.deltaTime, 2);
                }
                if (player.GetComponent<PlayerControl2d>().LightningBuildupBar.GetComponent<HealthbarScript>().BuildupComplete == false)
                {
                    player.GetComponent<PlayerControl2d>().LightningBuildupBar.GetComponent<HealthbarScript>().Damage(-WorldLightningBuildup * Time.deltaTime, 3);
                }
            }
        }
        else
        {
            // Inside the ship the oxygen rate is held at zero. PrevOxygenDepletionRate keeps the
            // world value so it can be restored when the player leaves.
            OxygenDepletionRate = 0.0f;
        }
        
    }
}
