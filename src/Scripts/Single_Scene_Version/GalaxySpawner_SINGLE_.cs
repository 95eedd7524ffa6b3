/*
 * Builds the galaxy as seeded star objects under a StarParent attached to GalaxyMapScene, numbers
 * them by starid, and handles claim and unclaim requests by star id once the player can afford
 * them. Start runs SetPoints and only then sets isgalaxycreated, so the flag turns true after
 * every star exists. CallStarFunc passes each request through CheckIfCanCallStarfunc and
 * CheckIfPlayerHasEnoughEnergy before StarFunc updates the star and calls
 * DoPlayerCollectionUIUpdate for the energy change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GalaxySpawner_SINGLE_ : MonoBehaviour
{
	public int staramount = 10000;

    public GameObject WallBottom;
    public GameObject WallTop;
    public GameObject WallForward;
    public GameObject WallBack;
    public GameObject WallLeft;
    public GameObject WallRight;

    GameObject multisceneobj;
    public GameObject GalaxyMapScene;
    public GameObject StarTemplate;

    ParticleSystem p = new ParticleSystem();
    ParticleSystem.Particle[] particles;
    ParticleSystem.EmitParams ep;

    Vector3[] points;

    public List<GameObject> stars = new List<GameObject>();

    int starid;
    public int planetid;

    public bool isgalaxycreated;

    GameObject[] AllSkyboxCameras;
    GameObject LocalSkyboxCameras;

    void Start()
    {
        multisceneobj = GameObject.FindGameObjectWithTag("multisceneobject");
        particles = new ParticleSystem.Particle[staramount];
        SetPoints();
        isgalaxycreated = true;

    }

    GameObject[] AllPlayerCollections;


    /// <summary>
    /// Needs both a PlayerCollection and the star with this id, then asks that collection's player
    /// whether it can afford ClaimCost (isclaim true) or DestroyCost (false). Costs are truncated
    /// to int, so 9.9 is checked as 9.
    /// </summary>
    bool CheckIfPlayerHasEnoughEnergy(int starid, bool isclaim)
    {
        AllPlayerCollections = GameObject.FindGameObjectsWithTag("PlayerCollection");
        GameObject localplayercollection = null;
        // The last tagged PlayerCollection found is the one checked.
        foreach (GameObject g in AllPlayerCollections)
        {
                localplayercollection = g;
        }
        GameObject localstar = null;
        foreach (GameObject g in stars)
        {
            if(g.GetComponent<Starsystemscript_SINGLE_>().starid == starid)
            {
                localstar = g;
            }
        }
        if (isclaim)
        {
            if(localplayercollection != null && localstar != null && localplayercollection.GetComponent<PlayerCollectionScript>().player.GetComponent<PlayerNetworkScript_SINGLE_>().DoesPlayerHaveEnoughEnergy((int)localstar.GetComponent<Starsystemscript_SINGLE_>().ClaimCost))
            {
                return(true);
            }
        }
        else if(localplayercollection != null  && localstar != null && localplayercollection.GetComponent<PlayerCollectionScript>().player.GetComponent<PlayerNetworkScript_SINGLE_>().DoesPlayerHaveEnoughEnergy((int)localstar.GetComponent<Starsystemscript_SINGLE_>().DestroyCost))
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Calls ChangeEnergy on every PlayerCollection's player, with ClaimCost for change 1 and
    /// DestroyCost for change -1; other values do nothing.
    /// </summary>
    void DoPlayerCollectionUIUpdate(int change, GameObject star)
    {
        AllPlayerCollections = GameObject.FindGameObjectsWithTag("PlayerCollection");
        foreach (GameObject g in AllPlayerCollections)
        {
            if(change == 1)
            {
                g.GetComponent<PlayerCollectionScript>().player.GetComponent<PlayerNetworkScript_SINGLE_>().ChangeEnergy((int)star.GetComponent<Starsystemscript_SINGLE_>().ClaimCost);
            }
            if (change == -1)
            {
                g.GetComponent<PlayerCollectionScript>().player.GetComponent<PlayerNetworkScript_SINGLE_>().ChangeEnergy((int)star.GetComponent<Starsystemscript_SINGLE_>().DestroyCost);
            }
        }
    }

    /// <summary>
    /// Returns true at the first star whose id matches stID and whose cost the player can meet;
    /// sfunction 1 checks the claim cost and 2 the destroy cost, and any other value or an unknown
    /// id returns false.
    /// </summary>
    bool CheckIfCanCallStarfunc(int sfunction, int stID)
    {
        if (sfunction == 1)
        {
            foreach (GameObject g in stars)
            {
                if (g.GetComponent<Starsystemscript_SINGLE_>().starid == stID)
                {
                    if (CheckIfPlayerHasEnoughEnergy(g.GetComponent<Starsystemscript_SINGLE_>().starid, true))
                    {
                        return (true);
                    }
                    else
                    {
                         Debug.Log("cannot claim star, not enough energy");
                    }
                }
            }
        }
        if (sfunction == 2)
        {
            foreach (GameObject g in stars)
            {
                if (g.GetComponent<Starsystemscript_SINGLE_>().starid == stID)
                    {
                        if (CheckIfPlayerHasEnoughEnergy(g.GetComponent<Starsystemscript_SINGLE_>().starid, false))
                        {
                            return (true);
                        }
                        else
                        {
                            Debug.Log("cannot unclaim star, not enough energy");
                        }
                    }
            }
        }
        return (false);
    }

    /// <summary>
    /// If the check fails, the star and energy are left unchanged.
    /// </summary>
    public void CallStarFunc(int stID, int sfunction, Vector3 col)
    {
        if(CheckIfCanCallStarfunc(sfunction, stID))
        {
            StarFunc(stID, sfunction, col);
        }
    }

    void StarFunc(int stID, int sfunction, Vector3 scolour)
    {
        string oid = "";
                oid = "Me";

        if (sfunction == 1)
        {
            foreach (GameObject g in stars)
            {
                if (g.GetComponent<Starsystemscript_SINGLE_>().starid == stID)
                {                
                            Debug.Log("Star Claimed By  " + oid + " : " + g.name + " " + g.GetComponent<Starsystemscript_SINGLE_>().starid);
                            g.GetComponent<Starsystemscript_SINGLE_>().SetClaimObject(true, scolour);

                            DoPlayerCollectionUIUpdate(1, g); 
                }
            }
        }
        if (sfunction == 2)
        {
            foreach (GameObject g in stars)
            {
                if (g.GetComponent<Starsystemscript_SINGLE_>().starid == stID)
                {
                            // Energy is updated before the star is marked unclaimed, while a claim
                            // marks the star first.
                            DoPlayerCollectionUIUpdate(-1, g);

                            Debug.Log("Player  Star Unclaimed By  " + oid + " : " + g.name + " " + g.GetComponent<Starsystemscript_SINGLE_>().starid);
                            g.GetComponent<Starsystemscript_SINGLE_>().SetClaimObject(false, scolour);
                }
            }
        }
    }

    /// <summary>
    /// Spawns staramount stars with ids assigned in creation order; with staramount 10000 the ids
    /// run 0 to 9999, the same values CallStarFunc looks up.
    /// </summary>
    void SetPoints()
    {
        points = new Vector3[staramount];
        GameObject starparentobject = new GameObject();
        starparentobject.name = "StarParent";
        starparentobject.tag = "StarParent";
        starparentobject.transform.parent = GalaxyMapScene.transform;
        // Without a multisceneobject the seed falls back to 1, so the layout is still repeatable
        // for fixed walls and staramount.
        if (multisceneobj != null)
        {
            Random.InitState(multisceneobj.GetComponent<multiscenescript>().galaxyid);
        }
        else
        {
            Random.InitState(1);
        }

        for (int i = 0; i < points.Length; i++)
        {
            // Bounds per axis come from wall pairs (Back/Forward for x, Bottom/Top for y,
            // Right/Left for z); with WallBottom at y 0 and WallTop at y 200, y falls between 0
            // and 200.
            points[i].Set(Random.Range(WallBack.transform.position.x, WallForward.transform.position.x), Random.Range(WallBottom.transform.position.y, WallTop.transform.position.y), Random.Range(WallRight.transform.position.z, WallLeft.transform.position.z));
            GameObject go = Instantiate(StarTemplate);
            go.transform.position = points[i];
            go.name = points[i].ToString();
            go.transform.parent = starparentobject.transform;
            go.AddComponent<LineRenderer>();
            // The id is written before the increment, and the field starts at zero, so the first
            // star gets id 0.
            go.GetComponent<Starsystemscript_SINGLE_>().starid = starid;
            starid += 1;
            go.tag = "Star";
            stars.Add(go);
            // particles holds each star's position at the same index.
            particles[i].position = points[i];
        }

    }

    void Update()
    {
        // Each frame re-finds the SkyboxCameras objects and keeps the last one; with none found,
        // the previous value stays.
        AllSkyboxCameras = GameObject.FindGameObjectsWithTag("SkyboxCameras");

        foreach (GameObject g in AllSkyboxCameras)
        {
            LocalSkyboxCameras = g;
        }
    }
}
