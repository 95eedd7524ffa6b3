/*
 * Creates and runs one star system in the galaxy map. Start picks a colour and a name, then spawns
 * a child star object scaled by 100 and hidden. It then spawns one to nine planets, each linked to
 * this star and to the planets before it. Update finds the Star-tagged objects and the
 * SkyboxCameras object lazily and builds the in-range neighbour list once. It shows or hides the
 * system's spheres as the skybox cameras arrive at or leave this star. CheckForTargetStar walks
 * from star to star toward a target, and on reaching it records the route in the skybox
 * component's starroutelist by following PreviousStar links back.
 */
using System.Collections.Generic;
using UnityEngine;

public class Starsystemscript_SINGLE_ : MonoBehaviour
{
    //List of all planets - For functionality
    private List<GameObject> planets = new List<GameObject>();
    public GameObject StarInSystemTemplate;
    private GameObject Star;

    /// <summary>
    /// SetStarsInRangeList fills this once with every other Star-tagged object no farther than
    /// jumprange, and CheckForTargetStar moves only along these.
    /// </summary>
    public List<GameObject> StarsInRange = new List<GameObject>();

    public GameObject StarClaimObject;
    public float ClaimCost = 10;
    public float DestroyCost = 4;

    public float EnergyReward = 0.01f;

    public GameObject PlanetTemplate;
    public GameObject skyboxcameras;

    Color c;

    GameObject[] stars;

    public bool hasbeenchecked = false;
    public GameObject PreviousStar;

    public GameObject routeline;

    int planetamount;
    string starname;

    public bool isinrange;

    public bool issystemactive = false;
    bool setstarsinrangelist = false;

    public int starid;

    public bool isclaimed = false;
    public float TotalPopulation;

    /// <summary>
    /// The vector's x, y and z become red, green and blue at full alpha, and isclaimed always
    /// mirrors whether the claim object is shown.
    /// </summary>
    public void SetClaimObject(bool active, Vector3 col)
    {
        Color c = new Color(col.x, col.y, col.z, 1.0f);
        StarClaimObject.SetActive(active);
        StarClaimObject.GetComponent<Renderer>().material.color = c;

        isclaimed = active;
    }

    /// <summary>
    /// Each star owns one route line from itself to p, and a later call overwrites the earlier
    /// segment.
    /// </summary>
    public void Drawline(GameObject p)
    {
        routeline.GetComponent<LineRenderer>().SetPosition(0, transform.position);
        routeline.GetComponent<LineRenderer>().SetPosition(1, p.transform.position);
        routeline.GetComponent<LineRenderer>().startWidth = 0.01f;
        routeline.GetComponent<LineRenderer>().endWidth = 0.01f;
    }

    /// <summary>
    /// Walks the PreviousStar chain backwards, with each star drawing its segment and appending
    /// itself, until a previous star is not tagged Star. PreviousStar must be set before this runs.
    /// </summary>
    public void AddSelfToRouteList()
    {
        Drawline(PreviousStar);
        skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Add(gameObject);
        if (PreviousStar.tag == "Star")
        {
            PreviousStar.GetComponent<Starsystemscript_SINGLE_>().AddSelfToRouteList();
        }
    }

    public void UpdatePopulationTotalOnHover()
    {
        // The total is recomputed from zero on each call, so a system with no planets totals 0.
        TotalPopulation = 0;

        foreach (GameObject g in planets)
        {
            TotalPopulation += g.GetComponent<Planetscript_SINGLE_>().population;
        }
    }

