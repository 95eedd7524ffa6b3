/*
 * Runs one automation machine on a planet: each frame it decays and displays a maintenance bar,
 * applies passive resource changes, runs a timed production cycle, and pushes resources out
 * through connected output nodes to the machine on the other end. ModuleType picks the behaviour.
 * -1 reads and writes the shared universal chest on the global manager; 2 sends each resource
 * through its own output; 5 splits output over two nodes; 7 produces; 1 and 6 only raise a drone
 * flag; any other type sends everything through one output. Transfers are two-phase: TrySendValue
 * dry-runs the removal here and the intake on the receiver via TryTakeValue, and only then commits
 * both. The scene objects and the planet storage controller are looked up by tag from Update, and
 * nothing is moved until the planet storage has been found.
 */
using UnityEngine;

using UnityEngine.UI;

public class AutomationModuleScript : MonoBehaviour
{
   
    /// <summary>
    /// Unity calls these two handlers when the pointer enters or leaves this object's collider. The
    /// hover state they set is read at the end of Update for right-click removal and for manual
    /// repair.
    /// </summary>
    void OnMouseEnter()
    {
        IsPointerOverMachine = true;
    }
    void OnMouseExit()
    {
        IsPointerOverMachine = false;
    }
    //the planet this machine belongs to
    public int ThisPlanetID=-1;

    /// <summary>
    /// Selects the behaviour used in TrySendValue, TryTakeValue, SetDroneFlag and Update: -1
    /// universal chest, 1 buffer, 2 splitter, 3 per-resource inputs, 5 divider, 6 drone-fed, 7
    /// producer. Any other value uses the single OutBox.
    /// </summary>
    public int ModuleType;


    /// <summary>
    /// Holds the scene object whose PlanetController's thisplanetid equals ThisPlanetID. It stays
    /// null until Update finds one, and until then transfers, drone flags and the visibility switch
    /// are all skipped.
    /// </summary>
    GameObject ThisPlanetStorage;
    [SerializeField]
    Text ThisPlanetIDText;
    /// <summary>
    /// These three references are filled lazily by tag lookups in Update, so they are null before
    /// the first frame runs.
    /// </summary>
    GameObject MainSceneManager;
    GameObject GlobalManager;
    GameObject Player;

    [SerializeField] GameObject InBox;
    [SerializeField] GameObject OutBox;
    
    /// <summary>
    /// Set only by OnMouseEnter and OnMouseExit. It is serialized so it shows in the inspector.
    /// </summary>
    [SerializeField]
    bool IsPointerOverMachine;


    /// <summary>
    /// Its HealthbarScript.Health drains by one per second in Update and refills while hovered.
    /// Falling below half of MaxHealth raises DoMaintainenceFlag, and reaching zero clears
    /// IsMaintained.
    /// </summary>
    public GameObject MaintainenceHealthbar;
    [SerializeField]
    GameObject MaintainenceExclaimationMark;
    /// <summary>
    /// True while maintenance health is below half of its maximum. This script only writes it.
    /// </summary>
    public bool DoMaintainenceFlag;
    /// <summary>
    /// Gates TrySendValue, TryTakeValue and production. Update recomputes it from the maintenance
    /// bar each frame, and hovering forces it true for the rest of that frame.
    /// </summary>
    public bool IsMaintained = true;

    /// <summary>
    /// The OutBox nodes are used by the splitter (type 2), one per resource. The InBox nodes gate
    /// intake for type 3, which accepts a resource only when its matching input node is connected.
    /// </summary>
    [Header("Splitter In/Out Boxes")]
    [SerializeField] GameObject OutBoxEnergy;
    [SerializeField] GameObject OutBoxMetal;
    [SerializeField] GameObject OutBoxIce;
    [SerializeField] GameObject OutBoxFood;
    [SerializeField] GameObject OutBoxFuel;
    
    [SerializeField] GameObject InBoxEnergy;
    [SerializeField] GameObject InBoxMetal;
    [SerializeField] GameObject InBoxIce;
    [SerializeField] GameObject InBoxFood;
    [SerializeField] GameObject InBoxFuel;



    [Header("Adder And Divider In / Out Boxes")]
    [SerializeField] GameObject AdderInBox1;
    [SerializeField] GameObject AdderInBox2;
    /// <summary>
    /// The divider (type 5) sends all five resources through these two nodes, halving the rate when
    /// both are connected.
    /// </summary>
    [SerializeField] GameObject DividerOutBox1;
    [SerializeField] GameObject DividerOutBox2;



    /// <summary>
    /// ValueTransferRate is the amount per second for each resource, scaled by Time.deltaTime per
    /// frame. Update sets it to 0 while the machine is unmaintained.
    /// </summary>
    [Header("Other Information")]
    [SerializeField] float ValueTransferRate = 2.5f;
    

