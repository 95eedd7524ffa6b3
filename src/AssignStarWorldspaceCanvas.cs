/*
 * Shows a star's info canvas only while something keeps refreshing it. Update counts the timer
 * down by frame time and hides StarCanvasStuff once it reaches zero, so a caller must call
 * ResetHoverTimer every frame it wants the info shown.
 */
using UnityEngine;

public class starinsystemreferences : MonoBehaviour
{
    public GameObject StarCanvasStuff;
    public GameObject StarTypeText;
    public GameObject EnergyText;
    public GameObject ColourText;
    public GameObject ClaimcostText;
    public GameObject UnclaimcostText;

    public GameObject StarIDText;
    public GameObject IsClaimedText;
    public GameObject StarNameText;

    public GameObject TotalPopulationText;

    /// <summary>
    /// This gives about 0.1 s of grace after the last reset, e.g. six frames at 60 fps.
    /// </summary>
    float hoverinfotimer = 0.1f;
    float currenthovertimer = 0;

    public void ResetHoverTimer()
    {
        currenthovertimer = hoverinfotimer;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        currenthovertimer -= Time.deltaTime;

        if (currenthovertimer <= 0)
        {
            StarCanvasStuff.SetActive(false);
            currenthovertimer = 0f;
        }
        else
        {
            StarCanvasStuff.SetActive(true);
        }
    }
}
