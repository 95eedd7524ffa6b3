/*
 * Switches between the galaxy view and the planet view by activating one of two root objects, and
 * handles the pause menu, music volume and debug mode. In debug mode, V flips the view. Once the
 * galaxy spawner reports a created galaxy and the player is set up, Update runs a one-time
 * startup: it flips the view twice and builds the world for the first planet found.
 */
using UnityEngine;
public class GlobalManager : MonoBehaviour
{
    public GameObject GalaxySceneStuff;
    public GameObject PlanetSceneStuff;
    public bool isplanetscene = true;
    public bool IsPauseMenu = false;
    public GameObject PauseMenu;
    public GameObject PlanetSelectMusicObject;
    private GameObject playercam;
    private GameObject player;
    private GameObject[] AllPlanets;
    public GameObject PlanetMainSceneManager;
    private GameObject GalaxySpawner;
    private bool Hascreatedworld = false;
    public bool IsDebugMode = false;
    public float MusicMasterVolume = 0.2f;

    public float EnemyWorthMultiplier = 0.3f;
    public float ItemWorthMultiplier = 10f;
    /// <summary>
    /// Writes the volume straight to the planet-select music source.
    /// </summary>
    public void ChangeMusicVolume(float volume)
    {
        MusicMasterVolume = volume;
        PlanetSelectMusicObject.GetComponent<AudioSource>().volume = MusicMasterVolume;
    }
    public void ToggleDebugMode(bool val)
    {
        IsDebugMode = val;
    }
    public void ToggleDebugMode()
    {
        IsDebugMode = !IsDebugMode;
    }

    public AllResourceStorage UniversalStorageChest;
    // Start is called before the first frame update
    void Start()
    {
        OneTimeSceneSetup = false;
        GalaxySpawner = GameObject.FindGameObjectWithTag("GalaxySpawner");
        playercam = GameObject.FindGameObjectWithTag("MainCamera");
        player = GameObject.FindGameObjectWithTag("2dplayer");
    }
    /// <summary>
    /// OneTimeSceneSetup guards the startup block. HasOneTimeSpaceshipSet pairs the music calls, so
    /// entering a planet stops the music once and returning to the galaxy plays it once.
    /// </summary>
    private bool OneTimeSceneSetup = false;
    private bool HasOneTimeSpaceshipSet = false;
    /// <summary>
    /// Does nothing unless both roots are assigned. On entering the planet view, the music stops
    /// and MainSceneManager is told the player is in the spaceship, but only on the first entry
    /// since the last galaxy visit.
    /// </summary>
    public void ChangeMapScene()
    {
        if (GalaxySceneStuff != null && PlanetSceneStuff != null)
        {
            isplanetscene = !isplanetscene;
            if (isplanetscene)
            {
                GalaxySceneStuff.SetActive(false);
                PlanetSceneStuff.SetActive(true);
                if (!HasOneTimeSpaceshipSet)
                {
                    PlanetSelectMusicObject.GetComponent<AudioSource>().Stop();
                    PlanetMainSceneManager.GetComponent<MainSceneManager>().SetIsInSpaceship(true);
                    HasOneTimeSpaceshipSet = true;
                }
            }
            else
            {
                Hascreatedworld = false;
                GalaxySceneStuff.SetActive(true);
                PlanetSceneStuff.SetActive(false);
                if (HasOneTimeSpaceshipSet)
                {
                    PlanetSelectMusicObject.GetComponent<AudioSource>().Play();
                    HasOneTimeSpaceshipSet = false;
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // FindGameObjectsWithTag returns an array, possibly empty, so this branch runs only on the
        // first Update and the startup check can begin on the next frame.
        if(AllPlanets == null)
        {
            AllPlanets = GameObject.FindGameObjectsWithTag("planet");
        }else if (GalaxySpawner!=null&&player.GetComponent<PlayerControl2d>().IsPlayerSetup&&!OneTimeSceneSetup&&GalaxySpawner.GetComponent<GalaxySpawner_SINGLE_>().isgalaxycreated)//startup 3d setup
        {
            AllPlanets = GameObject.FindGameObjectsWithTag("planet");
            // Two toggles leave isplanetscene unchanged but run both branches. Starting from true,
            // the first goes to the galaxy (no music, since the flag is false) and the second
            // returns to the planet, stopping the music and setting the spaceship state.
            ChangeMapScene();
            ChangeMapScene();
            OneTimeSceneSetup = true;
            if (AllPlanets[0] != null)
            {
                // The first object tagged "planet" seeds the starting world.
                PlanetMainSceneManager.GetComponent<MainSceneManager>().CreateWorldFromMap(AllPlanets[0]);//sets up first star
            }
        }
        // The menu is shown or hidden every frame from the flag. The cursor is freed while paused,
        // but nothing here locks it again.
        if (IsPauseMenu == true)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            PauseMenu.SetActive(true);
        }
        else
        {
            PauseMenu.SetActive(false);
        }
        // The toggle comes after the menu update, so the menu changes on the next frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IsPauseMenu = !IsPauseMenu;
        }
        // Flipping is allowed only in debug mode.
        if (IsDebugMode && Input.GetKeyDown(KeyCode.V))
        {
            ChangeMapScene();
        }
    }
}