    /// <summary>
    /// This machine's own five resource stores. Start calls OnStart on it, and Update calls its
    /// Update every frame. Type -1 machines send from and receive into the universal chest instead.
    /// </summary>
    public AllResourceStorage ThisMachineResources;
    /// <summary>
    /// The inspector rate captured in Start, written back into ValueTransferRate whenever the
    /// machine is maintained.
    /// </summary>
    float originalvaluetransferrate;


    /// <summary>
    /// Refreshed every frame as "value / cap" for this machine's own storage.
    /// </summary>
    [SerializeField] Text EnergyValueTextObject;
    [SerializeField] Text MetalValueTextObject;
    [SerializeField] Text IceValueTextObject;
    [SerializeField] Text FoodValueTextObject;
    [SerializeField] Text FuelValueTextObject;

    /// <summary>
    /// Written by SetDroneFlag, and only for types 1 and 6. For other types it keeps whatever value
    /// it already has.
    /// </summary>
    public bool IsFlagForDrone;


    /// <summary>
    /// Used only when ModuleType is 7. The bar's Health counts seconds of fed production, and a
    /// cycle completes when it reaches MaxHealth.
    /// </summary>
    [Header("Production Values")]
    [SerializeField] int producertype;
    [SerializeField] GameObject ProductionHealthbar;
    /// <summary>
    /// Amount of each resource consumed per second of production. All five must be available in the
    /// same frame for progress to advance.
    /// </summary>
    [SerializeField] float ProductionEnergyNeedMultiplier;
    [SerializeField] float ProductionMetalNeedMultiplier;
    [SerializeField] float ProductionIceNeedMultiplier;
    [SerializeField] float ProductionFoodNeedMultiplier;
    [SerializeField] float ProductionFuelNeedMultiplier;
    /// <summary>
    /// Output per completed cycle when producertype is 1. Any value above zero also makes
    /// TryTakeValue refuse that resource type, so a producer never accepts its own product.
    /// </summary>
    [SerializeField] float EnergyToProduce;
    [SerializeField] float MetalToProduce;
    [SerializeField] float IceToProduce;
    [SerializeField] float FoodToProduce;
    [SerializeField] float FuelToProduce;
    /// <summary>
    /// Instantiated at this machine's position when producertype is 0.
    /// </summary>
    [SerializeField] GameObject ItemToSpawnTemplate;


    /// <summary>
    /// Passive change per second applied to this machine's own storage in Update. Each one is
    /// zeroed while unmaintained and restored from its saved copy otherwise.
    /// </summary>
    [Header("Debug Values")]
    [SerializeField] float EnergyDefaultValueChange;
    /// <summary>
    /// Each original field keeps the inspector value captured in Start, so Update can restore it
    /// after the machine has been unmaintained.
    /// </summary>
    float originalenergydefaultchange;
    [SerializeField] float MetalDefaultValueChange;
    float originalmetaldefaultchange;
    [SerializeField] float IceDefaultValueChange;
    float originalicedefaultchange;
    [SerializeField] float FoodDefaultValueChange;
    float originalfooddefaultchange;
    [SerializeField] float FuelDefaultValueChange;
    float originalfueldefaultchange;

    // Start is called before the first frame update
    void Start()
    {
        // Unity runs Start before the first Update, so these snapshots exist before Update first
        // writes the restored values back.
        originalvaluetransferrate = ValueTransferRate;
        // Initializes the storage before Update starts calling its per-frame Update.
        ThisMachineResources.OnStart();


        // Snapshots taken here are what Update restores once maintenance returns, so changing a
        // rate at runtime needs the snapshot changed too.
        originalenergydefaultchange=EnergyDefaultValueChange;
        originalmetaldefaultchange=MetalDefaultValueChange;
        originalicedefaultchange=IceDefaultValueChange;
        originalfooddefaultchange=FoodDefaultValueChange;
        originalfueldefaultchange=FuelDefaultValueChange;

    }

