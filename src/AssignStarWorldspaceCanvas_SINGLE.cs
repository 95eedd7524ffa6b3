using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the star's hover texts from the Starsystemscript_SINGLE_ on TheParentStarObject. Both
/// fields must be set before ShowHoverInfo runs.
/// </summary>
public class AssignStarWorldspaceCanvas_SINGLE_ : MonoBehaviour
{
    public GameObject StarSphere;
    public GameObject TheParentStarObject;

    public void ShowHoverInfo()
    {
        starinsystemreferences starcanvas = GetComponent<starinsystemreferences>();
        Starsystemscript_SINGLE_ star = TheParentStarObject.GetComponent<Starsystemscript_SINGLE_>();

        // The hover timer is reset on every call.
        starcanvas.ResetHoverTimer();
        starcanvas.StarNameText.GetComponent<Text>().text = TheParentStarObject.name;
        starcanvas.StarIDText.GetComponent<Text>().text = "Star ID: " + star.starid;
        starcanvas.IsClaimedText.GetComponent<Text>().text = "Claimed: " + star.isclaimed;
        starcanvas.EnergyText.GetComponent<Text>().text = "Energy Reward: " + star.EnergyReward;
        starcanvas.ClaimcostText.GetComponent<Text>().text = "Claim Cost: " + star.ClaimCost;
        starcanvas.UnclaimcostText.GetComponent<Text>().text = "Unclaim Cost: " + star.DestroyCost;
        // In Unity, reading .material gives this renderer its own material instance. The colour is
        // printed as Color's RGBA text.
        starcanvas.ColourText.GetComponent<Text>().text = "Colour: " + StarSphere.GetComponent<Renderer>().material.color;
        starcanvas.TotalPopulationText.GetComponent<Text>().text = "Total Population: " + star.TotalPopulation;
    }
}