    //Recursive loop
    public void CheckForTargetStar(GameObject targetstar, GameObject previousstar, GameObject originstar)
    {
        // Marking first keeps neighbours from routing back here. The walk is greedy with no
        // backtracking: when every neighbour is already checked, nothing is chosen and the search
        // ends without a route.
        hasbeenchecked = true;

        //Get closest star to target star
        float distancetotarget = 100000.0f;
        // The search starts at 100000, so a neighbour farther than that from the target is never
        // chosen.
        GameObject closeststartotarget = null;
        PreviousStar = previousstar;

        // Spotting the target does not end the loop or the recursion. Once routefound is true, the
        // target counts as an ordinary neighbour, so the walk keeps going until no unchecked
        // neighbour remains.
        foreach (GameObject s in StarsInRange)
        {
            if(!s.GetComponent<Starsystemscript_SINGLE_>().hasbeenchecked)
            {
                if (s == targetstar && !skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().routefound)
                {
                    //SUCCCCCCCCCCESSSSSSSSSSS!!!!!
                    skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().routefound = true;
                    // Records the route. The target draws its line back to this star, then
                    // starroutelist gets a null entry, the target, and this star's chain via
                    // AddSelfToRouteList. E.g. for the path O → A → B with B next to target T, the
                    // list continues null, T, B, A, O when O's own previous star is not tagged
                    // Star.
                    targetstar.GetComponent<Starsystemscript_SINGLE_>().Drawline(gameObject);

                    //Star route list added
                    skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Add(null);
                    skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().starroutelist.Add(targetstar);
                    AddSelfToRouteList();
                }
                else
                {
                    // Distance is measured from the neighbour to the target, not from this star.
                    Vector3 lengthtotarget = (s.GetComponent<Transform>().position - targetstar.transform.position);

                    if (lengthtotarget.magnitude < distancetotarget)
                    {
                        closeststartotarget = s;
                        distancetotarget = (lengthtotarget.magnitude);
                    }
                }
            }
        }

        //Recursively call itself
        if (closeststartotarget)
            closeststartotarget.GetComponent<Starsystemscript_SINGLE_>().CheckForTargetStar(targetstar, gameObject, originstar);
    }

    /// <summary>
    /// This is the same generator as the menu star script: 3 to 7 characters, mostly vowels, with a
    /// 5% roman numeral and a 2.5% suffix word.
    /// </summary>
    string Randomnamegen()
    {
        string[] vowels = {
            "a",
            "e",
            "i",
            "o",
            "u"
        };

        string[] consonants =
        {
            "b",
            "c",
            "d",
            "f",
            "g",
            "h",
            "j",
            "k",
            "l",
            "m",
            "n",
            "p",
            "r",
            "s",
            "t",
            "v",
            "w"
        };

        string[] others =
        {
            "q",
            "x",
            "y",
            "z",
            "_"
        };

        string[] romannumerals =
        {
            "I",
            "II",
            "III",
            "IV",
            "V",
            "VI",
            "VII",
            "VIII",
            "IX",
            "X"
        };

        string[] additionalchars =
        {
            "minor",
            "major",
            "prime",
            "alpha",
            "beta",
            "gamma",
            "delta"
        };

        string final = "";

        int namelength = Random.Range(0, 5) + 3;
        for (int i = 0; i < namelength; i++)
        {
            //Add random vowel
            if (Random.Range(0, 10) > 3)
            {
                //Choose random vowel
                final += vowels[Random.Range(0, vowels.Length)];
            }
            else if (Random.Range(0, 20) > 5)
            {
                //Choose random consonant
                final += consonants[Random.Range(0, consonants.Length)];
            }
            else
            {
                //Other characters
                final += others[Random.Range(0, others.Length)];
            }
        }

        if(Random.Range(0, 100) < 5)
        {
            final += " ";
            final += romannumerals[Random.Range(0, romannumerals.Length)];
        }
        if (Random.Range(0, 200) < 5)
        {
            final += " ";
            final += additionalchars[Random.Range(0, additionalchars.Length)];
        }

        return final;
    }

    /// <summary>
    /// This relies on Start having already created Star and the planets.
    /// </summary>
    public void SetSystemActive(bool b)
    {
        for (int i = 0; i < planets.Count; i++)
        {
            planets[i].GetComponent<Planetscript_SINGLE_>().PlanetSphere.SetActive(b);
            planets[i].GetComponent<Planetscript_SINGLE_>().AtmosphereSphere.SetActive(b);
        }
        Star.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().StarSphere.SetActive(b);
    }