    /// <summary>
    /// Moves v of resource type (0 energy, 1 metal, 2 ice, 3 food, 4 fuel) out through
    /// CurrentOutBox. It first dry-runs the removal (second argument false) from the source
    /// storage, then the receiver's intake, and commits both sides only when both dry runs pass.
    /// The result reports only whether the source could supply v. It stays true when the node is
    /// unconnected or the receiver refuses.
    /// </summary>
    public bool TrySendValue(float v, int type, GameObject CurrentOutBox)
    {

        //if this is maintained
        //and if this has the resources
        bool flag = false;

        // An unmaintained machine sends nothing, so flag stays false and the transfer block below
        // is skipped.
        if (IsMaintained == true)
        {
            //if this module uses the universal storage
            if (ModuleType == -1)
            {
                // The type check comes first, so only one of these five branches can ever call
                // TryRemoveValue. The resource must also be marked takeable.
                if (type == 0 && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.EnergyStorage.IsTakeableResource == true && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.EnergyStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 1 && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.MetalStorage.IsTakeableResource == true && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.MetalStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 2 && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.IceStorage.IsTakeableResource == true && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.IceStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 3 && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FoodStorage.IsTakeableResource == true && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FoodStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 4 && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FuelStorage.IsTakeableResource == true && GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FuelStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
            }
            else
            {
                // Every type other than -1 draws from this machine's own storage.
                if (type == 0 && ThisMachineResources.EnergyStorage.IsTakeableResource == true && ThisMachineResources.EnergyStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 1 && ThisMachineResources.MetalStorage.IsTakeableResource == true && ThisMachineResources.MetalStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 2 && ThisMachineResources.IceStorage.IsTakeableResource == true && ThisMachineResources.IceStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 3 && ThisMachineResources.FoodStorage.IsTakeableResource == true && ThisMachineResources.FoodStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
                if (type == 4 && ThisMachineResources.FuelStorage.IsTakeableResource == true && ThisMachineResources.FuelStorage.TryRemoveValue(v, false) == true)
                {
                    flag = true;
                }
            }

        }



        
        //if we had the resources we could take
        //and if we are connected to something
        //and if we are connected to a node
        //then we can try sending it to our connection module
        if (flag == true && CurrentOutBox.GetComponent<AutomationNodeScript>().HasConnection == true && CurrentOutBox.GetComponent<AutomationNodeScript>().ConnectionNode!= null)
        {
            // The receiving machine is found by following the connected node back to its
            // ParentMachine. Its dry run receives false so nothing changes until both sides agree.
            AutomationModuleScript otherthis = CurrentOutBox.GetComponent<AutomationNodeScript>().ConnectionNode.GetComponent<AutomationNodeScript>().ParentMachine.GetComponent<AutomationModuleScript>();
            //if we can take some resources from the other machine
            if (otherthis.TryTakeValue(v, false, type) == true)
            {
                //do this
                if (ModuleType == -1)
                {
                    // Commit phase. The source is reduced first and the receiver's TryTakeValue is
                    // called with true afterwards. The receiver re-runs its own checks at that
                    // point, while this removal has already been applied.
                    if (type == 0)
                    {
                        GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.EnergyStorage.TryRemoveValue(v, true);
                    }
                    if (type == 1)
                    {
                        GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.MetalStorage.TryRemoveValue(v, true);
                    }
                    if (type == 2)
                    {
                        GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.IceStorage.TryRemoveValue(v, true);
                    }
                    if (type == 3)
                    {
                        GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FoodStorage.TryRemoveValue(v, true);
                    }
                    if (type == 4)
                    {
                        GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FuelStorage.TryRemoveValue(v, true);
                    }
                }
                else
                {
                    if (type == 0)
                    {
                        ThisMachineResources.EnergyStorage.TryRemoveValue(v, true);
                    }
                    if (type == 1)
                    {
                        ThisMachineResources.MetalStorage.TryRemoveValue(v, true);
                    }
                    if (type == 2)
                    {
                        ThisMachineResources.IceStorage.TryRemoveValue(v, true);
                    }
                    if (type == 3)
                    {
                        ThisMachineResources.FoodStorage.TryRemoveValue(v, true);
                    }
                    if (type == 4)
                    {
                        ThisMachineResources.FuelStorage.TryRemoveValue(v, true);
                    }
                }
                //then do the other thing too
                otherthis.TryTakeValue(v, true, type);
            }
        }




        // Callers in Update ignore this value.
        return flag;
    }

    /// <summary>
    /// Checks, and when IsTake is true also performs, storing v of resource type in this machine.
    /// It returns false for unmaintained machines and for types this machine produces. Otherwise it
    /// returns whether the target store reports room for v, whether or not IsTake is set.
    /// </summary>
    public bool TryTakeValue(float v, bool IsTake, int type)
    {
        //PERFORM NOTHING IF WE ARE PRODUCING VALUE
        bool proceed = true;
        // Only the entry for the requested type is consulted. For example, MetalToProduce = 3
        // blocks type 1 but still allows energy.
        if (type == 0 && EnergyToProduce > 0)
        {
            proceed = false;
        }
        if (type == 1 && MetalToProduce > 0)
        {
            proceed = false;
        }
        if (type == 2 && IceToProduce > 0)
        {
            proceed = false;
        }
        if (type == 3 && FoodToProduce > 0)
        {
            proceed = false;
        }
        if (type == 4 && FuelToProduce > 0)
        {
            proceed = false;
        }


        // When not maintained or blocked by production, control jumps to the final return false
        // without touching storage.
        if (IsMaintained == true && proceed == true)
        {
            bool flag = false;


            //if this module takes each resource through its own in box
            if (ModuleType==3)
            {
                // A type 3 machine accepts a resource only while that resource's own input node is
                // connected, and only into its own storage. A result of zero or less from the
                // dry-run add counts as fitting.
                if (type == 0 && InBoxEnergy.GetComponent<AutomationNodeScript>().HasConnection == true && ThisMachineResources.EnergyStorage.TryAddValue(v, false) <=0)
                {
                    flag = true;
                }
                if (type == 1 && InBoxMetal.GetComponent<AutomationNodeScript>().HasConnection == true && ThisMachineResources.MetalStorage.TryAddValue(v, false) <=0)
                {
                    flag = true;
                }
                if (type == 2 && InBoxIce.GetComponent<AutomationNodeScript>().HasConnection == true && ThisMachineResources.IceStorage.TryAddValue(v, false) <= 0)
                {
                    flag = true;
                }
                if (type == 3 && InBoxFood.GetComponent<AutomationNodeScript>().HasConnection == true && ThisMachineResources.FoodStorage.TryAddValue(v, false) <=0)
                {
                    flag = true;
                }
                if (type == 4 && InBoxFuel.GetComponent<AutomationNodeScript>().HasConnection == true && ThisMachineResources.FuelStorage.TryAddValue(v, false) <=0)
                {
                    flag = true;
                }

            }
            else//if other module
            {
                //the universal storage module takes into the universal chest, so room is checked there
                AllResourceStorage TakingStorage = ModuleType == -1 ? GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest : ThisMachineResources;
                // As above, a dry-run result of zero or less means v fits. For example, a store
                // that reports a positive result for v is refused.
                if (type == 0 && TakingStorage.EnergyStorage.TryAddValue(v, false) <= 0)
                {
                    flag = true;
                }
                if (type == 1 && TakingStorage.MetalStorage.TryAddValue(v, false) <= 0)
                {
                    flag = true;
                }
                if (type == 2 && TakingStorage.IceStorage.TryAddValue(v, false) <= 0)
                {
                    flag = true;
                }
                if (type == 3 && TakingStorage.FoodStorage.TryAddValue(v, false) <= 0)
                {
                    flag = true;
                }
                if (type == 4 && TakingStorage.FuelStorage.TryAddValue(v, false) <= 0)
                {
                    flag = true;
                }
            }
            


            // When IsTake is false this is a pure check, which is how TrySendValue probes a
            // receiver before committing.
            if (IsTake == true)
            {
                if (flag == true)
                {
                    // The commit writes to the same store the check used: the universal chest for
                    // type -1, this machine's storage otherwise.
                    if (ModuleType == -1)
                    {
                        if (type == 0)
                        {
                            GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.EnergyStorage.TryAddValue(v, true);
                        }
                        if (type == 1)
                        {
                            GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.MetalStorage.TryAddValue(v, true);
                        }
                        if (type == 2)
                        {
                            GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.IceStorage.TryAddValue(v, true);
                        }
                        if (type == 3)
                        {
                            GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FoodStorage.TryAddValue(v, true);
                        }
                        if (type == 4)
                        {
                            GlobalManager.GetComponent<GlobalManager>().UniversalStorageChest.FuelStorage.TryAddValue(v, true);
                        }
                    }
                    else
                    {
                        if (type == 0)
                        {
                            ThisMachineResources.EnergyStorage.TryAddValue(v, true);
                        }
                        if (type == 1)
                        {
                            ThisMachineResources.MetalStorage.TryAddValue(v, true);
                        }
                        if (type == 2)
                        {
                            ThisMachineResources.IceStorage.TryAddValue(v, true);
                        }
                        if (type == 3)
                        {
                            ThisMachineResources.FoodStorage.TryAddValue(v, true);
                        }
                        if (type == 4)
                        {
                            ThisMachineResources.FuelStorage.TryAddValue(v, true);
                        }
                    }
                }
            }
            // Returned for both the dry run and the committing call.
            return flag;
        }
       
        return false;
    }

    /// <summary>
    /// Updates IsFlagForDrone for buffers (type 1) and drone-fed machines (type 6). The resources
    /// are checked in the order energy, metal, ice, food, fuel, and the first match returns true.
    /// For all other types it does nothing.
    /// </summary>
    void SetDroneFlag()
    {
        //if this is a buffer
        //if half full energy and storage is not infinite
        //OR half full metal and storage is not infinite    
        //OR half full ice and storage is not infinite     
        //OR half full food and storage is not infinite       
        //OR half full fuel and storage is not infinite
        if (ModuleType == 1)
        {
            // Buffer rule: a resource counts when its value is above half its cap, or its cap is
            // -1, and its value is also above 5. With cap 100 and value 60 it flags. With cap 8
            // and value 5 it does not, because 5 is not above 5.
            if ((ThisMachineResources.EnergyStorage.GetValue() > ThisMachineResources.EnergyStorage.GetValueCap()/2) || ThisMachineResources.EnergyStorage.GetValueCap()==-1)
            {
                if ((ThisMachineResources.EnergyStorage.GetValue() > 5))
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if ((ThisMachineResources.MetalStorage.GetValue() > ThisMachineResources.MetalStorage.GetValueCap()/2) || ThisMachineResources.MetalStorage.GetValueCap() == -1)
            {
                if ((ThisMachineResources.MetalStorage.GetValue() > 5))
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if ((ThisMachineResources.IceStorage.GetValue() > ThisMachineResources.IceStorage.GetValueCap()/2) || ThisMachineResources.IceStorage.GetValueCap() == -1)
            {
                if ((ThisMachineResources.IceStorage.GetValue() > 5))
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if ((ThisMachineResources.FoodStorage.GetValue() > ThisMachineResources.FoodStorage.GetValueCap()/2) || ThisMachineResources.FoodStorage.GetValueCap() == -1)
            {
                if ((ThisMachineResources.FoodStorage.GetValue() > 5))
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if ((ThisMachineResources.FuelStorage.GetValue() > ThisMachineResources.FuelStorage.GetValueCap()/2) || ThisMachineResources.FuelStorage.GetValueCap() == -1)
            {
                if ((ThisMachineResources.FuelStorage.GetValue() > 5))
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            // Reached only when no resource matched, so the flag is cleared.
            IsFlagForDrone = false;
        }
        else if (ModuleType == 6)
        {
            // Type 6 rule: this machine is below half its cap (or the cap is -1) while the planet
            // storage holds more than 5 of that resource.
            if (ThisMachineResources.EnergyStorage.GetValue() < ThisMachineResources.EnergyStorage.GetValueCap() / 2 || ThisMachineResources.EnergyStorage.GetValueCap() == -1)
            {
                // ThisPlanetStorage is non-null here because Update calls this method only after
                // the lookup has succeeded.
                if (ThisPlanetStorage.GetComponent<PlanetController>().ThisPlanetStorage.EnergyStorage.GetValue() > 5)
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if (ThisMachineResources.MetalStorage.GetValue() < ThisMachineResources.MetalStorage.GetValueCap() / 2 || ThisMachineResources.MetalStorage.GetValueCap() == -1)
            {
                if (ThisPlanetStorage.GetComponent<PlanetController>().ThisPlanetStorage.MetalStorage.GetValue() > 5)
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if (ThisMachineResources.IceStorage.GetValue() < ThisMachineResources.IceStorage.GetValueCap() / 2 || ThisMachineResources.IceStorage.GetValueCap() == -1)
            {
                if (ThisPlanetStorage.GetComponent<PlanetController>().ThisPlanetStorage.IceStorage.GetValue() > 5)
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if (ThisMachineResources.FoodStorage.GetValue() < ThisMachineResources.FoodStorage.GetValueCap() / 2 || ThisMachineResources.FoodStorage.GetValueCap() == -1)
            {
                if (ThisPlanetStorage.GetComponent<PlanetController>().ThisPlanetStorage.FoodStorage.GetValue() > 5)
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            if (ThisMachineResources.FuelStorage.GetValue() < ThisMachineResources.FuelStorage.GetValueCap() / 2 || ThisMachineResources.FuelStorage.GetValueCap() == -1)
            {
                if (ThisPlanetStorage.GetComponent<PlanetController>().ThisPlanetStorage.FuelStorage.GetValue() > 5)
                {
                    IsFlagForDrone = true;
                    return;
                }
            }
            // No resource matched, so the flag is cleared.
            IsFlagForDrone = false;
        }
    }

    // Update is called once per frame
    void Update()
    {


        // Tag lookups repeat every frame until an object is found.
        if (Player == null)
        {
            Player = GameObject.FindGameObjectWithTag("2dplayer");
        }

        if (GlobalManager == null)
        {
            GlobalManager = GameObject.FindGameObjectWithTag("GlobalManager");
        }

        // Ticked every frame, even when the machine is unmaintained or its planet storage has not
        // been found yet.
        ThisMachineResources.Update();

        //sets planet id text
        ThisPlanetIDText.text = "ThisPlanetID: " + ThisPlanetID;

        if (MainSceneManager == null)
        {
            MainSceneManager = GameObject.FindGameObjectWithTag("MainSceneManager");
        }

        // IsMaintained here still holds the previous frame's value, because it is recomputed
        // further down this method.
        if (ModuleType == 7 && IsMaintained)//an unmaintained producer stops
        {
            bool canproduce = true;
            // Dry run of one frame's consumption. For example, with multiplier 2 and deltaTime
            // 0.02, each store must be able to give 0.04, and a single failing store stops
            // production.
            if (ThisMachineResources.EnergyStorage.TryRemoveValue(Time.deltaTime * ProductionEnergyNeedMultiplier, false) == false)
            {
                canproduce = false;
            }
            if (ThisMachineResources.MetalStorage.TryRemoveValue(Time.deltaTime * ProductionMetalNeedMultiplier, false) == false)
            {
                canproduce = false;
            }
            if (ThisMachineResources.IceStorage.TryRemoveValue(Time.deltaTime * ProductionIceNeedMultiplier, false) == false)
            {
                canproduce = false;
            }
            if (ThisMachineResources.FoodStorage.TryRemoveValue(Time.deltaTime * ProductionFoodNeedMultiplier, false) == false)
            {
                canproduce = false;
            }
            if (ThisMachineResources.FuelStorage.TryRemoveValue(Time.deltaTime * ProductionFuelNeedMultiplier, false) == false)
            {
                canproduce = false;
            }

            // Consumption is committed only while the cycle is unfinished, so a full bar that is
            // waiting to output stops drawing inputs.
            if (canproduce == true && ProductionHealthbar.GetComponent<HealthbarScript>().Health < ProductionHealthbar.GetComponent<HealthbarScript>().MaxHealth)
            {
                ThisMachineResources.EnergyStorage.TryRemoveValue(Time.deltaTime * ProductionEnergyNeedMultiplier, true);
                ThisMachineResources.MetalStorage.TryRemoveValue(Time.deltaTime * ProductionMetalNeedMultiplier, true);
                ThisMachineResources.IceStorage.TryRemoveValue(Time.deltaTime * ProductionIceNeedMultiplier, true);
                ThisMachineResources.FoodStorage.TryRemoveValue(Time.deltaTime * ProductionFoodNeedMultiplier, true);
                ThisMachineResources.FuelStorage.TryRemoveValue(Time.deltaTime * ProductionFuelNeedMultiplier, true);
                // Progress is measured in seconds of fed running time. With MaxHealth 10, a cycle
                // completes after 10 fed seconds.
                ProductionHealthbar.GetComponent<HealthbarScript>().Health += Time.deltaTime;

            }

            // Completion branch. Each producertype resets the bar to restart the cycle, but type 1
            // resets it only when the output fits.
            if (ProductionHealthbar.GetComponent<HealthbarScript>().Health >= ProductionHealthbar.GetComponent<HealthbarScript>().MaxHealth)
            {
                if (producertype == 0)
                {
                    // If the spawned object carries a DroneReferenceScript, its drone is given
                    // this machine's planet ID.
                    GameObject SpawnedItem = Instantiate(ItemToSpawnTemplate, transform.position, Quaternion.identity);
                    if (SpawnedItem.GetComponent<DroneReferenceScript>())
                    {
                        SpawnedItem.GetComponent<DroneReferenceScript>().TheDroneObject.GetComponent<PlanetTransportDroneScript>().ThisPlanetID = this.ThisPlanetID;
                    }

                    ProductionHealthbar.GetComponent<HealthbarScript>().Health = 0;
                }
                if (producertype == 1)
                {
                    // Dry-runs adding every output amount. A positive result for any one of them
                    // blocks the whole batch.
                    bool canproducefinal = true;
                    if (ThisMachineResources.EnergyStorage.TryAddValue(EnergyToProduce, false) > 0)
                    {
                        canproducefinal = false;
                    }
                    if (ThisMachineResources.MetalStorage.TryAddValue(MetalToProduce, false) > 0)
                    {
                        canproducefinal = false;
                    }
                    if (ThisMachineResources.IceStorage.TryAddValue(IceToProduce, false) > 0)
                    {
                        canproducefinal = false;
                    }
                    if (ThisMachineResources.FoodStorage.TryAddValue(FoodToProduce, false) > 0)
                    {
                        canproducefinal = false;
                    }
                    if (ThisMachineResources.FuelStorage.TryAddValue(FuelToProduce, false) > 0)
                    {
                        canproducefinal = false;
                    }

                    // All five outputs are added together or none are. If they do not fit, the bar
                    // stays full and the output is retried every frame.
                    if (canproducefinal == true)
                    {
                        ThisMachineResources.EnergyStorage.TryAddValue(EnergyToProduce, true);
                        ThisMachineResources.MetalStorage.TryAddValue(MetalToProduce, true);
                        ThisMachineResources.IceStorage.TryAddValue(IceToProduce, true);
                        ThisMachineResources.FoodStorage.TryAddValue(FoodToProduce, true);
                        ThisMachineResources.FuelStorage.TryAddValue(FuelToProduce, true);
                        ProductionHealthbar.GetComponent<HealthbarScript>().Health = 0;
                    }
                }
                if (producertype == 2)
                {
                    // Awards a fixed 100 and 100 through AddXPAndGold to the object tagged
                    // "2dplayer". This requires that lookup to have succeeded.
                    Player.GetComponent<PlayerControl2d>().AddXPAndGold(100,100);
                    ProductionHealthbar.GetComponent<HealthbarScript>().Health = 0;
                }
            }



        }

        //add damage every second
        MaintainenceHealthbar.GetComponent<HealthbarScript>().Health -= Time.deltaTime;


        // Decay is one unit per second. With MaxHealth 60 and starting full, the flag rises after
        // 30 seconds and the machine stops at 60 seconds.
        if (MaintainenceHealthbar.GetComponent<HealthbarScript>().Health < (MaintainenceHealthbar.GetComponent<HealthbarScript>().MaxHealth/2))
        {
            DoMaintainenceFlag = true;
        }
        else
        {
            DoMaintainenceFlag = false;
        }

        // Recomputes IsMaintained from health alone, overriding any true set by hovering in the
        // previous frame.
        if ((MaintainenceHealthbar.GetComponent<HealthbarScript>().Health <= 0))
        {
            IsMaintained = false;
        }
        else
        {
            IsMaintained = true;
        }

        // While unmaintained, the exclamation mark shows and all transfer and passive rates are
        // zeroed, so the sends and passive adds below move nothing.
        if (IsMaintained == false)
        {
            MaintainenceExclaimationMark.SetActive(true);
            ValueTransferRate = 0;
            EnergyDefaultValueChange = 0;
            MetalDefaultValueChange = 0;
            IceDefaultValueChange = 0;
            FoodDefaultValueChange = 0;
            FuelDefaultValueChange = 0;

        }
        else
        {
            // Restores the Start snapshots each maintained frame.
            MaintainenceExclaimationMark.SetActive(false);
            ValueTransferRate = originalvaluetransferrate;
            EnergyDefaultValueChange = originalenergydefaultchange;
            MetalDefaultValueChange = originalmetaldefaultchange;
            IceDefaultValueChange = originalicedefaultchange;
            FoodDefaultValueChange = originalfooddefaultchange;
            FuelDefaultValueChange = originalfueldefaultchange;
        }

        //sets resource text
        EnergyValueTextObject.text = ThisMachineResources.EnergyStorage.GetValue() + " / " + ThisMachineResources.EnergyStorage.GetValueCap();
        MetalValueTextObject.text = ThisMachineResources.MetalStorage.GetValue() + " / " + ThisMachineResources.MetalStorage.GetValueCap();
        IceValueTextObject.text = ThisMachineResources.IceStorage.GetValue() + " / " + ThisMachineResources.IceStorage.GetValueCap();
        FoodValueTextObject.text = ThisMachineResources.FoodStorage.GetValue() + " / " + ThisMachineResources.FoodStorage.GetValueCap();
        FuelValueTextObject.text = ThisMachineResources.FuelStorage.GetValue() + " / " + ThisMachineResources.FuelStorage.GetValueCap();



        // Applies the passive per-second changes, committed directly with no prior check.
        ThisMachineResources.EnergyStorage.TryAddValue(EnergyDefaultValueChange * Time.deltaTime, true);
        ThisMachineResources.MetalStorage.TryAddValue(MetalDefaultValueChange * Time.deltaTime, true);
        ThisMachineResources.IceStorage.TryAddValue(IceDefaultValueChange * Time.deltaTime, true);
        ThisMachineResources.FoodStorage.TryAddValue(FoodDefaultValueChange * Time.deltaTime, true);
        ThisMachineResources.FuelStorage.TryAddValue(FuelDefaultValueChange * Time.deltaTime, true);

        // Searches tagged controllers for a matching planet ID. With the default ThisPlanetID of
        // -1 it matches only a controller whose ID is -1. If none matches, the search repeats next
        // frame.
        if (ThisPlanetStorage == null)
        {
            GameObject[] storageobjects = GameObject.FindGameObjectsWithTag("PlanetStorageController");
            foreach (GameObject storage in storageobjects)
            {
                // If several controllers match, the last one in the returned array is kept.
                if (storage.GetComponent<PlanetController>().thisplanetid == ThisPlanetID)
                {
                    ThisPlanetStorage = storage;
                }
            }
        }
        else
        {
            //Planetstorage found
            //enable or disable the visibility based on the current planet this is on
            if (MainSceneManager.GetComponent<MainSceneManager>().CurrentPlanetID == ThisPlanetID)
            {
                // The machine is shown on the current planet by placing it at z 0, and moved out
                // of view at z -1000 otherwise. This needs the MainSceneManager lookup to have
                // succeeded.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0);
            }
            else
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, -1000);
            }

            // Evaluated before the sends below, so the flag reflects storage levels before this
            // frame's transfers.
            SetDroneFlag();

            // Buffers do not push anything themselves in this branch.
            if (ModuleType == 1)//buffer
            {

            }
            else if (ModuleType == 2)//splitter
            {
                // Each resource goes only through its own connected node. For example, with rate
                // 2.5 and deltaTime 0.02, 0.05 is sent per frame.
                if (OutBoxEnergy.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    TrySendValue(Time.deltaTime * ValueTransferRate, 0, OutBoxEnergy);
                }
                if (OutBoxMetal.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    TrySendValue(Time.deltaTime * ValueTransferRate, 1, OutBoxMetal);
                }
                if (OutBoxIce.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    TrySendValue(Time.deltaTime * ValueTransferRate, 2, OutBoxIce);
                }
                if (OutBoxFood.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    TrySendValue(Time.deltaTime * ValueTransferRate, 3, OutBoxFood);
                }
                if (OutBoxFuel.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    TrySendValue(Time.deltaTime * ValueTransferRate, 4, OutBoxFuel);
                }
            }
            else if (ModuleType == 5)
            {
                // When both outputs are connected each gets half the rate. The random draw only
                // decides which node is served first, which matters when the source cannot fill
                // both.
                if (DividerOutBox1.GetComponent<AutomationNodeScript>().HasConnection == true && DividerOutBox2.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    // Range(0, 100) with integers yields 0 to 99, so the values above 50 send to
                    // outbox 1 first in 49 of 100 frames.
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        //to outbox1
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 0, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 1, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 2, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 3, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 4, DividerOutBox1);

                        //plus to outbox2
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 0, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 1, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 2, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 3, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 4, DividerOutBox2);
                    }
                    else
                    {
                        //to outbox2
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 0, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 1, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 2, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 3, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 4, DividerOutBox2);

                        //plus to outbox1
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 0, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 1, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 2, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 3, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate/2, 4, DividerOutBox1);
                    }

                }
                else
                {
                    // With one or neither output connected, each connected output gets the full
                    // rate.
                    if (DividerOutBox1.GetComponent<AutomationNodeScript>().HasConnection == true)
                    {
                        //to outbox1
                        TrySendValue(Time.deltaTime * ValueTransferRate, 0, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 1, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 2, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 3, DividerOutBox1);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 4, DividerOutBox1);
                    }

                    if (DividerOutBox2.GetComponent<AutomationNodeScript>().HasConnection == true)
                    {
                        //plus to outbox2
                        TrySendValue(Time.deltaTime * ValueTransferRate, 0, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 1, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 2, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 3, DividerOutBox2);
                        TrySendValue(Time.deltaTime * ValueTransferRate, 4, DividerOutBox2);
                    }
                }
            }
            else
            {
                // All other types send all five resources through the single OutBox. Each call
                // still fails quietly for resources this machine cannot supply.
                if (OutBox.GetComponent<AutomationNodeScript>().HasConnection == true)
                {
                    TrySendValue(Time.deltaTime * ValueTransferRate, 0, OutBox);
                    TrySendValue(Time.deltaTime * ValueTransferRate, 1, OutBox);
                    TrySendValue(Time.deltaTime * ValueTransferRate, 2, OutBox);
                    TrySendValue(Time.deltaTime * ValueTransferRate, 3, OutBox);
                    TrySendValue(Time.deltaTime * ValueTransferRate, 4, OutBox);
                }
            }
        }
            


        // Hovering doubles as manual repair, and a right click removes the machine.
        if (IsPointerOverMachine== true)
        {
            if (Input.GetMouseButtonDown(1))//right click
            {
                // Destroy takes effect at the end of the frame, so the repair lines below still
                // run this frame.
                Destroy(gameObject);
            }

            // Heals 10 per second against a decay of 1, a net gain of 9 per second. IsMaintained
            // is forced true until the next frame recomputes it from health.
            MaintainenceHealthbar.GetComponent<HealthbarScript>().Health += 10 * Time.deltaTime;
            IsMaintained = true;

        }
    }
}
