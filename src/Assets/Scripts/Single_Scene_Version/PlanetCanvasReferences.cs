/*
 * Shows a planet info canvas only while hover resets keep arriving: ResetHoverTimer refills a
 * short countdown, and Update hides the PlanetCanvasStuff object once that countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetCanvasReferences : MonoBehaviour
{
    public GameObject PlanetCanvasStuff;
    public GameObject PopulationUnknownImage;
    public GameObject HoverInfo;

    public GameObject planetnametext;
    public GameObject habitabilitytext;
    public GameObject populationtext;
    public GameObject metalstext;
    public GameObject thisplanetidtext;
    public GameObject atmospheretext;
    public GameObject temperaturetext;

    public GameObject HabitabilityDot;
    public GameObject HabitabilitySquare;

    public GameObject FoodProductionText;
    public GameObject FoodConsumptionText;
    public GameObject NetFoodProductionText;
    public GameObject FoodStorageText;

    /// <summary>
    /// Countdown length in seconds; with 0.1 the canvas hides about a tenth of a second after the
    /// last ResetHoverTimer call.
    /// </summary>
    float hoverinfotimer = 0.1f;
    float currenthovertimer;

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

        if(currenthovertimer <= 0)
        {
            PlanetCanvasStuff.SetActive(false);
            // Clamped at zero so the value stays bounded while the canvas is hidden; a single
            // reset brings it back above zero.
            currenthovertimer = 0;
        }
        else
        {
            PlanetCanvasStuff.SetActive(true);
        }
    }
}
