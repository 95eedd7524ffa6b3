/*
 * Moves a skybox camera rig between star objects, marks the stars within a jump radius and
 * re-renders the skybox. On its first frame Update collects every object tagged "Star" and sends
 * the rig toward the first one. While a target is set, Update starts LerpToStar every frame, and
 * LerpToStar eases the rig closer until it snaps onto the star and clears the target. CurrentStar
 * is null while the rig is travelling and is found again by comparing positions, and the label
 * shows its name or "In Transit". The route list and route lines are reset here and read by the
 * galaxy map camera to walk a route hop by hop; the F and G keys send claims and recolour claim
 * markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ChangeSkybox_SINGLE_ : MonoBehaviour
{
    /// <summary>
    /// Switched on by UpdateSkybox only until the end of a frame, while the skybox material is
    /// black.
    /// </summary>
    public GameObject AllCameras;
    public GameObject skystuff;
    public GameObject GalaxyUILights;
    public Material black;
    public Material customskybox;
    /// <summary>
    /// Distance the rig moves along one axis for each keypad press in numpadinput.
    /// </summary>
    public float warpspeed;
    private GameObject starparent;
    private GameObject GalaxySpawner;
    public GameObject GalaxyUIObject;
    public Vector3 StarClaimColour;
    /// <summary>
    /// Null until the first Update fills it once from the "Star" tag. ClearStarRoute,
    /// ClearStarLines and DrawLinesToStars index it directly, so they rely on that first Update
    /// having run.
    /// </summary>
    private GameObject[] stars;
    public bool routefound;
    private LineRenderer lr;
    /// <summary>
    /// Inclusive radius: a star at a distance of exactly jumprange counts as in range.
    /// </summary>
    public float jumprange;
    /// <summary>
    /// Non-null while the rig is travelling. Update starts LerpToStar toward it every frame until
    /// LerpToStar sets it back to null.
    /// </summary>
    private GameObject startarget;
    public GameObject CurrentStar;
    public GameObject CurrentStarText;
    public GameObject ThisPlayerCollection;
    /// <summary>
    /// Rebuilt by DrawLinesToStars. Update only looks for CurrentStar among these stars, and
    /// Keypad5 picks from them.
    /// </summary>
    public List<GameObject> starsinrange = new List<GameObject>();
    public List<GameObject> starroutelist = new List<GameObject>();
    /// <summary>
    /// Stays -1 until Start overwrites it with a count of tagged objects.
    /// </summary>
    public int UniqueID = -1;

    void SyncUniqueID(int id)
    {
        UniqueID = id;
    }

    /// <summary>
    /// Searches linearly by starid. If several stars share the id, the last match in array order
    /// wins.
    /// </summary>
    void UpdateCurrentStarText(int sID)
    {
        if (stars != null)
        {
            foreach (GameObject g in stars)
            {
                if (g.GetComponent<Starsystemscript_SINGLE_>().starid == sID)
                {
                    CurrentStar = g;
                    CurrentStarText.GetComponent<Text>().text = CurrentStar.name;
                }
            }
        }
    }


    public void CallPlayerColourUpdate(Vector3 col)
    {
        PlayerColourUpdate(col);
    }

    /// <summary>
    /// The vector's components are used as RGB with alpha 1. The colour is applied to
    /// GalaxyUIObject and to the claim object of every star.
    /// </summary>
    void PlayerColourUpdate(Vector3 col)
    {
        GalaxyUIObject.GetComponent<Renderer>().material.color = new Color(col.x, col.y, col.z, 1);
        if (stars != null)
        {
            foreach (GameObject g in stars)
            {
                g.GetComponent<Starsystemscript_SINGLE_>().StarClaimObject.GetComponent<Renderer>().material.color = new Color(col.x, col.y, col.z, 1);
            }
        }
       
    }

    /// <summary>
    /// Collapses each star's route line to zero length by putting both ends on the star. It resets
    /// hasbeenchecked so a new search can visit every star again, then empties starroutelist and
    /// clears routefound.
    /// </summary>
    public void ClearStarRoute()
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].GetComponent<Starsystemscript_SINGLE_>().hasbeenchecked = false;
            stars[i].GetComponent<Starsystemscript_SINGLE_>().routeline.GetComponent<LineRenderer>().SetPosition(0, stars[i].transform.position);
            stars[i].GetComponent<Starsystemscript_SINGLE_>().routeline.GetComponent<LineRenderer>().SetPosition(1, stars[i].transform.position);
        }
        routefound = false;
        starroutelist.Clear();
    }

    /// <summary>
    /// Clearing CurrentStar makes the label read "In Transit" and lets Update detect arrival again.
    /// The range lines are redrawn from the rig's current position before the new target is stored.
    /// </summary>
    public void GoToStar(GameObject s)
    {
        CurrentStar = null;
        DrawLinesToStars();
        startarget = s;
        DrawLinesToStars();
    }

    public void SetSkyboxToStar(GameObject star)
    {
        transform.position = star.transform.position;
    }

    /// <summary>
    /// Collapses each star's own range line onto the rig, which is separate from the route line,
    /// and clears every in-range flag before a redraw.
    /// </summary>
    private void ClearStarLines()
	{
		for (int i = 0; i <stars.Length; i++)
		{
			stars[i].GetComponent<LineRenderer>().SetPosition(0, transform.position);
			stars[i].GetComponent<LineRenderer>().SetPosition(1, transform.position);
			stars[i].GetComponent<Starsystemscript_SINGLE_>().isinrange = false;
        }
        starsinrange.Clear();
    }

    /// <summary>
    /// Rebuilds the in-range set from the rig's current position. Example: with jumprange 2 and the
    /// rig at the origin, a star at (1,1,1) lies about 1.73 away, so it gets a thin yellow line and
    /// is added to starsinrange.
    /// </summary>
    private void DrawLinesToStars()
	{
		ClearStarLines();
		for (int i = 0; i < stars.Length; i++)
		{
			if ((stars[i].transform.position-transform.position).magnitude <= jumprange)
			{
				stars[i].GetComponent<Starsystemscript_SINGLE_>().isinrange = true;
				stars[i].GetComponent<LineRenderer>().SetPosition(0, this.transform.position);
				stars[i].GetComponent<LineRenderer>().SetPosition(1, stars[i].GetComponent<Transform>().position);
				stars[i].GetComponent<LineRenderer>().material.color = Color.yellow;
				stars[i].GetComponent<LineRenderer>().startWidth = 0.01f;
				stars[i].GetComponent<LineRenderer>().endWidth = 0.01f;
				starsinrange.Add(stars[i]);
			}
		}
	}

    /// <summary>
    /// Moves the rig one frame's worth per call; it has no loop, so Update starts it again every
    /// frame. With t = 5*deltaTime at 60 fps (about 0.083), each call closes roughly 8% of the
    /// remaining gap. Once the rig is within 0.1 it is placed exactly on the star, which the
    /// position match in Update depends on.
    /// </summary>
    private IEnumerator LerpToStar(GameObject star)
	{
		GetComponent<Transform>().position = Vector3.Lerp(GetComponent<Transform>().position, star.transform.position, 5 * Time.deltaTime);
		DrawLinesToStars();
		if ((GetComponent<Transform>().position-star.transform.position).magnitude <= 0.1f)
		{
			SetSkyboxToStar(star);
			DrawLinesToStars();
			startarget = null;
			CurrentStar = null;
            yield return 0;
        }
    }

    /// <summary>
    /// Starts the coroutine by name and only when both references exist, because UpdateSkybox
    /// dereferences both.
    /// </summary>
    public void CallUpdateSkybox()
	{
		if (starparent != null && AllCameras != null)
		{
			StartCoroutine("UpdateSkybox");
		}
	}

    /// <summary>
    /// Order matters: the cameras are active with the black skybox only until the end of the frame.
    /// After that they are switched off again and the custom skybox material is restored.
    /// </summary>
    private IEnumerator UpdateSkybox()
	{
		starparent.SetActive(true);
		RenderSettings.skybox = black;
		AllCameras.SetActive(true);
		yield return new WaitForEndOfFrame();
		AllCameras.SetActive(false);
		RenderSettings.skybox = customskybox;
        yield return 0;
    }

    private void ReturnToGalaxyMap()
	{
		RenderSettings.skybox = black;

        skystuff.SetActive(true);
	}

    /// <summary>
    /// Puts the rig at the SkyStuff object's position and picks a random claim colour before the
    /// stars have been gathered.
    /// </summary>
    private void Start()
    {
        GalaxySpawner = GameObject.FindGameObjectWithTag("GalaxySpawner");
        skystuff = GameObject.FindGameObjectWithTag("SkyStuff");
        GetComponent<Transform>().position = skystuff.transform.position;
        // Counts the objects tagged "SkyboxCameras" that exist when Start runs.
        UniqueID = GameObject.FindGameObjectsWithTag("SkyboxCameras").Length;
        StarClaimColour = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
		lr = gameObject.AddComponent<LineRenderer>();
		starparent = GameObject.FindGameObjectWithTag("StarParent");
		ReturnToGalaxyMap();
		
		if (starparent)
		{
			CallUpdateSkybox();
		}
	}
	/// <summary>
	/// Each keypad direction shifts the rig by warpspeed along one axis and then re-renders the
	/// skybox. Keypad5 jumps toward a random in-range star.
	/// </summary>
	private void numpadinput()
	{
		if (Input.GetKeyDown(KeyCode.Keypad8))
		{
            foreach (GameObject go in stars)
            {
				
			}
		}
		if (Input.GetKeyDown(KeyCode.Keypad2))
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x-warpspeed,gameObject.transform.position.y,gameObject.transform.position.z);
			StartCoroutine("UpdateSkybox");
		}
		if (Input.GetKeyDown(KeyCode.Keypad6))
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z-warpspeed);
			StartCoroutine("UpdateSkybox");
		}
		if (Input.GetKeyDown(KeyCode.Keypad4))
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z+warpspeed);
			StartCoroutine("UpdateSkybox");
		}
		if (Input.GetKeyDown(KeyCode.Keypad7))
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y-warpspeed, gameObject.transform.position.z);
			StartCoroutine("UpdateSkybox");
		}
		if (Input.GetKeyDown(KeyCode.Keypad9))
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + warpspeed, gameObject.transform.position.z);
			StartCoroutine("UpdateSkybox");
		}
		if (Input.GetKeyDown(KeyCode.Keypad5))
		{
            // The integer overload of Random.Range excludes its upper bound, so i falls between 0
            // and Count-1.
            int i = Random.Range(0,starsinrange.Count);
            
            startarget = starsinrange[i];
			GoToStar(startarget);
		}
	}
	private void Update()
	{
		
		// Looked up again every frame, so CallUpdateSkybox sees a star parent that is created
		// later.
		starparent = GameObject.FindGameObjectWithTag("StarParent");
        if(CurrentStar != null)
        {
            CurrentStarText.GetComponent<Text>().text = CurrentStar.name;
        }
		else
        {
            CurrentStarText.GetComponent<Text>().text = "In Transit";
        }
        // First frame only: gather all stars and head for the first one in the array.
        if(stars == null)
        {
            stars = GameObject.FindGameObjectsWithTag("Star");
            GoToStar(stars[0]);
        }
        // Unity's Vector3 equality allows only a tiny difference, so this match succeeds once
        // LerpToStar has copied the star's position exactly.
        if (CurrentStar == null)
        {
            foreach (GameObject g in starsinrange)
            {
                if (g.transform.position == GetComponent<Transform>().position)
                {
                    CurrentStar = g;
                }
            }
        }

		// Starts a new LerpToStar on every frame the target is set, so each frame moves the rig
		// one more step.
		if (startarget != null)
		{
			StartCoroutine("LerpToStar",startarget);
		}

        // Reseeds from the clock ticks before picking a new random colour, then repaints every
        // claim marker.
        if (Input.GetKeyDown(KeyCode.G))
        {
            Random.InitState((int)DateTime.Now.Ticks);
            StarClaimColour = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            CallPlayerColourUpdate(StarClaimColour);
        }

		// If the current star's claim object is already active, CallStarFunc is sent mode 2 and
		// the method returns; otherwise it is sent mode 1.
		if (Input.GetKeyDown(KeyCode.F))
		{
            CallPlayerColourUpdate(StarClaimColour);

            if (GetComponent<ChangeSkybox_SINGLE_>().CurrentStar)
            {
				if (GetComponent<ChangeSkybox_SINGLE_>().CurrentStar.GetComponent<Starsystemscript_SINGLE_>().StarClaimObject.activeSelf)
				{
					GalaxySpawner.GetComponent<GalaxySpawner_SINGLE_>().CallStarFunc(CurrentStar.GetComponent<Starsystemscript_SINGLE_>().starid, 2, StarClaimColour);
					return;
				}

				GalaxySpawner.GetComponent<GalaxySpawner_SINGLE_>().CallStarFunc(CurrentStar.GetComponent<Starsystemscript_SINGLE_>().starid, 1, StarClaimColour);
			}

		}
	}
}
