/*
 * Drives one transport drone that moves resources between its planet's storage controller and that
 * planet's automation modules, and repairs both the modules and itself. Update drains the drone's
 * maintenance health and derives the speed multiplier and the repair flag from it. It also
 * refreshes the cargo labels and, while DoGoToTarget is set, starts a GoToTarget step each frame.
 * GoToTarget moves the drone toward DroneTarget and, once within 50 units, performs the exchange
 * for that kind of target and then calls SetNewTarget. SetNewTarget chooses the next destination
 * from HasPickedUp, module repair needs and metal stock, and the Try* helpers move resources in
 * fixed chunks by checking both sides before committing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlanetTransportDroneScript : MonoBehaviour
{
    /// <summary>
    /// Cargo hold of the drone; Start calls its OnStart, Update ticks it each frame, and every
    /// transfer helper moves resources into or out of it.
    /// </summary>
    [SerializeField]
    private AllResourceStorage DroneResourceStorage;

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

    /// <summary>
    /// Object that GoToTarget actually moves; distances are measured from its position, not from
    /// this component's.
    /// </summary>
    [SerializeField]
    private GameObject DroneParentObject;
    /// <summary>
    /// Its Health is the drone's own maintenance timer: Update subtracts elapsed seconds, and a
    /// planet visit that can spend one energy resets it to MaxHealth.
    /// </summary>
    [SerializeField]
    private GameObject DroneMaintainenceHealthbar;
    /// <summary>
    /// Shown only while the drone's health is at or below zero.
    /// </summary>
    [SerializeField]
    private GameObject DroneExclaimationMark;

    /// <summary>
    /// Set by Update while health is below half of MaxHealth; only then does a planet-storage visit
    /// try to refuel and repair the drone.
    /// </summary>
    private bool DroneMaintainenceFlag;
    private GameObject DropOffPointPlanetStorage;
    /// <summary>
    /// Set after serving a module without repairing it, so that SetNewTarget sends the drone back
    /// to planet storage; cleared on arriving there.
    /// </summary>
    private bool HasPickedUp;
    /// <summary>
    /// Planet storage object with this drone's id, looked up in Update until found; all planet-side
    /// transfers go through its PlanetController.
    /// </summary>
    private GameObject ThePlanetStorageController;

    [Header("Debug Controls")]
    [SerializeField]
    private GameObject DroneTarget;
    [SerializeField]
    private bool DoGoToTarget;

    /// <summary>
    /// Only storage controllers and modules carrying this same id are considered by the drone.
    /// </summary>
    public int ThisPlanetID = -2;
    private bool IsDroneMaintained = true;
    [SerializeField]
    private float dronespeed = 200f;
    [SerializeField]
    private float DroneSpeedMultiplier = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // Initialise the cargo storage before Update first reads or fills it.
        DroneResourceStorage.OnStart();
        // The first trip is to planet storage; if no match exists this is null, and the first
        // GoToTarget then calls SetNewTarget instead of moving.
        DroneTarget = SetDroneTargetPlanetCollection();
        DoGoToTarget = true;
    }

    /// <summary>
    /// True when any AutomationModule-tagged object on this planet has DoMaintainenceFlag set;
    /// false when there are none.
    /// </summary>
    private bool CheckIfModulesNeedmaintainence()
    {
        GameObject[] TheMachineAutomationModuleArray = GameObject.FindGameObjectsWithTag("AutomationModule");
        bool result = false;
        if (TheMachineAutomationModuleArray != null && TheMachineAutomationModuleArray.Length != 0)
        {
            foreach (GameObject MachineObject in TheMachineAutomationModuleArray)
            {
                if (MachineObject.GetComponent<AutomationModuleScript>().ThisPlanetID == ThisPlanetID && MachineObject.GetComponent<AutomationModuleScript>().DoMaintainenceFlag)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first PlanetStorageController-tagged object whose PlanetController has this
    /// drone's id, or null.
    /// </summary>
    private GameObject SetDroneTargetPlanetCollection()
    {
        foreach (GameObject PlanetObject in GameObject.FindGameObjectsWithTag("PlanetStorageController"))
        {
            if (PlanetObject.GetComponent<PlanetController>().thisplanetid == ThisPlanetID)
            {
                return PlanetObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Chooses the next destination and re-arms movement. A drone carrying a pickup returns
    /// straight to planet storage. Otherwise it does transport work when no module needs repair or
    /// the planet holds under 5 metal. If neither holds, it heads to a module needing repair when
    /// it has 5 metal aboard, or else to planet storage to fetch metal first.
    /// </summary>
    private void SetNewTarget()
    {
        GameObject[] TheMachinePickupPointPlanetStorageArray = GameObject.FindGameObjectsWithTag("PickupPointPlanetStorage");
        GameObject[] TheMachineDropOffPointMachineArray = GameObject.FindGameObjectsWithTag("DropOffPointMachine");
        GameObject[] TheMachineAutomationModuleArray = GameObject.FindGameObjectsWithTag("AutomationModule");

        bool ModulesNeedMaintainence = CheckIfModulesNeedmaintainence();

        if (!HasPickedUp)
        {
            if (!ModulesNeedMaintainence || ThePlanetStorageController.GetComponent<PlanetController>().ThisPlanetStorage.MetalStorage.GetValue() < 5f)
            {
                //0 = pickup point, 1 = drop off point
                int TargetKind = Random.Range(0, 2);
                // An empty category forces the other one; if both are empty TargetKind stays 0,
                // the loop below does nothing and DroneTarget keeps its previous value.
                if (TheMachinePickupPointPlanetStorageArray.Length == 0)
                {
                    TargetKind = 1;
                }
                if (TheMachineDropOffPointMachineArray.Length == 0)
                {
                    TargetKind = 0;
                }

                if (TargetKind == 0)
                {
                    // The pick sticks only if the entry at ChosenIndex is on this planet and
                    // flagged for drones; each entry that fails those checks re-rolls the index,
                    // so a later entry can still win and the last hit stands. E.g. three entries,
                    // only index 2 qualifying, ChosenIndex 0: re-rolls at 0 and 1 may land on 1,
                    // so nothing is chosen. DroneTarget then stays the old target, and the next
                    // frame repeats the arrival there.
                    int ChosenIndex = Random.Range(0, TheMachinePickupPointPlanetStorageArray.Length);
                    for (int i = 0; i < TheMachinePickupPointPlanetStorageArray.Length; i++)
                    {
                        AutomationModuleScript TheMachine = TheMachinePickupPointPlanetStorageArray[i].GetComponent<AutomationModuleScript>();
                        if (TheMachine.ThisPlanetID == ThisPlanetID && TheMachine.IsFlagForDrone)
                        {
                            if (i == ChosenIndex)
                            {
                                DroneTarget = TheMachinePickupPointPlanetStorageArray[i];
                            }
                        }
                        else
                        {
                            ChosenIndex = Random.Range(0, TheMachinePickupPointPlanetStorageArray.Length);
                        }
                    }
                }
                if (TargetKind == 1)
                {
                    // Same random selection, applied to drop-off points.
                    int ChosenIndex = Random.Range(0, TheMachineDropOffPointMachineArray.Length);
                    for (int i = 0; i < TheMachineDropOffPointMachineArray.Length; i++)
                    {
                        AutomationModuleScript TheMachine = TheMachineDropOffPointMachineArray[i].GetComponent<AutomationModuleScript>();
                        if (TheMachine.ThisPlanetID == ThisPlanetID && TheMachine.IsFlagForDrone)
                        {
                            if (i == ChosenIndex)
                            {
                                DroneTarget = TheMachineDropOffPointMachineArray[i];
                                // Loading happens when the target is chosen: up to 20 chunks of 5
                                // of each resource, 100 each, move from planet storage into the
                                // drone before it flies off.
                                TryTakeFromPlanetStorage(5f, 5f, 5f, 5f, 5f, 20);
                            }
                        }
                        else
                        {
                            ChosenIndex = Random.Range(0, TheMachineDropOffPointMachineArray.Length);
                        }
                    }
                }
            }
            else if (DroneResourceStorage.MetalStorage.GetValue() >= 5f)
            {
                foreach (GameObject MachineObject in TheMachineAutomationModuleArray)
                {
                    AutomationModuleScript TheMachine = MachineObject.GetComponent<AutomationModuleScript>();
                    if (TheMachine.ThisPlanetID == ThisPlanetID && TheMachine.DoMaintainenceFlag)
                    {
                        DroneTarget = MachineObject;
                    }
                }
            }
            else
            {
                // Not enough metal aboard: visit planet storage, whose arrival step loads up to 5
                // metal.
                DroneTarget = SetDroneTargetPlanetCollection();
            }
        }
        else
        {
            // After a module exchange, go back to planet storage to unload.
            DroneTarget = SetDroneTargetPlanetCollection();
        }
        // Restores the flag that GoToTarget clears just before calling this.
        DoGoToTarget = true;
    }

    /// <summary>
    /// Unloads the drone into planet storage in iterations chunks per resource. For each resource a
    /// dry run (false) must pass on both sides, with a TryAddValue result of zero or less treated
    /// as fitting, before both are committed (true). Each resource is handled independently, and at
    /// most iterations × amount moves, e.g. 20 × 5 = 100.
    /// </summary>
    private void TryAddToPlanetStorage(float energy, float metal, float ice, float food, float fuel, int iterations)
    {
        for (int i = 0; i < iterations; i++)
        {
            PlanetController ThePlanetController = ThePlanetStorageController.GetComponent<PlanetController>();
            if (DroneResourceStorage.EnergyStorage.TryRemoveValue(energy, false) && ThePlanetController.ThisPlanetStorage.EnergyStorage.TryAddValue(energy, false) <= 0f)
            {
                DroneResourceStorage.EnergyStorage.TryRemoveValue(energy, true);
                ThePlanetController.ThisPlanetStorage.EnergyStorage.TryAddValue(energy, true);
            }
            if (DroneResourceStorage.MetalStorage.TryRemoveValue(metal, false) && ThePlanetController.ThisPlanetStorage.MetalStorage.TryAddValue(metal, false) <= 0f)
            {
                DroneResourceStorage.MetalStorage.TryRemoveValue(metal, true);
                ThePlanetController.ThisPlanetStorage.MetalStorage.TryAddValue(metal, true);
            }
            if (DroneResourceStorage.IceStorage.TryRemoveValue(ice, false) && ThePlanetController.ThisPlanetStorage.IceStorage.TryAddValue(ice, false) <= 0f)
            {
                DroneResourceStorage.IceStorage.TryRemoveValue(ice, true);
                ThePlanetController.ThisPlanetStorage.IceStorage.TryAddValue(ice, true);
            }
            if (DroneResourceStorage.FoodStorage.TryRemoveValue(food, false) && ThePlanetController.ThisPlanetStorage.FoodStorage.TryAddValue(food, false) <= 0f)
            {
                DroneResourceStorage.FoodStorage.TryRemoveValue(food, true);
                ThePlanetController.ThisPlanetStorage.FoodStorage.TryAddValue(food, true);
            }
            if (DroneResourceStorage.FuelStorage.TryRemoveValue(fuel, false) && ThePlanetController.ThisPlanetStorage.FuelStorage.TryAddValue(fuel, false) <= 0f)
            {
                DroneResourceStorage.FuelStorage.TryRemoveValue(fuel, true);
                ThePlanetController.ThisPlanetStorage.FuelStorage.TryAddValue(fuel, true);
            }
        }
    }

    /// <summary>
    /// Mirror of TryAddToPlanetStorage that loads the drone, checking the drone side before the
    /// planet side. Callers pass 0 for resources they don't want, as with the 1-energy refuel and
    /// the 1-metal top-up.
    /// </summary>
    private void TryTakeFromPlanetStorage(float energy, float metal, float ice, float food, float fuel, int iterations)
    {
        for (int i = 0; i < iterations; i++)
        {
            PlanetController ThePlanetController = ThePlanetStorageController.GetComponent<PlanetController>();
            if (DroneResourceStorage.EnergyStorage.TryAddValue(energy, false) <= 0f && ThePlanetController.ThisPlanetStorage.EnergyStorage.TryRemoveValue(energy, false))
            {
                DroneResourceStorage.EnergyStorage.TryAddValue(energy, true);
                ThePlanetController.ThisPlanetStorage.EnergyStorage.TryRemoveValue(energy, true);
            }
            if (DroneResourceStorage.MetalStorage.TryAddValue(metal, false) <= 0f && ThePlanetController.ThisPlanetStorage.MetalStorage.TryRemoveValue(metal, false))
            {
                DroneResourceStorage.MetalStorage.TryAddValue(metal, true);
                ThePlanetController.ThisPlanetStorage.MetalStorage.TryRemoveValue(metal, true);
            }
            if (DroneResourceStorage.IceStorage.TryAddValue(ice, false) <= 0f && ThePlanetController.ThisPlanetStorage.IceStorage.TryRemoveValue(ice, false))
            {
                DroneResourceStorage.IceStorage.TryAddValue(ice, true);
                ThePlanetController.ThisPlanetStorage.IceStorage.TryRemoveValue(ice, true);
            }
            if (DroneResourceStorage.FoodStorage.TryAddValue(food, false) <= 0f && ThePlanetController.ThisPlanetStorage.FoodStorage.TryRemoveValue(food, false))
            {
                DroneResourceStorage.FoodStorage.TryAddValue(food, true);
                ThePlanetController.ThisPlanetStorage.FoodStorage.TryRemoveValue(food, true);
            }
            if (DroneResourceStorage.FuelStorage.TryAddValue(fuel, false) <= 0f && ThePlanetController.ThisPlanetStorage.FuelStorage.TryRemoveValue(fuel, false))
            {
                DroneResourceStorage.FuelStorage.TryAddValue(fuel, true);
                ThePlanetController.ThisPlanetStorage.FuelStorage.TryRemoveValue(fuel, true);
            }
        }
    }

    /// <summary>
    /// Loads the drone from the target module's ThisMachineResources in the same check-then-commit
    /// chunks; DroneTarget must carry an AutomationModuleScript, which GoToTarget checks before
    /// calling.
    /// </summary>
    private void TryTakeFromDroneTarget(float energy, float metal, float ice, float food, float fuel, int iterations)
    {
        for (int i = 0; i < iterations; i++)
        {
            AutomationModuleScript TheTargetMachine = DroneTarget.GetComponent<AutomationModuleScript>();
            if (TheTargetMachine.ThisMachineResources.EnergyStorage.TryRemoveValue(energy, false) && DroneResourceStorage.EnergyStorage.TryAddValue(energy, false) <= 0f)
            {
                TheTargetMachine.ThisMachineResources.EnergyStorage.TryRemoveValue(energy, true);
                DroneResourceStorage.EnergyStorage.TryAddValue(energy, true);
            }
            if (TheTargetMachine.ThisMachineResources.MetalStorage.TryRemoveValue(metal, false) && DroneResourceStorage.MetalStorage.TryAddValue(metal, false) <= 0f)
            {
                TheTargetMachine.ThisMachineResources.MetalStorage.TryRemoveValue(metal, true);
                DroneResourceStorage.MetalStorage.TryAddValue(metal, true);
            }
            if (TheTargetMachine.ThisMachineResources.IceStorage.TryRemoveValue(ice, false) && DroneResourceStorage.IceStorage.TryAddValue(ice, false) <= 0f)
            {
                TheTargetMachine.ThisMachineResources.IceStorage.TryRemoveValue(ice, true);
                DroneResourceStorage.IceStorage.TryAddValue(ice, true);
            }
            if (TheTargetMachine.ThisMachineResources.FoodStorage.TryRemoveValue(food, false) && DroneResourceStorage.FoodStorage.TryAddValue(food, false) <= 0f)
            {
                TheTargetMachine.ThisMachineResources.FoodStorage.TryRemoveValue(food, true);
                DroneResourceStorage.FoodStorage.TryAddValue(food, true);
            }
            if (TheTargetMachine.ThisMachineResources.FuelStorage.TryRemoveValue(fuel, false) && DroneResourceStorage.FuelStorage.TryAddValue(fuel, false) <= 0f)
            {
                TheTargetMachine.ThisMachineResources.FuelStorage.TryRemoveValue(fuel, true);
                DroneResourceStorage.FuelStorage.TryAddValue(fuel, true);
            }
        }
    }

    /// <summary>
    /// Reverse of TryTakeFromDroneTarget: delivers cargo into the target module, checking the
    /// module's side before the drone's stock.
    /// </summary>
    private void TryGiveToDroneTarget(float energy, float metal, float ice, float food, float fuel, int iterations)
    {
        for (int i = 0; i < iterations; i++)
        {
            AutomationModuleScript TheTargetMachine = DroneTarget.GetComponent<AutomationModuleScript>();
            if (TheTargetMachine.ThisMachineResources.EnergyStorage.TryAddValue(energy, false) <= 0f && DroneResourceStorage.EnergyStorage.TryRemoveValue(energy, false))
            {
                DroneResourceStorage.EnergyStorage.TryRemoveValue(energy, true);
                TheTargetMachine.ThisMachineResources.EnergyStorage.TryAddValue(energy, true);
            }
            if (TheTargetMachine.ThisMachineResources.MetalStorage.TryAddValue(metal, false) <= 0f && DroneResourceStorage.MetalStorage.TryRemoveValue(metal, false))
            {
                DroneResourceStorage.MetalStorage.TryRemoveValue(metal, true);
                TheTargetMachine.ThisMachineResources.MetalStorage.TryAddValue(metal, true);
            }
            if (TheTargetMachine.ThisMachineResources.IceStorage.TryAddValue(ice, false) <= 0f && DroneResourceStorage.IceStorage.TryRemoveValue(ice, false))
            {
                DroneResourceStorage.IceStorage.TryRemoveValue(ice, true);
                TheTargetMachine.ThisMachineResources.IceStorage.TryAddValue(ice, true);
            }
            if (TheTargetMachine.ThisMachineResources.FoodStorage.TryAddValue(food, false) <= 0f && DroneResourceStorage.FoodStorage.TryRemoveValue(food, false))
            {
                DroneResourceStorage.FoodStorage.TryRemoveValue(food, true);
                TheTargetMachine.ThisMachineResources.FoodStorage.TryAddValue(food, true);
            }
            if (TheTargetMachine.ThisMachineResources.FuelStorage.TryAddValue(fuel, false) <= 0f && DroneResourceStorage.FuelStorage.TryRemoveValue(fuel, false))
            {
                DroneResourceStorage.FuelStorage.TryRemoveValue(fuel, true);
                TheTargetMachine.ThisMachineResources.FuelStorage.TryAddValue(fuel, true);
            }
        }
    }

    /// <summary>
    /// All work happens before the single yield, so each StartCoroutine from Update acts as one
    /// synchronous step. Distance is measured before moving, so arrival is judged on the position
    /// at the start of the frame.
    /// </summary>
    private IEnumerator GoToTarget(GameObject Target)
    {
        if (Target != null)
        {
            Vector3 DirectionToTarget = Target.transform.position - DroneParentObject.transform.position;
            // Within 100 units the drone moves at base speed until it is 40 or closer; beyond 100
            // it moves four times as fast, since the 50 test always passes there. Arrival is
            // tested at under 50, so at 45 units the drone both moves a step and arrives.
            if (DirectionToTarget.magnitude < 100f)
            {
                if (DirectionToTarget.magnitude > 40f)
                {
                    DroneParentObject.transform.Translate(DirectionToTarget.normalized * dronespeed * DroneSpeedMultiplier * Time.deltaTime);
                }
            }
            else if (DirectionToTarget.magnitude > 50f)
            {
                DroneParentObject.transform.Translate(DirectionToTarget.normalized * dronespeed * 4f * DroneSpeedMultiplier * Time.deltaTime);
            }

            // Arrival: act for the kind of target, then choose the next one within the same frame.
            if (DirectionToTarget.magnitude < 50f)
            {
                // At planet storage: optional self-repair, then unload everything and take on
                // metal for future module repairs.
                if (DroneTarget.tag == "PlanetStorageController")
                {
                    if (DroneMaintainenceFlag)
                    {
                        // Refuel 1 energy if the planet has it; the repair below spends 1 energy
                        // from the drone, so energy already on board also serves.
                        if (ThePlanetStorageController.GetComponent<PlanetController>().ThisPlanetStorage.EnergyStorage.TryRemoveValue(1f, false))
                        {
                            TryTakeFromPlanetStorage(1f, 0f, 0f, 0f, 0f, 1);
                        }
                        // Spending 1 energy resets the drone's health to MaxHealth, which ends the
                        // slowdown and the repair flag.
                        if (DroneResourceStorage.EnergyStorage.TryRemoveValue(1f, false))
                        {
                            DroneResourceStorage.EnergyStorage.TryRemoveValue(1f, true);
                            HealthbarScript TheDroneHealthbar = DroneMaintainenceHealthbar.GetComponent<HealthbarScript>();
                            TheDroneHealthbar.Health = TheDroneHealthbar.MaxHealth;
                            IsDroneMaintained = true;
                        }
                    }
                    // Unload up to 100 of each resource, then take up to 5 metal in 1-unit steps,
                    // enough for one 5-metal module repair. Loading after unloading keeps that
                    // metal from being unloaded straight back.
                    TryAddToPlanetStorage(5f, 5f, 5f, 5f, 5f, 20);
                    TryTakeFromPlanetStorage(0f, 1f, 0f, 0f, 0f, 5);
                    // Lets SetNewTarget look for new work.
                    HasPickedUp = false;
                }
                else if (DroneTarget.GetComponent<AutomationModuleScript>() != null)
                {
                    AutomationModuleScript TheTargetMachine = DroneTarget.GetComponent<AutomationModuleScript>();
                    // Modules not awaiting repair are served by type: type 1 is emptied into the
                    // drone, type 6 is filled from it, and other types exchange nothing. Either
                    // way HasPickedUp is set, so the drone returns to planet storage next.
                    if (!TheTargetMachine.DoMaintainenceFlag)
                    {
                        if (TheTargetMachine.ModuleType == 1)
                        {
                            TryTakeFromDroneTarget(5f, 5f, 5f, 5f, 5f, 20);
                        }
                        if (TheTargetMachine.ModuleType == 6)
                        {
                            TryGiveToDroneTarget(5f, 5f, 5f, 5f, 5f, 20);
                        }
                        HasPickedUp = true;
                    }
                    else if (DroneResourceStorage.MetalStorage.TryRemoveValue(5f, false))
                    {
                        DroneResourceStorage.MetalStorage.TryRemoveValue(5f, true);
                        HealthbarScript TheMachineHealthbar = TheTargetMachine.MaintainenceHealthbar.GetComponent<HealthbarScript>();
                        TheMachineHealthbar.Health = TheMachineHealthbar.MaxHealth;
                        TheTargetMachine.IsMaintained = true;
                        TheTargetMachine.DoMaintainenceFlag = false;
                    }
                }
                // Cleared here and set again inside SetNewTarget, which also picks the next
                // destination.
                DoGoToTarget = false;
                SetNewTarget();
            }
        }
        else
        {
            // No target, e.g. no planet storage found at start: pick one now.
            SetNewTarget();
        }
        // Ends the coroutine one frame later; all of the step above has already run.
        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the last matching planet storage and repeats the search every frame until one
        // exists.
        if (ThePlanetStorageController == null)
        {
            foreach (GameObject PlanetObject in GameObject.FindGameObjectsWithTag("PlanetStorageController"))
            {
                if (PlanetObject.GetComponent<PlanetController>().thisplanetid == ThisPlanetID)
                {
                    ThePlanetStorageController = PlanetObject;
                }
            }
        }

        HealthbarScript TheDroneHealthbar = DroneMaintainenceHealthbar.GetComponent<HealthbarScript>();
        // Health drains one unit per second of game time.
        TheDroneHealthbar.Health -= Time.deltaTime;
        // At zero or below the drone counts as unmaintained: the exclamation mark shows and speed
        // drops to 0.2 of normal.
        if (TheDroneHealthbar.Health <= 0f)
        {
            IsDroneMaintained = false;
        }
        else
        {
            IsDroneMaintained = true;
        }

        if (IsDroneMaintained)
        {
            DroneExclaimationMark.SetActive(false);
            DroneSpeedMultiplier = 1f;
        }
        else
        {
            DroneExclaimationMark.SetActive(true);
            DroneSpeedMultiplier = 0.2f;
        }

        // Below half of MaxHealth the drone asks for repair at its next planet-storage visit; e.g.
        // with MaxHealth 60 the flag rises after 30 seconds, well before the slowdown at 0.
        if (TheDroneHealthbar.Health < TheDroneHealthbar.MaxHealth / 2f)
        {
            DroneMaintainenceFlag = true;
        }
        else
        {
            DroneMaintainenceFlag = false;
        }

        // Tick the cargo storage before its values are shown below.
        DroneResourceStorage.Update();

        // Each cargo label reads as value / cap.
        EnergyValueTextObject.text = DroneResourceStorage.EnergyStorage.GetValue() + " / " + DroneResourceStorage.EnergyStorage.GetValueCap();
        MetalValueTextObject.text = DroneResourceStorage.MetalStorage.GetValue() + " / " + DroneResourceStorage.MetalStorage.GetValueCap();
        IceValueTextObject.text = DroneResourceStorage.IceStorage.GetValue() + " / " + DroneResourceStorage.IceStorage.GetValueCap();
        FoodValueTextObject.text = DroneResourceStorage.FoodStorage.GetValue() + " / " + DroneResourceStorage.FoodStorage.GetValueCap();
        FuelValueTextObject.text = DroneResourceStorage.FuelStorage.GetValue() + " / " + DroneResourceStorage.FuelStorage.GetValueCap();

        // While set, a new GoToTarget step begins each frame.
        if (DoGoToTarget)
        {
            StartCoroutine(GoToTarget(DroneTarget));
        }
    }
}
