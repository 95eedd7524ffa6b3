/*
 * Tracks the singleplayer's energy, claimed-system count and total population, and shows them on
 * three UI canvases every frame. Update drives everything: it refreshes the texts, floors Energy
 * at zero, adds star income plus a flat trickle, recounts claimed stars once per second, and sums
 * the population of claimed stars. Stars are found by the "Star" tag and read through
 * Starsystemscript_SINGLE_. The player's ID comes from UniqueIDScript_SINGLE_ on
 * ThisPlayerCollection. Other scripts spend energy through DoesPlayerHaveEnoughEnergy and
 * ChangeEnergy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNetworkScript_SINGLE_ : MonoBehaviour
{
    public GameObject cameracanvas;
    public GameObject ThisPlayerCollection;
    private bool IsEnableOthersUI;
    /// <summary>
    /// Count of claimed stars, rebuilt from zero by DoSyncOwnedStars, so the displayed count can
    /// lag a claim by up to one second.
    /// </summary>
    public int claimedsystemsUI = 0;
    public float TotalPopulation = 0;
    /// <summary>
    /// Cached star list. GainEnergyFromClaimedStars and DoSyncOwnedStars re-fetch it, and
    /// CheckTotalPopulation iterates whatever they last stored.
    /// </summary>
    private GameObject[] AllStars;

    [Header("Skybox Canvas")]
    public GameObject SkyboxWorldspaceUICanvas;
    public GameObject PlayerNameTextSkybox;
    public GameObject ClaimedSystemsTextSkybox;
    public GameObject EnergyTextSkybox;

    [Header("Player World Canvas")]
    public GameObject PlayerWorldspaceUICanvas;
    public GameObject PlayerNameTextPlayerWorld;
    public GameObject ClaimedSystemsTextPlayerWorld;
    public GameObject EnergyTextPlayerWorld;

    [Header("Player Camera Canvas")]
    public GameObject PlayerUICanvas;
    public GameObject PlayerNameTextPlayer;
    public GameObject ClaimedSystemsTextPlayer;
    public GameObject EnergyTextPlayer;
    public GameObject PlayerTotalPopulationText;

    //UI stuff
    private void ChangeUITextLocal(int id)
    {
        string ThisPlayer = "";
        // Update passes this collection's own ID, so there the " (ME)" suffix is added; any other
        // ID gets the plain "Player N" label.
        if(ThisPlayerCollection.GetComponent<UniqueIDScript_SINGLE_>().GetUniqueID() == id)
        {
            ThisPlayer = " (ME)";
        }
        // The same strings go to the world-space, camera and skybox canvases, so all ten text
        // objects must be assigned for this to run.
        PlayerNameTextPlayerWorld.GetComponent<Text>().text = "Player " + id.ToString() + ThisPlayer;
        PlayerNameTextPlayer.GetComponent<Text>().text = "Player " + id.ToString() + ThisPlayer;
        PlayerNameTextSkybox.GetComponent<Text>().text = "Player " + id.ToString() + ThisPlayer;

        ClaimedSystemsTextPlayerWorld.GetComponent<Text>().text = "Systems: " + claimedsystemsUI;
        ClaimedSystemsTextPlayer.GetComponent<Text>().text = "Systems: " + claimedsystemsUI;
        ClaimedSystemsTextSkybox.GetComponent<Text>().text = "Systems: " + claimedsystemsUI;

        EnergyTextPlayerWorld.GetComponent<Text>().text = "Energy: " + Energy;
        EnergyTextPlayer.GetComponent<Text>().text = "Energy: " + Energy;
        EnergyTextSkybox.GetComponent<Text>().text = "Energy: " + Energy;

        PlayerTotalPopulationText.GetComponent<Text>().text = "Total Population: " + TotalPopulation;
    }

    private void GainEnergyFromClaimedStars()
    {
        // Every claimed star pays in, with no owner check. Income per second is the sum of
        // EnergyReward; two claimed stars with reward 3 give 6 energy per second through the
        // deltaTime scaling.
        AllStars = GameObject.FindGameObjectsWithTag("Star");
        foreach (GameObject star in AllStars)
        {
            if (star.GetComponent<Starsystemscript_SINGLE_>().isclaimed)
            {
                Energy += star.GetComponent<Starsystemscript_SINGLE_>().EnergyReward * Time.deltaTime;
            }
        }
    }

    private void DoSyncOwnedStars()
    {
        // Reset before counting so the result is the current total, not a running sum.
        claimedsystemsUI = 0;
        AllStars = GameObject.FindGameObjectsWithTag("Star");
        foreach (GameObject star in AllStars)
        {
            if (star.GetComponent<Starsystemscript_SINGLE_>().isclaimed)
            {
                claimedsystemsUI += 1;
            }
        }
    }

    void Start()
    {
        AllStars = GameObject.FindGameObjectsWithTag("Star");
        IsEnableOthersUI = true;
    }

    private void ChangeColourCall()
    {
        Vector3 col = new Vector3(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
    }

    private void PlayerInputs()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            ChangeColourCall();
        }

    }

    public float Energy = 50;
    /// <summary>
    /// Counts down by frame time; DoSyncOwnedStars runs whenever it reaches zero, roughly once per
    /// second.
    /// </summary>
    private float synctimer = 1f;
    /// <summary>
    /// True when the cost fits without going negative: Energy 50 with Echange 50 gives true, with
    /// 50.5 gives false.
    /// </summary>
    public bool DoesPlayerHaveEnoughEnergy(float Echange)
    {
        if (Energy - Echange >= 0)
        {
            return true;
        }
        return false;
    }

    public void ChangeEnergy(float Echange)
    {
        // Same test as DoesPlayerHaveEnoughEnergy. A failing change leaves Energy untouched and
        // only logs, and a negative Echange always passes and adds energy.
        if (Energy - Echange >= 0)
        {
            Energy = Energy - Echange;
        }
        else
        {
            Debug.Log("Not enough energy to perform this action!");
        }
    }

    private void CheckTotalPopulation()
    {
        TotalPopulation = 0;
        // Iterates AllStars without re-fetching; in Update it runs after
        // GainEnergyFromClaimedStars has refreshed the array that same frame.
        foreach (GameObject star in AllStars)
        {
            if (star.GetComponent<Starsystemscript_SINGLE_>().isclaimed)
            {
                // Each star's total is refreshed before it is read, so the sum reflects this
                // frame.
                star.GetComponent<Starsystemscript_SINGLE_>().UpdatePopulationTotalOnHover();
                TotalPopulation += star.GetComponent<Starsystemscript_SINGLE_>().TotalPopulation;
            }
        }
    }

    void Update()
    {
        PlayerInputs();
        int ThisPlayerID = ThisPlayerCollection.GetComponent<UniqueIDScript_SINGLE_>().GetUniqueID();
        ChangeUITextLocal(ThisPlayerID);

        // Floors Energy at zero before this frame's income is added.
        if (Energy <= 0)
        {
            Energy = 0;
        }

        GainEnergyFromClaimedStars();
        // A flat 0.01 per frame on top of star income, not scaled by deltaTime.
        Energy += 0.01f;

        synctimer -= Time.deltaTime;
        if(synctimer <= 0)
        {
            synctimer = 1f;
            DoSyncOwnedStars();
        }
        if (!IsEnableOthersUI)
        {
            cameracanvas.SetActive(true);
        }
        CheckTotalPopulation();
    }
}
