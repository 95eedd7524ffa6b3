/*
 * Keeps one planet's resource storage ticking each frame. When the scene manager reports this
 * planet as current, it shows that storage in the shared values panel and brings the planet to z
 * 0; otherwise it parks the planet at z -1000.
 */
using UnityEngine;

public class PlanetController : MonoBehaviour
{
    public AllResourceStorage ThisPlanetStorage;
    public int thisplanetid;
    public string thisplanetname;
    public GameObject CurrentPlanet;

    GameObject MainSceneManager;

    [SerializeField]
    GameObject PlanetValuesDisplay;

    // Start is called before the first frame update
    void Start()
    {
        ThisPlanetStorage.OnStart();
    }

    // Update is called once per frame
    void Update()
    {
        if (MainSceneManager == null)
        {
            MainSceneManager = GameObject.FindWithTag("MainSceneManager");
        }

        // Ticked every frame for every planet, not only the current one.
        ThisPlanetStorage.Update();


        // The panel is found by tag, and it is only used from the frame after it is found.
        if (PlanetValuesDisplay == null)
        {
            PlanetValuesDisplay = GameObject.FindGameObjectWithTag("PlanetValuesDisplay");
        }
        else
        {
            if (MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID == thisplanetid)
            {
                // The label is the name followed by the ID in brackets, so a planet named Alpha
                // with ID 3 shows Alpha [3].
                string PlanetNameString = thisplanetname + " [" + thisplanetid + "]";
                PlanetValuesDisplay.GetComponent<PlanetValuesDisplayScript>().DisplayResourceStorage(ThisPlanetStorage, PlanetNameString);
            }
        }

        if (MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID == thisplanetid)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -1000);
        }
    }
}
