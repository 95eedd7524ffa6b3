/*
 * Moves the solar-system camera and lets it pick planets and stars, but only while the player's
 * ToggleMapViews_SINGLE_ reports that the map camera is off. Each frame it reads keyboard and
 * mouse input, shifts the camera in x and y, steps it along z, clamps it into a fixed box, then
 * casts a ray straight along +z. Whatever collider the ray hits gets the cursor object. A planet
 * sphere shows its hover info, and on left click its controller goes to MainSceneManager before
 * GlobalManager switches scene. A star shows its hover info and refreshes its parent system's
 * population total.
 */
using UnityEngine;

public class Solarsystemcammovescript_SINGLE_ : MonoBehaviour
{
    //Dimensions of the solar system box
    int xleft = -30;
    int xright = 120;
    int ybottom = -20;
    int ytop = 20;
    /// <summary>
    /// Together the z limits keep z between -200 and -10, so moving toward +z with E or scroll-up
    /// stops at -10.
    /// </summary>
    int zfront = -10;
    int zback = -200;

    /// <summary>
    /// Escape flips this, but the lock state is applied before the key check, so the change takes
    /// effect on the next frame.
    /// </summary>
    bool iscursorlocked = true;
    float mousesensitivity = 4.0f;

    public GameObject SolarSystemCamCursor;

    public GameObject theplayerobject;
    public GameObject theplayercollection;

    GameObject GlobalManager;

    GameObject[] AllPlanets;

    // Start is called before the first frame update
    void Start()
    {
        GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        AllPlanets = GameObject.FindGameObjectsWithTag("planet");
    }

    bool rayhitplanetorstar;

    void ClampSolarSystemCamera()
    {
        if (transform.position.x <= xleft)
        {
            transform.position = new Vector3(xleft, transform.position.y, transform.position.z);
        }
        if (transform.position.x >= xright)
        {
            transform.position = new Vector3(xright, transform.position.y, transform.position.z);
        }
        if (transform.position.y <= ybottom)
        {
            transform.position = new Vector3(transform.position.x, ybottom, transform.position.z);
        }
        if (transform.position.y >= ytop)
        {
            transform.position = new Vector3(transform.position.x, ytop, transform.position.z);
        }
        if (transform.position.z >= zfront)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, zfront);
        }
        if (transform.position.z <= zback)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, zback);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!theplayerobject.GetComponent<ToggleMapViews_SINGLE_>().ismapcam)
        {
            float horizontal = Input.GetAxis("Horizontal");
            float vertical = Input.GetAxis("Vertical");

            float mouseX = Input.GetAxis("Mouse X");
            float mouseY = Input.GetAxis("Mouse Y");

            float mouseWheel = Input.GetAxis("Mouse ScrollWheel");

            if(iscursorlocked)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                Cursor.lockState = CursorLockMode.None;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                iscursorlocked = !iscursorlocked;
            }

            // Axis and mouse deltas are added directly and are not scaled by frame time; e.g.
            // horizontal 1 and mouse X 0.5 move x by 1 + 0.5 * 4 = 3 units this frame.
            transform.position = new Vector3(transform.position.x + horizontal + (mouseX * mousesensitivity), transform.position.y + vertical + (mouseY * mousesensitivity), transform.position.z);

            if (Input.GetKey(KeyCode.E))
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1);
            }
            if (Input.GetKey(KeyCode.Q))
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
            }
            if (mouseWheel != 0)
            {
                // A wheel step of 0.1 moves z by 4 units.
                transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + mouseWheel * 40);
            }

            // Clamping after every move keeps the ray origin inside the box.
            ClampSolarSystemCamera();

            // The ray normalises this direction, so only its +z heading matters, and the cast is
            // limited to 1000 units; the debug line is drawn at the vector's full length.
            Vector3 fwd = new Vector3(0, 0, 1000);
            RaycastHit hit;

            if (Physics.Raycast(new Ray(transform.position, fwd), out hit, 1000))
            {
                // The cursor jumps to the hit object's own position, not to the hit point.
                SolarSystemCamCursor.transform.position = new Vector3(hit.collider.gameObject.transform.position.x, hit.collider.gameObject.transform.position.y, hit.collider.gameObject.transform.position.z);

                if (hit.collider.gameObject.tag == "planetsphere")
                {
                    hit.collider.gameObject.GetComponent<PlanetReference>().ThePlanetController.GetComponent<Planetscript_SINGLE_>().ShowHoverInfo();

                    if (Input.GetMouseButtonDown(0))
                    {
                        GameObject.FindGameObjectWithTag("MainSceneManager").GetComponent<MainSceneManager>().CreateWorldFromMap(hit.collider.gameObject.GetComponent<PlanetReference>().ThePlanetController);
                        GameObject.FindGameObjectWithTag("GlobalManager").GetComponent<GlobalManager>().ChangeMapScene();
                    }
                }
                if (hit.collider.gameObject.tag == "StarInSystemView")
                {
                    hit.collider.gameObject.GetComponent<StarReference>().TheStarController.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().ShowHoverInfo();

                    hit.collider.gameObject.GetComponent<StarReference>().TheStarController.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().TheParentStarObject.GetComponent<Starsystemscript_SINGLE_>().UpdatePopulationTotalOnHover();
                }

                // This is true for a hit on any collider, not only planets and stars.
                rayhitplanetorstar = true;
            }
            else
            {
                // With nothing hit, the cursor is parked at z 100 on the camera's x and y.
                SolarSystemCamCursor.transform.position = new Vector3(transform.position.x, transform.position.y, 100);
                rayhitplanetorstar = false;
            }

            Debug.DrawRay(transform.position, fwd, Color.red);
        }
    }
}
