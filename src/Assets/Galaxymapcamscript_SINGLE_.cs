/*
 * Drives a free-flying galaxy map camera whenever the player's map view is on. It moves on the
 * horizontal plane with the axes, turns with the mouse, rises and falls with Q and E, and is kept
 * inside six wall positions. A 5-unit ray along the camera's forward picks stars, fills the hover
 * text and colours the cursor and its line green, grey or red. Clicking a star plots a route
 * through the star scripts and stores the destination. Each later frame AutoWarpStarRoute sends
 * the skybox rig one hop along starroutelist as soon as it reaches the previous hop.
 */
using UnityEngine;
using UnityEngine.UI;
public class Galaxymapcamscript_SINGLE_ : MonoBehaviour
{
    private float horizontalaxis;
    private float verticalaxis;
    private float mousex;
    private float mousey;
	int mousesensitivity;

    public GameObject ThisPlayerCollection;
    private LineRenderer r;
    private GameObject skystuff;
    private GameObject SkyboxCamera;
    public GameObject skyboxcameras;
    public GameObject cam;
    public GameObject playerobject;
    public GameObject CameraCanvasStuff;
    private Vector3 CameraStuffOriginalPos;
    public GameObject starinfocanvasDistance;
    public GameObject starinfocanvasName;
    public GameObject PopulationTextHover;
    public GameObject GalaxySpawner;
    /// <summary>
    /// Offset counted back from the end of starroutelist. The entry at Count-AutoWarpInt is the
    /// next hop, and the entry at Count-(AutoWarpInt-1) is the one just reached.
    /// </summary>
    private int AutoWarpInt = 2;
    private GameObject StarRouteDestination;
    public GameObject mapcamcursor;
    private RaycastHit hit;
    private bool issetupdone = false;
    void Start()
    {
        skystuff = GameObject.FindGameObjectWithTag("SkyStuff");
        GetComponent<Transform>().position = skystuff.transform.position;
        CameraStuffOriginalPos = CameraCanvasStuff.transform.position;
        GalaxySpawner = GameObject.FindGameObjectWithTag("GalaxySpawner");
        r = gameObject.AddComponent<LineRenderer>();
		mousesensitivity = 200;
	}
    /// <summary>
    /// Walks the route from the end of the list toward its start. Example with Count 4: at
    /// AutoWarpInt 2 it waits for the rig to reach index 3, then clears that star's route line and
    /// heads for index 2. At 3 it waits for index 2 and heads for index 1. At 4 the test 4-4 &gt; 0
    /// fails and walking stops.
    /// </summary>
    private void AutoWarpStarRoute()
    {
		if (skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Count - AutoWarpInt > 0)
        {
            // Exact position match, which holds only after LerpToStar has snapped the rig onto
            // that star.
            if (skyboxcameras.GetComponent<Transform>().position ==
                skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist
                    [skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Count-(AutoWarpInt - 1)].transform.position)
                {
                GameObject clearstar = skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist[skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Count - (AutoWarpInt - 1)];
                clearstar.GetComponent<Starsystemscript_SINGLE_>().routeline.GetComponent<LineRenderer>().SetPosition(0, clearstar.transform.position);
                clearstar.GetComponent<Starsystemscript_SINGLE_>().routeline.GetComponent<LineRenderer>().SetPosition(1, clearstar.transform.position);
                skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().GoToStar(skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist[skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Count - AutoWarpInt]);
                AutoWarpInt++;
            }
        }
    }
    /// <summary>
    /// For each in-range star flagged as an active system, the route state is cleared and a new
    /// search toward the target is started from that star. The rig object is passed for both of the
    /// last two arguments.
    /// </summary>
    private void PlotStarRoute(GameObject target)
    {
        foreach (GameObject g in skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starsinrange)
        {
            if (g.GetComponent<Starsystemscript_SINGLE_>().issystemactive)
            {
                skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().ClearStarRoute();
                g.GetComponent<Starsystemscript_SINGLE_>().CheckForTargetStar(target, skyboxcameras, skyboxcameras);
            }
        }
    }
    private void StarInRangeAndCursor()
    {
    }
	/// <summary>
	/// Clamps each axis between a pair of wall positions: y between WallBottom and WallTop, z
	/// between WallRight and WallLeft, and x between WallBack and WallForward. Example: with
	/// WallTop at y 10, a camera at y 12 is set back to 10.
	/// </summary>
	private void StopClippingThroughMapBox()
    {
        if (GetComponent<Transform>().position.y >= skystuff.GetComponent<SkyStuffReferences>().WallTop.transform.position.y)
        {
            GetComponent<Transform>().position = new Vector3(GetComponent<Transform>().position.x, skystuff.GetComponent<SkyStuffReferences>().WallTop.transform.position.y, GetComponent<Transform>().position.z);
        }
        if (GetComponent<Transform>().position.y <= skystuff.GetComponent<SkyStuffReferences>().WallBottom.transform.position.y)
        {
            GetComponent<Transform>().position = new Vector3(GetComponent<Transform>().position.x, skystuff.GetComponent<SkyStuffReferences>().WallBottom.transform.position.y, GetComponent<Transform>().position.z);
        }
        if (GetComponent<Transform>().position.z >= skystuff.GetComponent<SkyStuffReferences>().WallLeft.transform.position.z)
        {
            GetComponent<Transform>().position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, skystuff.GetComponent<SkyStuffReferences>().WallLeft.transform.position.z);
        }
        if (GetComponent<Transform>().position.z <= skystuff.GetComponent<SkyStuffReferences>().WallRight.transform.position.z)
        {
            GetComponent<Transform>().position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y, skystuff.GetComponent<SkyStuffReferences>().WallRight.transform.position.z);
        }
        if (GetComponent<Transform>().position.x >= skystuff.GetComponent<SkyStuffReferences>().WallForward.transform.position.x)
        {
            GetComponent<Transform>().position = new Vector3(skystuff.GetComponent<SkyStuffReferences>().WallForward.transform.position.x, GetComponent<Transform>().position.y, GetComponent<Transform>().position.z);
        }
        if (GetComponent<Transform>().position.x <= skystuff.GetComponent<SkyStuffReferences>().WallBack.transform.position.x )
        {
            GetComponent<Transform>().position = new Vector3(skystuff.GetComponent<SkyStuffReferences>().WallBack.transform.position.x, GetComponent<Transform>().position.y, GetComponent<Transform>().position.z);
        }
    }
    private void Update()
    {
        // Runs once, after the galaxy exists: places the camera 1 unit behind the rig on z.
        if (GalaxySpawner != null && skyboxcameras != null && GalaxySpawner.GetComponent<GalaxySpawner_SINGLE_>().isgalaxycreated && !issetupdone)
        {
            GetComponent<Transform>().position = new Vector3(skyboxcameras.GetComponent<Transform>().position.x, skyboxcameras.GetComponent<Transform>().position.y, skyboxcameras.GetComponent<Transform>().position.z - 1);
            issetupdone = true;
        }
        // Everything below, including movement and route walking, only happens while the map view
        // is active.
        if (playerobject.GetComponent<ToggleMapViews_SINGLE_>().ismapcam)
        {
            // Subtracting the negated forward vector adds it, so the cursor sits 5 units ahead.
            // That matches the ray length, so an empty ray leaves the cursor at the ray's end.
            var cursorpos = GetComponent<Transform>().position - -cam.GetComponent<Transform>().forward * 5;
            r.SetPosition(0, new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y - 0.1f, GetComponent<Transform>().position.z));
            r.SetPosition(1, cursorpos);

			r.startWidth = 0.02f;
			r.endWidth = 0.02f; 

			// The inspector value is replaced every frame by a tag lookup for the rig.
			SkyboxCamera = GameObject.FindGameObjectWithTag("SkyboxCameras");
			skyboxcameras = SkyboxCamera;
			StopClippingThroughMapBox();

            starinfocanvasName.GetComponent<Text>().text = "__";
            starinfocanvasDistance.GetComponent<Text>().text = "__";
            PopulationTextHover.GetComponent<Text>().text = "__";
			// Puts the canvas 80 units above its starting position.
			CameraCanvasStuff.transform.position = new Vector3(CameraStuffOriginalPos.x, (CameraStuffOriginalPos.y - 120)+200, CameraStuffOriginalPos.z);
			if (Physics.Raycast(GetComponent<Transform>().position, cam.GetComponent<Transform>().forward,out hit, 5))
            {
                if (hit.collider.tag == "Star")
                {
                    var direciton = GetComponent<Transform>().position - hit.collider.GetComponent<Transform>().position;
                    mapcamcursor.GetComponent<Transform>().position = hit.collider.GetComponent<Transform>().position;
                    starinfocanvasName.GetComponent<Text>().text = hit.collider.name;
                    // The text is built before UpdatePopulationTotalOnHover runs this frame.
                    PopulationTextHover.GetComponent<Text>().text = "Population: "+ hit.collider.gameObject.GetComponent<Starsystemscript_SINGLE_>().TotalPopulation;
                    hit.collider.gameObject.GetComponent<Starsystemscript_SINGLE_>().UpdatePopulationTotalOnHover();
                    // The distance stays zero when no rig is found.
                    Vector3 distance = new Vector3(0,0,0);
                    if(skyboxcameras)
                    {
                        distance = skyboxcameras.GetComponent<Transform>().position - hit.collider.gameObject.GetComponent<Transform>().position;
                    }
                    starinfocanvasDistance.GetComponent<Text>().text = distance.magnitude.ToString();
                    if (hit.collider.gameObject.GetComponent<Starsystemscript_SINGLE_>().isinrange)
                    {
                        mapcamcursor.GetComponent<Renderer>().material.color = Color.green;
                        r.material.color = Color.green;
                        StarInRangeAndCursor();
                    }
                    else
                    {
                        mapcamcursor.GetComponent<Renderer>().material.color = Color.grey;
                        r.material.color = Color.grey;
                    }

                    // A click restarts the walk at the end of the new route list and records where
                    // it should stop.
                    if (Input.GetMouseButtonDown(0))
                    {
                        AutoWarpInt = 2;
                        StarRouteDestination = hit.collider.gameObject;
                        PlotStarRoute(hit.collider.gameObject);
                    }
                    
                    
				}
                else
                {
                    mapcamcursor.GetComponent<Transform>().position = cursorpos;
                    mapcamcursor.GetComponent<Renderer>().material.color = Color.red;
                    r.material.color = Color.red;
                }

            }
            else
            {
                mapcamcursor.GetComponent<Transform>().position = cursorpos;
                mapcamcursor.GetComponent<Renderer>().material.color = Color.red;
                r.material.color = Color.red;
            }
            // Route walking goes on every frame until the rig's position equals the destination,
            // and then the destination is cleared.
            if (StarRouteDestination != null)
            {
                if (skyboxcameras.transform.position != StarRouteDestination.transform.position)
                {
                    
                    AutoWarpStarRoute();
                }
				else
				{
                    StarRouteDestination = null;
				}
			}
			

            mousex = Input.GetAxis("Mouse X");
            verticalaxis = Input.GetAxis("Vertical");
            horizontalaxis = Input.GetAxis("Horizontal");
            // Planar movement at 5 units per second. The vertical part is dropped so the axes
            // never change height; Q and E do that at 4 units per second.
            var forw = GetComponent<Transform>().forward * verticalaxis * 5 * Time.deltaTime + GetComponent<Transform>().right * horizontalaxis * 5 * Time.deltaTime;
            forw = new Vector3(forw.x,0,forw.z);
            GetComponent<Rigidbody>().transform.position = new Vector3(GetComponent<Transform>().position.x + forw.x, GetComponent<Transform>().position.y, GetComponent<Transform>().position.z + forw.z);
            // Turns by the mouse's horizontal axis at 200 degrees per unit per second.
            transform.Rotate(new Vector3(0, (mousex * Time.deltaTime * mousesensitivity), 0));
            if (Input.GetKey(KeyCode.Q))
            {
                GetComponent<Rigidbody>().transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y + (4 * Time.deltaTime), GetComponent<Transform>().position.z);
            }
            if (Input.GetKey(KeyCode.E))
            {
                GetComponent<Rigidbody>().transform.position = new Vector3(GetComponent<Transform>().position.x, GetComponent<Transform>().position.y - (4 * Time.deltaTime), GetComponent<Transform>().position.z);
            }
            if(Input.GetKeyDown(KeyCode.R))
            {
                // Jumps the camera onto the skybox rig's current position.
                GetComponent<Transform>().position = skyboxcameras.GetComponent<Transform>().position;
            }

		}
	}
}
