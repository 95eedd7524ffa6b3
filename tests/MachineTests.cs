// Build mode, machines, drones and turrets, on a planet of "SingleplayerScene" with the mouse and keys.
// Machines go where the mouse points: screen points below are in the 1920x1080 screen of the camera that follows
// the landed player (orthographic size 180: 3 pixels a world unit; the player stands at the screen's centre).
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class MachineTests
{
    [Fact]
    public void BuildModePlacesTheChosenMachineWhereTheMouseClicks()
    {
        Game.Singleplayer("84");   // first planet on square 2: energy and metal mines, no ice mine
        Game.Land();
        Game.Key(KeyCode.Z);
        Assert.True(Host.Find("BuildMenu").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.Find("BuildEnergyMineButton").activeSelf && Host.Find("BuildMetalMineButton").activeSelf);
        Assert.False(Host.Find("BuildIceMineButton").activeSelf);
        Assert.True(Host.Find("CantIceMineOverlay").activeSelf);

        Host.Click("BuildMetalMineButton");
        // 1335, 664 is 375 pixels right of the screen's centre and 124 above it, so about 125 and
        // 41 world units from the player.
        Host.MousePosition = new Vector3(1335, 664);
        Host.Frame();
        Assert.False(Host.Find("BuildMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        var under = Camera.main.ScreenToWorldPoint(Host.MousePosition);
        // ScreenToWorldPoint keeps the camera's depth while machines sit at z 0, so only x and y
        // are compared.
        under.z = 0;
        Near(under, Host.Find("BuildVisualMetalMine").transform.position);

        Click(0);
        var mine = Host.All<AutomationModuleScript>().Single();
        Assert.Equal("AutomationModulesParent", mine.transform.parent.name);
        Assert.Equal(Game.One<MainSceneManager>().CurrentPlanetID, mine.ThisPlanetID);
        Near(under, mine.transform.position);
        // The planet ID text is checked only after one more frame has run.
        Host.Frame();
        Assert.Equal("ThisPlanetID: " + mine.ThisPlanetID, Text(mine, "ThisPlanetIDText"));

        // After X leaves build mode, a left click places nothing, so one machine remains.
        Game.Key(KeyCode.X);
        Click(0);
        Assert.Single(Host.All<AutomationModuleScript>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MachinesSendTheirResourcesToTheMachineTheirOutNodeJoins()
    {
        Game.Singleplayer("84");
        Game.Land();
        // 585 is 375 pixels left of the centre, 125 world units, and the box sits as far to the
        // right.
        var mine = Build("MetalMine", 585, 664);
        var box = Build("StorageBox", 1335, 664);
        Connect(mine, "OutBox", box, "InBox");
        Host.Frames(120);

        Near(Node(box, "InBox").transform.position, Node(mine, "OutBox").GetComponent<LineRenderer>().GetPosition(1));   // the link drawn
        Assert.InRange(Value(box, "MetalValueTextObject"), 1.5f, 2.5f);   // about two seconds of the mine's 1 a second
        Assert.InRange(Value(mine, "MetalValueTextObject"), 0f, 0.1f);
        Assert.Equal("0 / -1", Text(box, "EnergyValueTextObject"));
        var display = Host.Find("PlanetValuesDisplay");
        Assert.EndsWith("[" + box.ThisPlanetID + "]", Text(display, "PlanetNameTextObject"));
        // The text is matched exactly, with its spacing and line break.
        Assert.Equal("Drones: 0 | Total: 0\n Machines: 2| Total: 2", Text(display, "DronesValueTextObject"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DronesHaulMetalAndRepairMachinesAndTurretsShootTheNearestEnemy()
    {
        Game.Singleplayer("30");   // square 5 (metal mines) with skeleton mages, which come to the player
        Game.Land();
        DroneFactoryAndPickupPoint();
        var turret = Build("Turret", 1335, 664);
        Connect(Build("MetalMine", 1710, 664), "OutBox", turret, "InBox");
        // A mouse resting over a machine repairs it, so the pointer is parked where no machine
        // stands and maintenance runs its own course.
        Host.MousePosition = new Vector3(960, 1000);   // over no machine
        var display = Host.Find("PlanetValuesDisplay");
        // Wait counts game seconds, so this is 250 frames.
        Wait(25);
        Assert.StartsWith("Drones: 2 | Total: 2", Text(display, "DronesValueTextObject"));
        Assert.Equal("5 / -1", Text(display, "MetalValueTextObject"));   // hauled from the pickup point
        Wait(50);   // past half their maintenance: the drones spend metal on each machine as it asks
        Assert.All(Host.All<AutomationModuleScript>(), m => Assert.InRange(m.MaintainenceHealthbar.GetComponent<HealthbarScript>().Health, 50f, 100f));
        Assert.Contains("SkeletonMage1(Clone) Hit By Bullet", Host.Log);
        Assert.InRange(Value(turret, "MetalValueTextObject"), 0f, 20f);   // of the 75 its mine made: a tenth a shot
        Host.Frames(10);
        var gun = Host.Find("TurretGun").transform;
        // A dot product above 0.9 puts the gun's right axis within about 26 degrees of the line
        // from some enemy to the gun.
        Assert.Contains(GameObject.FindGameObjectsWithTag("EnemyTag"), e => Vector3.Dot(gun.right, (gun.position - e.transform.position).normalized) > 0.9f);
        var dropOff = Build("DropOffPoint", 1335, 934);
        // Build leaves the pointer on the new drop-off point, so it is moved off to repair
        // nothing.
        Host.MousePosition = new Vector3(960, 1000);
        Wait(12);
        Assert.InRange(Value(dropOff, "MetalValueTextObject"), 5f, 50f);   // brought from the planet storage
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DronesKeepHaulingWhileOnlyAMachineOnAnotherPlanetWantsRepair()
    {
        Game.Singleplayer("24");   // square 2; its star's second planet is square 5, for metal mines
        Game.Land();
        var away = Build("StorageBox", 1710, 934);
        Host.MousePosition = new Vector3(960, 1000);
        Wait(20);
        Game.Key(KeyCode.E, 2);   // back into the ship parked beside the player
        Game.FlyOut();
        Host.Frames(120);
        Game.Key(KeyCode.M, 2);
        Game.Axis("Horizontal", 1, 10);   // the solar-system camera from x 20 to the second planet at 30
        Host.PressMouse(0);
        Host.Frame();
        Game.Land();
        // Landing again must reach another planet, or the box would not be away.
        Assert.NotEqual(away.ThisPlanetID, Game.One<MainSceneManager>().CurrentPlanetID);
        var pickup = DroneFactoryAndPickupPoint();
        Host.MousePosition = new Vector3(960, 1000);
        Wait(25);
        Assert.True(away.DoMaintainenceFlag);
        float most = 0;
        // Each second, no machine but the away box may ask for repair, and the pickup point's
        // highest metal is kept.
        for (int s = 0; s < 15; s++)
        {
            Assert.DoesNotContain(Host.All<AutomationModuleScript>(), m => m != away && m.DoMaintainenceFlag);
            Wait(1);
            most = System.Math.Max(most, Value(pickup, "MetalValueTextObject"));
        }
        // Its own mine gives the pickup point about one metal a second, so over these 40 seconds a
        // pickup point that nobody empties would pass 10.
        Assert.True(most < 10, "the drones keep emptying the pickup point: " + most);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BuildMenuNeverOpensOnSquares3And6And9()
    {
        Game.Singleplayer("16");   // first planet on square 3
        Game.Key(KeyCode.Z);
        Assert.False(Host.Find("BuildMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        foreach (var mine in new[] { "Energy", "Metal", "Ice" })
            Assert.True(!Host.Find("Build" + mine + "MineButton").activeSelf && Host.Find("Cant" + mine + "MineOverlay").activeSelf);
        Host.Click("BuildMetalMineButton");   // hidden: the click reaches nothing
        Host.Frames(2);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NodesJoinOnlyAnOutToAnInOfAnotherMachineAndRouteByType()
    {
        Game.Singleplayer("84");
        Game.Land();
        var energy = Build("EnergyMine", 210, 934);
        var metal = Build("MetalMine", 210, 664);
        var filter = Build("FilteredInput", 585, 664);
        var splitter = Build("Splitter", 960, 664);
        var divider = Build("Divider", 960, 934);
        var (left, right, metalBox) = (Build("StorageBox", 1335, 934), Build("StorageBox", 1710, 934), Build("StorageBox", 1335, 664));
        // These four joins must be refused, and the log must hold their messages in the same order
        // as the calls.
        Connect(energy, "OutBox", metal, "OutBox");
        Connect(filter, "InBoxEnergy", filter, "OutBox");
        Connect(splitter, "InBox", splitter, "InBox");
        Connect(filter, "InBoxMetal", splitter, "InBox");
        Assert.Equal(new[] { "Cannot connect Out Node to Out Node", "Cannot connect to the same machine", "Cannot Connect to self", "Cannot connect In Node to In Node" },
            Host.Log.Where(l => l.StartsWith("Cannot")));

        Connect(energy, "OutBox", filter, "InBoxEnergy");
        Connect(metal, "OutBox", filter, "InBoxIce");   // metal is taken through the metal in-node only
        Connect(filter, "OutBox", splitter, "InBox");
        Connect(splitter, "OutBoxEnergy", divider, "InBox");
        Connect(splitter, "OutBoxMetal", metalBox, "InBox");
        Connect(divider, "DividerOutBox1", left, "InBox");
        Connect(divider, "DividerOutBox2", right, "InBox");
        Wait(10);
        // Nothing takes the metal mine's output, so 10 seconds leave about 10 in it.
        Assert.InRange(Value(metal, "MetalValueTextObject"), 9f, 11f);
        Assert.Equal("0 / -1", Text(filter, "MetalValueTextObject"));
        Assert.Equal("0 / -1", Text(metalBox, "EnergyValueTextObject"));
        Assert.InRange(Value(left, "EnergyValueTextObject"), 3f, 6f);   // the divider halves what it gets
        Assert.InRange(Value(right, "EnergyValueTextObject"), 3f, 6f);

        Game.MouseAt(Node(divider, "DividerOutBox1").transform.position);
        Click(1);   // a right click breaks the link: all goes to the other side
        Host.Frame();
        // The values are read one frame after the break, so the next three seconds show only what
        // follows it.
        float l = Value(left, "EnergyValueTextObject"), r = Value(right, "EnergyValueTextObject");
        Wait(3);
        // Exact equality shows that the broken side gets nothing more.
        Assert.Equal(l, Value(left, "EnergyValueTextObject"));
        // The ten seconds before gave the two boxes about 10 together, so three seconds into one
        // side give about 3.
        Assert.InRange(Value(right, "EnergyValueTextObject") - r, 2f, 4f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnInNodeJoinedToASecondOutNodeLetsGoOfTheFirst()
    {
        Game.Singleplayer("84");
        Game.Land();
        var (first, second, box) = (Build("MetalMine", 585, 664), Build("MetalMine", 585, 934), Build("StorageBox", 1335, 664));
        Connect(first, "OutBox", box, "InBox");
        Connect(second, "OutBox", box, "InBox");
        // Joining the second mine clears the first mine's out-node link.
        Assert.Null(Node(first, "OutBox").GetComponent<AutomationNodeScript>().ConnectionNode);
        Game.MouseAt(Node(first, "OutBox").transform.position);
        Click(1);   // breaking the first mine's node leaves the second mine's link alone
        Host.MousePosition = new Vector3(960, 1000);
        float before = Value(box, "MetalValueTextObject");
        Wait(2);
        Assert.True(Node(box, "InBox").GetComponent<AutomationNodeScript>().HasConnection);
        // The second mine still adds about 1 a second.
        Assert.InRange(Value(box, "MetalValueTextObject") - before, 1.5f, 2.5f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MaintenanceRunsOutAndStopsAMachineTheMouseRepairsAndARightClickDemolishes()
    {
        Game.Singleplayer("84");
        Game.Land();
        var mine = Build("EnergyMine", 1710, 664);
        Host.MousePosition = new Vector3(960, 1000);   // over no machine
        Wait(101);   // its 100 s of maintenance run out
        var mark = Part(mine, "MaintainenceExclaimationMark");
        Assert.True(mark.activeSelf);
        // A stopped mine's energy stays exactly the same over the next two seconds.
        float stopped = Value(mine, "EnergyValueTextObject");
        Wait(2);
        Assert.Equal(stopped, Value(mine, "EnergyValueTextObject"));

        Game.MouseAt(mine.transform.position);   // the mouse over it repairs it
        Wait(2);
        Assert.False(mark.activeSelf);
        Assert.True(Value(mine, "EnergyValueTextObject") > stopped);
        Click(1);   // a right click over it demolishes it
        Assert.Empty(Host.All<AutomationModuleScript>());
        Host.Frame();
        // The display is read only after one more frame.
        Assert.Equal("Drones: 0 | Total: 0\n Machines: 0| Total: 0", Text(Host.Find("PlanetValuesDisplay"), "DronesValueTextObject"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ProducersMakeFuelAndXPAndTheUniversalStorageFillsTheChest()
    {
        Game.Singleplayer("12");   // square 1: energy and ice mines
        Game.Land();
        var filter = Build("FilteredInput", 585, 934);
        Connect(Build("EnergyMine", 210, 934), "OutBox", filter, "InBoxEnergy");
        Connect(Build("IceMine", 210, 664), "OutBox", filter, "InBoxIce");
        var refinery = Build("FuelRefinery", 960, 934);
        Connect(filter, "OutBox", refinery, "InBox");
        Connect(Build("EnergyMine", 1335, 934), "OutBox", Build("XPGenerator", 1710, 934), "InBox");
        var universal = Build("UniversalStorage", 960, 664);
        Connect(Build("EnergyMine", 585, 664), "OutBox", universal, "InBox");
        Host.MousePosition = new Vector3(960, 1000);
        Wait(25);
        Assert.Equal("10 / -1", Text(refinery, "FuelValueTextObject"));   // 5 for each 10 s of energy and ice
        Assert.Equal("Gold: 100", Game.Text("GoldText"));   // 100 XP and gold for 20 s of energy
        // 100 XP at level 0 leaves 900, so this level ends at 1000.
        Assert.Equal("Level 0 | XP Until Next Level Up: 900", Game.Text("PlayerLevelText"));
        var chest = Text(Host.Find("PlanetValuesDisplay"), "EnergyValueTextObjectAllTotal");
        // 22 to 26 allows for a mine giving about 1 a second over the 25 seconds.
        Assert.InRange(float.Parse(chest), 22f, 26f);

        var box = Build("StorageBox", 1335, 664);
        Connect(universal, "OutBox", box, "InBox");   // the chest gives 2.5 a second, its mine puts back 1
        Wait(2);
        // Two seconds at 2.5 a second make 5.
        Assert.InRange(Value(box, "EnergyValueTextObject"), 4f, 6f);
        // The chest loses 2.5 and regains 1 each second, so it drops by a net 1.5 a second.
        Assert.True(float.Parse(Text(Host.Find("PlanetValuesDisplay"), "EnergyValueTextObjectAllTotal")) < float.Parse(chest));
        Assert.Empty(Host.Errors);
    }

    // ---- helpers for this area ----

    /// Z, the machine's build button, a left click at a screen point, X: the placed machine.
    static AutomationModuleScript Build(string machine, float x, float y)
    {
        // Z opens the build menu with time paused, and a frame after the button is chosen time
        // runs again.
        Game.Key(KeyCode.Z);
        Host.Click("Build" + machine + "Button");
        Host.MousePosition = new Vector3(x, y);
        Click(0);
        // X leaves build mode, so later left clicks place no further machine.
        Game.Key(KeyCode.X);
        // The new machine is taken to be the last one Host.All returns.
        return Host.All<AutomationModuleScript>().Last();
    }

    /// A drone factory and a pickup point, each fed by a metal mine of its own: the pickup point.
    static AutomationModuleScript DroneFactoryAndPickupPoint()
    {
        var factory = Build("DroneFactory", 585, 934);
        Connect(Build("MetalMine", 210, 934), "OutBox", factory, "InBox");
        var pickup = Build("PickupPoint", 585, 664);
        Connect(Build("MetalMine", 210, 664), "OutBox", pickup, "InBox");
        return pickup;
    }

    /// A left click on one machine's node, then one on the other's.
    static void Connect(AutomationModuleScript from, string fromNode, AutomationModuleScript to, string toNode)
    {
        Game.MouseAt(Node(from, fromNode).transform.position);
        Click(0);
        Game.MouseAt(Node(to, toNode).transform.position);
        Click(0);
    }

    /// <summary>
    /// First throws when the machine has no node of that name.
    /// </summary>
    static GameObject Node(AutomationModuleScript machine, string name) =>
        Host.All<AutomationNodeScript>().First(n => n.ParentMachine == machine.gameObject && n.name == name).gameObject;

    /// A mouse button pressed for a frame, then released for one.
    static void Click(int button)
    {
        Host.PressMouse(button);
        Host.Frames(2);
    }

    /// Game seconds at ten frames a second.
    static void Wait(float seconds)
    {
        // FrameStep is restored in finally, even when a frame throws, so later Frames calls keep
        // their own step.
        float step = Host.FrameStep;
        Host.FrameStep = 0.1f;
        // Seconds times ten is truncated: Wait(101) runs 1010 frames, and anything under 0.1 runs
        // none.
        try { Host.Frames((int)(seconds * 10)); }
        finally { Host.FrameStep = step; }
    }

    /// <summary>
    /// Under counts the root itself, so the root can match by name, and First throws when nothing
    /// matches.
    /// </summary>
    static GameObject Part(Component root, string name) => Host.All<Transform>().First(t => t.name == name && Under(t, root.transform)).gameObject;
    static string Text(Component root, string name) => Text(root.gameObject, name);
    static string Text(GameObject root, string name) => Host.All<Text>().First(t => t.name == name && Under(t.transform, root.transform)).text;
    /// <summary>
    /// Only the text before the first space is parsed, so "0 / -1" gives 0.
    /// </summary>
    static float Value(Component machine, string name) => float.Parse(Text(machine, name).Split(' ')[0]);

    /// <summary>
    /// 0.5 world units is 1.5 screen pixels at this camera's scale.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.InRange((actual - expected).magnitude, 0f, 0.5f);

    static bool Under(Transform t, Transform root)
    {
        // This walks up the parents, and the root itself counts.
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }
}
