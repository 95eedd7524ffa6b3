// Jobs 27-29: build mode, machines, drones and turrets, on a planet of "SingleplayerScene" with the mouse and keys.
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
        Game.Singleplayer("22");   // first planet on square 2: energy and metal mines, no ice mine
        Game.Land();
        Game.Key(KeyCode.Z);
        Assert.True(Host.Find("BuildMenu").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Host.Find("BuildEnergyMineButton").activeSelf && Host.Find("BuildMetalMineButton").activeSelf);
        Assert.False(Host.Find("BuildIceMineButton").activeSelf);
        Assert.True(Host.Find("CantIceMineOverlay").activeSelf);

        Host.Click("BuildMetalMineButton");
        Host.MousePosition = new Vector3(1335, 664);
        Host.Frame();
        Assert.False(Host.Find("BuildMenu").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        var under = Camera.main.ScreenToWorldPoint(Host.MousePosition);
        under.z = 0;
        Near(under, Host.Find("BuildVisualMetalMine").transform.position);

        Click(0);
        var mine = Host.All<AutomationModuleScript>().Single();
        Assert.Equal("AutomationModulesParent", mine.transform.parent.name);
        Assert.Equal(Game.One<MainSceneManager>().CurrentPlanetID, mine.ThisPlanetID);
        Near(under, mine.transform.position);
        Host.Frame();
        Assert.Equal("ThisPlanetID: " + mine.ThisPlanetID, Text(mine, "ThisPlanetIDText"));

        Game.Key(KeyCode.X);
        Click(0);
        Assert.Single(Host.All<AutomationModuleScript>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MachinesSendTheirResourcesToTheMachineTheirOutNodeJoins()
    {
        Game.Singleplayer("22");
        Game.Land();
        var mine = Build("MetalMine", 585, 664);
        var box = Build("StorageBox", 1335, 664);
        Connect(mine, "OutBox", box, "InBox");
        Host.Frames(120);

        Assert.Equal(Node(box, "InBox").transform.position, Node(mine, "OutBox").GetComponent<LineRenderer>().GetPosition(1));
        Assert.InRange(Value(box, "MetalValueTextObject"), 1.5f, 2.1f);   // two seconds of the mine's 1 a second
        Assert.InRange(Value(mine, "MetalValueTextObject"), 0f, 0.1f);
        Assert.Equal("0 / -1", Text(box, "EnergyValueTextObject"));
        var display = Host.Find("PlanetValuesDisplay");
        Assert.EndsWith("[" + box.ThisPlanetID + "]", Text(display, "PlanetNameTextObject"));
        Assert.Equal("Drones: 0 | Total: 0\n Machines: 2| Total: 2", Text(display, "DronesValueTextObject"));
        Assert.Empty(Host.Errors);
    }

    // ---- helpers for this area ----

    /// Z, the machine's build button, a left click at a screen point, X: the placed machine.
    static AutomationModuleScript Build(string machine, float x, float y)
    {
        Game.Key(KeyCode.Z);
        Host.Click("Build" + machine + "Button");
        Host.MousePosition = new Vector3(x, y);
        Click(0);
        Game.Key(KeyCode.X);
        return Host.All<AutomationModuleScript>().Last();
    }

    /// A left click on one machine's node, then one on the other's.
    static void Connect(AutomationModuleScript from, string fromNode, AutomationModuleScript to, string toNode)
    {
        Point(Node(from, fromNode));
        Click(0);
        Point(Node(to, toNode));
        Click(0);
    }

    static GameObject Node(AutomationModuleScript machine, string name) =>
        Host.All<AutomationNodeScript>().First(n => n.ParentMachine == machine.gameObject && n.name == name).gameObject;

    /// Moves the mouse onto an object (the screen point of its world position) for a frame: it gets OnMouseEnter.
    static void Point(GameObject target)
    {
        var cam = Camera.main.transform;
        var d = target.transform.position - cam.position;
        float h = Camera.main.orthographicSize;
        Host.MousePosition = new Vector3((Vector3.Dot(d, cam.right) / (h * 16 / 9f) + 1) * 960, (Vector3.Dot(d, cam.up) / h + 1) * 540);
        Host.Frame();
    }

    static void Click(int button)
    {
        Host.PressMouse(button);
        Host.Frame();
    }

    /// Game seconds at ten frames a second.
    static void Wait(float seconds)
    {
        float step = Host.FrameStep;
        Host.FrameStep = 0.1f;
        try { Host.Frames((int)(seconds * 10)); }
        finally { Host.FrameStep = step; }
    }

    static string Text(Component root, string name) => Text(root.gameObject, name);
    static string Text(GameObject root, string name) => Host.All<Text>().First(t => t.name == name && Under(t.transform, root.transform)).text;
    static float Value(Component machine, string name) => float.Parse(Text(machine, name).Split(' ')[0]);

    static void Near(Vector3 expected, Vector3 actual) => Assert.InRange((actual - expected).magnitude, 0f, 0.5f);

    static bool Under(Transform t, Transform root)
    {
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }
}