    private void CreatePlanets()
    {
        planetamount = Random.Range(1, 10);

        for(int i = 0; i < planetamount; i++)
        {
            GameObject g = Instantiate(PlanetTemplate);

            g.transform.parent = transform.GetComponent<Transform>().transform;
            g.GetComponent<Transform>().position = new Vector3((i * 10) + 20, 0, 0);
            g.name = Randomnamegen();
            g.GetComponent<Planetscript_SINGLE_>().ParentStar = gameObject;
            // The integer Range excludes its maximum, so seeds run from -999999999 to 999999998.
            g.GetComponent<Planetscript_SINGLE_>().PlanetSeed = Random.Range(-999999999, 999999999);
            g.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Texture");

            // Each planet gets a snapshot of the planets made before it. The first gets an empty
            // array, and e.g. the third (i = 2) gets planets 0 and 1 and number 3.
            GameObject[] prevPlanets = new GameObject[i];
            for (int a = 0; a < i; a++)
            { 
                prevPlanets[a] = planets[a];
            }

            g.GetComponent<Planetscript_SINGLE_>().PreviousPlanets = prevPlanets;
            g.GetComponent<Planetscript_SINGLE_>().PlanetNumberFromStar = (i + 1);

            planets.Add(g);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Start clears the route-search state, and within this class nothing else sets
        // hasbeenchecked back to false.
        StarClaimObject.SetActive(false);
        hasbeenchecked = false;
        PreviousStar = null;

        issystemactive = false;

        c = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 0.0f);

        GetComponent<Renderer>().material.color = c;
        GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Color");

        starname = Randomnamegen();

        //CREATE STAR
        Star = Instantiate(StarInSystemTemplate, Vector3.zero, Quaternion.identity, GetComponent<Transform>());
        Star.GetComponent<Transform>().localScale = new Vector3(100, 100, 100);

        Star.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().StarSphere.GetComponent<Renderer>().material.color = c;
        Star.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().StarSphere.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Color");
        Star.name = "STAR: [ " + starname + " ]";
        // The sphere stays hidden until Update sees the skybox cameras at this star.
        Star.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().StarSphere.SetActive(false);
        Star.GetComponent<AssignStarWorldspaceCanvas_SINGLE_>().TheParentStarObject = gameObject;

        CreatePlanets();

        // E.g. a system with four planets gets a name like "abe [4]".
        gameObject.name = starname + " [" + planets.Count + "]";
    }

    void SetStarsInRangeList()
    {
        //Get starts in range
        foreach (GameObject s in stars)
        {
            if(s != gameObject)
            {
                // The test is inclusive, so a star exactly jumprange away counts as in range.
                if((s.transform.position - GetComponent<Transform>().position).magnitude <= skyboxcameras.GetComponent<ChangeSkybox_SINGLE_>().jumprange)
                {
                    StarsInRange.Add(s);
                }
            }
        }
        // This runs once, so stars found or moved later never join the list.
        setstarsinrangelist = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The array is looked up on the first Update and never refreshed.
        if (stars == null)
            stars = GameObject.FindGameObjectsWithTag("Star");

        if (!skyboxcameras)
        {
            skyboxcameras = GameObject.FindGameObjectWithTag("SkyboxCameras");
            // Until SkyboxCameras exists, the frame ends here, so the neighbour list and the
            // activity check wait for it.
            return;
        }

        if(!setstarsinrangelist)
            SetStarsInRangeList();


        // Keeps last frame's state so that SetSystemActive runs only on a change.
        bool a = issystemactive;

        //Check for outside system view
        if (skyboxcameras.transform.position == GetComponent<Transform>().position)
        {
            // Unity's Vector3 == tolerates tiny differences, so the system is active only while
            // the skybox cameras sit at this star's position.
            issystemactive = true;
        }
        else { issystemactive = false; }

        if (a != issystemactive)
        {
            SetSystemActive(issystemactive);
        }
    }
}
