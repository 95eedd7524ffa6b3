/*
 * Builds the build-mode content: a table of fourteen machines (name, module type, tag, extra
 * fields) becomes fourteen prefabs, each with a mouse visual and a menu button, kept in three
 * index-aligned lists that go to Pc together with the mine buttons and their overlays. Machine
 * picks each prefab's nodes from its module type and feeds them, with the table's fields, into one
 * AutomationModuleScript. The drone prefab is built first because the drone factory's row refers
 * to it. The planet values display is built last.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// Build mode: one machine prefab per module kind the code handles, with its build button (100, 200, ...)
    /// and mouse visual; the mine buttons and their "can't" overlays; the planet values display.
    static void BuildMachines()
    {
        // One drone prefab, shared through the DroneFactory row's ItemToSpawnTemplate.
        var drone = Drone();
        // One bullet prefab, shared by every turret gun as its BulletTemplate.
        var turretBullet = Bullet("TurretBullet", true);
        // ModuleType -1 universal storage, 0 plain, 1 pickup point, 2 splitter, 3 filtered input, 5 divider,
        // 6 drop-off point, 7 producer (producertype 0 drones, 1 resources, 2 XP).
        var kinds = new (string name, int type, string tag, object[] fields)[]
        {
            ("EnergyMine", 0, "AutomationModule", new object[] { "EnergyDefaultValueChange", 1f }),
            ("MetalMine", 0, "AutomationModule", new object[] { "MetalDefaultValueChange", 1f }),
            ("IceMine", 0, "AutomationModule", new object[] { "IceDefaultValueChange", 1f }),
            ("StorageBox", 0, "AutomationModule", new object[0]),
            ("PickupPoint", 1, "PickupPointPlanetStorage", new object[0]),
            ("DropOffPoint", 6, "DropOffPointMachine", new object[0]),
            ("Splitter", 2, "AutomationModule", new object[0]),
            ("FilteredInput", 3, "AutomationModule", new object[0]),
            ("Divider", 5, "AutomationModule", new object[0]),
            ("UniversalStorage", -1, "AutomationModule", new object[0]),
            ("DroneFactory", 7, "AutomationModule", new object[] { "producertype", 0, "ItemToSpawnTemplate", drone, "ProductionMetalNeedMultiplier", 1f }),
            ("FuelRefinery", 7, "AutomationModule", new object[] { "producertype", 1, "ProductionEnergyNeedMultiplier", 1f, "ProductionIceNeedMultiplier", 1f, "FuelToProduce", 5f }),
            ("XPGenerator", 7, "AutomationModule", new object[] { "producertype", 2, "ProductionEnergyNeedMultiplier", 2f }),
            ("Turret", 0, "AutomationModule", new object[0]),
        };
        var menu = Panel("BuildMenu", Hud, V(960, 200));
        // templates, visuals and buttons stay aligned with kinds: entry i of each belongs to the
        // same machine. The Set below takes buttons[0..2] as the three mines, so the first three
        // rows must keep their order.
        var templates = new List<GameObject>();
        var visuals = new List<GameObject>();
        var buttons = new List<GameObject>();
        for (int i = 0; i < kinds.Length; i++)
        {
            var (name, type, tag, fields) = kinds[i];
            var machine = Machine(name, type, tag, fields);
            // The gun child and its LookAtNearestEnemy are added before Prefab, so the template
            // carries them, with ThisModule pointing at the machine.
            if (name == "Turret")
            {
                var gun = Sprite2d("TurretGun", machine, V(0, 20));
                Add<LookAtNearestEnemy>(gun, "ThisModule", machine, "BulletTemplate", turretBullet);
            }
            templates.Add(Prefab(machine));
            // Each mouse visual is a scene object parked far up the y axis until build mode moves
            // it.
            visuals.Add(Sprite2d("BuildVisual" + name, Scene2d, V(0, 1000000)));
            // The button value grows with the row: EnergyMine 100, MetalMine 200, and so on up to
            // Turret 1400. Buttons sit 100 apart from x = -650, so row 13 lands at x = 650.
            buttons.Add(MenuButton("Build" + name + "Button", menu, name, 100 * (i + 1), V(-650 + 100 * i, 0)));
        }
        // Each overlay uses button i's position, so it covers that button.
        GameObject Cant(string what, int i) => Label("Cant" + what + "Overlay", menu, "Can't build " + what + " here", V(-650 + 100 * i, 0));
        Set(Pc, "BuildMenuUI", menu, "MachineTemplates", templates.ToArray(), "MachineTemplatesMouseVisual", visuals.ToArray(),
            "EnergyMineButton", buttons[0], "CantEnergyMineOverlay", Cant("EnergyMine", 0),
            "MetalMineButton", buttons[1], "CantMetalMineOverlay", Cant("MetalMine", 1),
            "IceMineButton", buttons[2], "CantIceMineOverlay", Cant("IceMine", 2));

        var display = Obj("PlanetValuesDisplay", Hud, V(1700, 700), "PlanetValuesDisplay");
        Add<PlanetValuesDisplayScript>(display, Texts(display, "PlanetNameTextObject", "DronesValueTextObject",
            "EnergyValueTextObject", "MetalValueTextObject", "IceValueTextObject", "FoodValueTextObject", "FuelValueTextObject",
            "EnergyValueTextObjectAllTotal", "MetalValueTextObjectAllTotal", "IceValueTextObjectAllTotal", "FoodValueTextObjectAllTotal", "FuelValueTextObjectAllTotal"));
    }

    /// <summary>
    /// The order sets the node heights in Machine: y = 20 - 10 * i, so Energy is at 20 and Fuel at
    /// -20.
    /// </summary>
    static readonly string[] ResourceNames = { "Energy", "Metal", "Ice", "Food", "Fuel" };

    /// A machine: AutomationModuleScript with its nodes (AutomationNodeScript; NodeType 0 in, 1 out), maintenance
    /// bar and mark, texts, and a trigger collider for the mouse. Splitters have an out node per resource,
    /// filtered inputs an in node per resource, dividers two out nodes, producers a production bar.
    static GameObject Machine(string name, int type, string tag, object[] fields)
    {
        var machine = Sprite2d(name, null, default, tag);
        Add<BoxCollider2D>(machine, "size", new Vector2(60, 60), "isTrigger", true);
        // Kept as alternating field name and node object, the same name/value form as the other
        // arguments passed to Fields.
        var nodes = new List<object>();
        void Node(string field, int nodeType, float x, float y)
        {
            var node = Sprite2d(field, machine, V(x, y));
            Add<BoxCollider2D>(node, "size", new Vector2(10, 10), "isTrigger", true);
            Add<AutomationNodeScript>(node, "NodeType", nodeType, "TheLineRenderer", Add<LineRenderer>(node), "ParentMachine", machine);
            nodes.Add(field);
            nodes.Add(node);
        }
        // Every type except filtered input (3) gets a single in node on the left. Filtered input
        // gets one in node per resource instead.
        if (type != 3) Node("InBox", 0, -35, 0);
        // Splitters (2) and dividers (5) get no single out node. Their out nodes come below.
        if (type != 2 && type != 5) Node("OutBox", 1, 35, 0);
        // Node counts this gives: splitter 1 in + 5 out = 6; filtered input 5 in + 1 out = 6;
        // divider 1 in + 2 out = 3; every other type 1 in + 1 out = 2.
        for (int i = 0; i < ResourceNames.Length; i++)
        {
            if (type == 2) Node("OutBox" + ResourceNames[i], 1, 35, 20 - 10 * i);
            if (type == 3) Node("InBox" + ResourceNames[i], 0, -35, 20 - 10 * i);
        }
        if (type == 5) { Node("DividerOutBox1", 1, 35, 10); Node("DividerOutBox2", 1, 35, -10); }
        // Only producers (type 7) get the ProductionHealthbar field.
        if (type == 7) nodes.AddRange(new object[] { "ProductionHealthbar", Bar("ProductionBar", machine, 10, 0, V(0, -40)) });
        var texts = Obj("Texts", machine, V(0, 60));
        Add<AutomationModuleScript>(machine, Fields("ModuleType", type, nodes.ToArray(),
            "MaintainenceHealthbar", Bar("MaintainenceBar", machine, 100, 100, V(0, 40)),
            "MaintainenceExclaimationMark", Off(Sprite2d("MaintainenceExclaimationMark", machine, V(0, 50))),
            Texts(texts, "ThisPlanetIDText", "EnergyValueTextObject", "MetalValueTextObject", "IceValueTextObject", "FoodValueTextObject", "FuelValueTextObject"),
            fields));
        return machine;
    }

    /// A transport drone (tag "PlanetTransportDrone"): DroneReferenceScript on the parent the body moves.
    static GameObject Drone()
    {
        // The tag sits on the parent. The body child moves and carries PlanetTransportDroneScript,
        // which points back to the parent through DroneParentObject.
        var drone = Obj("PlanetTransportDrone", null, default, "PlanetTransportDrone");
        var body = Sprite2d("DroneBody", drone);
        Add<DroneReferenceScript>(drone, "TheDroneObject", body);
        Add<PlanetTransportDroneScript>(body, Fields("DroneParentObject", drone,
            "DroneMaintainenceHealthbar", Bar("DroneMaintainenceBar", body, 100, 100, V(0, 20)),
            "DroneExclaimationMark", Off(Sprite2d("DroneExclaimationMark", body, V(0, 30))),
            Texts(Obj("Texts", body, V(0, 60)), "EnergyValueTextObject", "MetalValueTextObject", "IceValueTextObject", "FoodValueTextObject", "FuelValueTextObject")));
        return Prefab(drone);
    }
}
