/*
 * Fills a planet's resource panel. DisplayResourceStorage, called with a storage and a planet
 * name, writes value/cap labels, the planet name, and drone and machine counts for the current
 * planet against totals. It also writes universal totals from the GlobalManager's storage chest.
 * Update finds the GlobalManager and MainSceneManager objects by tag, and the display methods rely
 * on both having been found first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlanetValuesDisplayScript : MonoBehaviour
{

    [SerializeField]
    private Text EnergyValueTextObject;
    [SerializeField]
    private Text MetalValueTextObject;
    [SerializeField]
    private Text IceValueTextObject;
    [SerializeField]
    private Text FoodValueTextObject;
    [SerializeField]
    private Text FuelValueTextObject;
    [SerializeField]
    private Text DronesValueTextObject;
    [SerializeField]
    private Text PlanetNameTextObject;

    [SerializeField]
    private Text EnergyValueTextObjectAllTotal;
    [SerializeField]
    private Text MetalValueTextObjectAllTotal;
    [SerializeField]
    private Text IceValueTextObjectAllTotal;
    [SerializeField]
    private Text FoodValueTextObjectAllTotal;
    [SerializeField]
    private Text FuelValueTextObjectAllTotal;

    /// <summary>
    /// Found by tag in Update; supplies CurrentPlanetID for the per-planet counts.
    /// </summary>
    private GameObject MainSceneManager;
    /// <summary>
    /// Found by tag in Update; source of the UniversalStorageChest totals.
    /// </summary>
    GameObject GlobalManager;
    // Start is called before the first frame update
    void Start()
    {

    }



    /// <summary>
    /// Counts PlanetTransportDrone-tagged objects whose drone script, reached through
    /// DroneReferenceScript.TheDroneObject, has ThisPlanetID equal to the current planet id.
    /// </summary>
    private int GetTotalDronesOnCurrentPlanet()
    {
        int result = 0;
        GameObject[] TheDroneArray = GameObject.FindGameObjectsWithTag("PlanetTransportDrone");
        foreach (GameObject DroneObject in TheDroneArray)
        {
            if(DroneObject.GetComponent<DroneReferenceScript>().TheDroneObject.GetComponent<PlanetTransportDroneScript>().ThisPlanetID == MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID)
            {
                result += 1;
            }
        }
        return result;
    }

    /// <summary>
    /// Sums the three machine tags across all planets; an object carries one tag, so none is
    /// counted twice.
    /// </summary>
    private int GetTotalMachines()
    {
        GameObject[] TheMachinePickupPointPlanetStorageArray = GameObject.FindGameObjectsWithTag("PickupPointPlanetStorage");
        GameObject[] TheMachineDropOffPointMachineArray = GameObject.FindGameObjectsWithTag("DropOffPointMachine");
        GameObject[] TheMachineAutomationModuleArray = GameObject.FindGameObjectsWithTag("AutomationModule");
        return TheMachinePickupPointPlanetStorageArray.Length + TheMachineDropOffPointMachineArray.Length + TheMachineAutomationModuleArray.Length;
    }

    /// <summary>
    /// Same three tags, filtered by each object's AutomationModuleScript planet id against
    /// CurrentPlanetID; every object under those tags must carry that component.
    /// </summary>
    private int GetTotalMachinesOnCurrentPlanet()
    {
        int result = 0;
        GameObject[] TheMachinePickupPointPlanetStorageArray = GameObject.FindGameObjectsWithTag("PickupPointPlanetStorage");
        GameObject[] TheMachineDropOffPointMachineArray = GameObject.FindGameObjectsWithTag("DropOffPointMachine");
        GameObject[] TheMachineAutomationModuleArray = GameObject.FindGameObjectsWithTag("AutomationModule");

        foreach (GameObject MachineObject in TheMachinePickupPointPlanetStorageArray)
        {
            if (MachineObject.GetComponent<AutomationModuleScript>().ThisPlanetID == MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID)
            {
                result += 1;
            }
        }
        foreach (GameObject MachineObject in TheMachineDropOffPointMachineArray)
        {
            if (MachineObject.GetComponent<AutomationModuleScript>().ThisPlanetID == MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID)
            {
                result += 1;
            }
        }
        foreach (GameObject MachineObject in TheMachineAutomationModuleArray)
        {
            if (MachineObject.GetComponent<AutomationModuleScript>().ThisPlanetID == MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID)
            {
                result += 1;
            }
        }
        return result;
    }
    /// <summary>
    /// Rebuilds every label in one call: planet values come from the argument, while counts and
    /// universal totals are looked up afresh each time.
    /// </summary>
    public void DisplayResourceStorage(AllResourceStorage TheResourceStorage,String PlanetNameString)
    {
        EnergyValueTextObject.text = TheResourceStorage.EnergyStorage.GetValue() + " / " + TheResourceStorage.EnergyStorage.GetValueCap();
        MetalValueTextObject.text = TheResourceStorage.MetalStorage.GetValue() + " / " + TheResourceStorage.MetalStorage.GetValueCap();
        IceValueTextObject.text = TheResourceStorage.IceStorage.GetValue() + " / " + TheResourceStorage.IceStorage.GetValueCap();
        FoodValueTextObject.text = TheResourceStorage.FoodStorage.GetValue() + " / " + TheResourceStorage.FoodStorage.GetValueCap();
        FuelValueTextObject.text = TheResourceStorage.FuelStorage.GetValue() + " / " + TheResourceStorage.FuelStorage.GetValueCap();

        PlanetNameTextObject.text = PlanetNameString;

        GameObject[] TheDroneArray = GameObject.FindGameObjectsWithTag("PlanetTransportDrone");
        // Produces text such as "Drones: 2 | Total: 5" and, on a new line, " Machines: 3| Total:
        // 7".
        DronesValueTextObject.text = "Drones: " + GetTotalDronesOnCurrentPlanet() + " | Total: " + TheDroneArray.Length+"\n Machines: "+GetTotalMachinesOnCurrentPlanet()+"| Total: "+GetTotalMachines();


        //find all the ThePlanetStorageController's
        GameObject[] ThePlanetStorageControllerArray = GameObject.FindGameObjectsWithTag("PlanetStorageController");

        // Universal totals show the value alone, without a cap.
        EnergyValueTextObjectAllTotal.text = GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.EnergyStorage.GetValue().ToString();
        MetalValueTextObjectAllTotal.text = GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.MetalStorage.GetValue().ToString();
        IceValueTextObjectAllTotal.text = GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.IceStorage.GetValue().ToString();
        FoodValueTextObjectAllTotal.text = GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FoodStorage.GetValue().ToString();
        FuelValueTextObjectAllTotal.text = GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FuelStorage.GetValue().ToString();

    }
    // Update is called once per frame
    void Update()
    {
        if(GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }
        if (MainSceneManager == null)
        {
            // Logs on every frame until the tagged object is found.
            Debug.Log("MainSceneManager Is Null");
            MainSceneManager = GameObject.FindWithTag("MainSceneManager");
        }
    }
}
