// The two scenes the scripts load, built in code the way the editor scenes join the project's scripts:
// objects, tags, prefabs and inspector fields, with blank placeholder art. The example and the tests load them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// These names must match the scene names the scripts load.
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("MenuScene", BuildMenu);
        Host.RegisterScene("SingleplayerScene", BuildSingleplayer);
    }

    // ---- objects ----

    static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

    /// A new object under parent (null: the scene root) at a local position, with a tag.
    static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default, string tag = null)
    {
        var go = new GameObject(name);
        // Set the parent first. Assigning transform.parent keeps the world position, so setting
        // localPosition afterwards makes pos relative to the parent.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = pos;
        if (tag != null) go.tag = tag;
        return go;
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Scaled(GameObject go, float x, float y)
    {
        go.transform.localScale = V(x, y, 1);
        return go;
    }

    /// The built hierarchy becomes an asset (a prefab): out of the scene until instantiated.
    static GameObject Prefab(GameObject root)
    {
        // This runs after the hierarchy is filled, so the prefab carries all its children and
        // fields.
        Host.MakePrefab(root);
        return root;
    }

    // ---- components and inspector fields ----

    /// Adds a component and sets its fields or properties, public or private, by name: Add<X>(go, "Field", value, ...).
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        Set(c, fields);
        return c;
    }

    static void Set(object target, params object[] fields)
    {
        // The fields alternate name and value. An odd count throws IndexOutOfRangeException at the
        // last name.
        for (int i = 0; i < fields.Length; i += 2)
            Member(target.GetType(), (string)fields[i])(target, fields[i + 1]);
    }

    /// <summary>
    /// Private members are set too, as [SerializeField] fields are in the editor.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    static Action<object, object> Member(Type type, string name)
    {
        // Each type is searched with DeclaredOnly while walking up the base types. Without the
        // walk, GetField and GetProperty would not return a base class's private members from the
        // derived type.
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
            // A field wins over a property of the same name, and the most derived declaration wins
            // over a base one.
            if (f != null) return (o, v) => f.SetValue(o, Fit(v, f.FieldType));
            var p = t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            // A read-only property is passed over, and the search goes on into the base types.
            if (p != null && p.CanWrite) return (o, v) => p.SetValue(o, Fit(v, p.PropertyType));
        }
        // This means there is no writable member of that name anywhere in the hierarchy, so a
        // misspelt field name fails here at build time.
        throw new MissingFieldException(type.Name, name);
    }

    /// Converts a value to a field's type as the inspector would take it: an object for a component field
    /// (its component of that type), a component for an object field, element by element for arrays.
    static object Fit(object v, Type t)
    {
        // A null stays null, and a value already of the field's type passes as is.
        if (v == null || t.IsInstanceOfType(v)) return v;
        if (v is Component c && t == typeof(GameObject)) return c.gameObject;
        // The generic GetComponent is made for the field's type. An object without that component
        // throws instead of leaving the field empty.
        if (v is GameObject g && typeof(Component).IsAssignableFrom(t))
            return typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(g, null)
                ?? throw new ArgumentException(g.name + " has no " + t.Name);
        // Arrays convert element by element; for example, GameObjects given for a Text[] field
        // become their Text components.
        if (t.IsArray && v is Array a)
        {
            var arr = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) arr.SetValue(Fit(a.GetValue(i), t.GetElementType()), i);
            return arr;
        }
        // Anything else goes through Convert.ChangeType, so an int 40 for a float field becomes
        // 40f. Values that are not IConvertible throw InvalidCastException.
        return Convert.ChangeType(v, t);
    }

    /// Concatenates field lists: Fields("A", a, more, "B", b) where more is an object[] of name/value pairs
    /// (only object[] itself: typed arrays such as Sprite[] are values).
    static object[] Fields(params object[] parts) =>
        parts.SelectMany(p => p?.GetType() == typeof(object[]) ? (object[])p : new[] { p }).ToArray();

    /// UI Texts named after the fields that hold them, stacked under parent: ("FieldName", text object, ...).
    static object[] Texts(GameObject parent, params string[] names) =>
        names.SelectMany((n, i) => new object[] { n, Label(n, parent, "", V(0, -24 * i)) }).ToArray();

    /// A listener set in the inspector: kept (and pointed at the copy) when the object is instantiated.
    static void Wire(UnityEventBase e, UnityEngine.Object target, string method) => Host.Wire(e, target, method);

    /// EventTrigger entries (pointer click, enter, exit) calling the script's public methods of those names.
    static void PointerEvents(GameObject go, MonoBehaviour script, params EventTriggerType[] ids)
    {
        // Each id is wired to "On" plus its enum name, so PointerClick calls OnPointerClick.
        var trigger = go.AddComponent<EventTrigger>();
        foreach (var id in ids)
        {
            var entry = new EventTrigger.Entry { eventID = id };
            Wire(entry.callback, script, "On" + id);
            trigger.triggers.Add(entry);
        }
    }

    // ---- placeholder art ----

    static Material Mat() => new Material(Shader.Find("Unlit/Color"));
    static Texture[] Textures(int n) => Enumerable.Range(0, n).Select(_ => (Texture)new Texture2D(1, 1)).ToArray();
    static Sprite[] Sprites(int n) => Enumerable.Range(0, n).Select(_ => BlankSprite()).ToArray();
    /// <summary>
    /// This makes a 1x1 blank sprite with its pivot at the centre.
    /// </summary>
    static Sprite BlankSprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    static Material[] Mats(int n) => Enumerable.Range(0, n).Select(_ => Mat()).ToArray();

    static GameObject Mesh(string name, GameObject parent = null, Vector3 pos = default, string tag = null)
    {
        var go = Obj(name, parent, pos, tag);
        // Each renderer gets its own new material, so recolouring one object leaves the others
        // alone.
        Add<MeshRenderer>(go, "sharedMaterial", Mat());
        return go;
    }

    static GameObject Sprite2d(string name, GameObject parent = null, Vector3 pos = default, string tag = null)
    {
        var go = Obj(name, parent, pos, tag);
        Add<SpriteRenderer>(go, "sprite", BlankSprite(), "sharedMaterial", Mat());
        return go;
    }

    /// A sprite with a SpriteAnimator playing blank frames.
    static GameObject Animated(string name, GameObject parent = null, Vector3 pos = default, params object[] fields)
    {
        var go = Sprite2d(name, parent, pos);
        // The caller's fields come after the defaults, so Set assigns them last and a repeated
        // name overrides the default.
        Add<SpriteAnimator>(go, Fields("frameArray", Sprites(3), "TimePerFrame", 0.1f, fields));
        return go;
    }

    // ---- UI ----

    static GameObject Label(string name, GameObject parent, string text = "", Vector3 pos = default)
    {
        var go = Obj(name, parent, pos);
        Add<Text>(go, "text", text);
        return go;
    }

    static GameObject Panel(string name, GameObject parent, Vector3 pos = default, string tag = null)
    {
        var go = Obj(name, parent, pos, tag);
        Add<Image>(go);
        return go;
    }

    static GameObject Picture(string name, GameObject parent, Vector3 pos = default, string tag = null)
    {
        var go = Obj(name, parent, pos, tag);
        Add<RawImage>(go, "texture", new Texture2D(1, 1));
        return go;
    }

    static GameObject UiButton(string name, GameObject parent, string label, Vector3 pos)
    {
        var go = Panel(name, parent, pos);
        Add<Button>(go);
        Label(name + "Label", go, label);
        return go;
    }

    /// A menu button: a Button with menubuttonscript, which adds its own click listener in Start.
    static GameObject MenuButton(string name, GameObject parent, string label, int number, Vector3 pos, params object[] fields)
    {
        var go = UiButton(name, parent, label, pos);
        Add<menubuttonscript>(go, Fields("buttonnum", number, fields));
        return go;
    }

    static GameObject SliderPanel(string name, GameObject parent, Vector3 pos, float value)
    {
        var go = Panel(name, parent, pos);
        Add<Slider>(go, "value", value);
        return go;
    }

    /// The six walls of a box: the fields GalaxySpawner_MENU_, GalaxySpawner_SINGLE_ and SkyStuffReferences share.
    static object[] Walls(GameObject parent, Vector3 centre, Vector3 size)
    {
        // The walls go half the size each way: (20, 6, 20) puts them at ±10 on x and z and ±3 on
        // y.
        var h = size * 0.5f;
        return new object[]
        {
            "WallBack", Obj("WallBack", parent, centre - V(h.x, 0)), "WallForward", Obj("WallForward", parent, centre + V(h.x, 0)),
            "WallBottom", Obj("WallBottom", parent, centre - V(0, h.y)), "WallTop", Obj("WallTop", parent, centre + V(0, h.y)),
            "WallRight", Obj("WallRight", parent, centre - V(0, 0, h.z)), "WallLeft", Obj("WallLeft", parent, centre + V(0, 0, h.z)),
        };
    }

    /// A HealthbarScript bar as the scene's bar prefab has it: fill (Healthbar), canvas and status icon.
    static GameObject Bar(string name, GameObject parent, float max, float health, Vector3 pos = default, params object[] fields)
    {
        var bar = Obj(name, parent, pos);
        var canvas = Obj("Canvas", bar);
        // As in Animated, the caller's fields follow the defaults and override any of the same
        // name.
        Add<HealthbarScript>(bar, Fields("Healthbar", Panel("Fill", canvas), "HealthbarCanvas", canvas,
            "StatusEffectIcon", Off(Panel("StatusIcon", bar)), "MaxHealth", max, "Health", health, fields));
        return bar;
    }

    // ---- the singleplayer scene ----

    // Set while "SingleplayerScene" is built: the parts that several areas join.
    static GameObject Scene2d, Hud, Player, Weapon, ShipTrigger;
    static PlayerControl2d Pc;
    static MainSceneManager Msm;

    /// "SingleplayerScene": GlobalManager, MainSceneManager and the machines' parent at the root (found while the
    /// galaxy view is active), the galaxy under GalaxySceneStuff, the planet world, player and HUD under "2dScene";
    /// the galaxy's screen HUD and the pause menu also at the root (shown in both views).
    static void BuildSingleplayer()
    {
        var global = Add<GlobalManager>(Obj("GlobalManager", tag: "GlobalManager"));
        var music = Obj("PlanetSelectMusic", global.gameObject);
        Add<AudioSource>(music);
        // Before the galaxy: MainSceneManager.Start seeds Random from the clock, GalaxySpawner_SINGLE_.Start then from galaxyid.
        Msm = Add<MainSceneManager>(Obj("MainSceneManager", tag: "MainSceneManager"));
        var galaxy = Obj("GalaxySceneStuff");
        BuildGalaxy(galaxy);
        // Scene2d and Hud must be set before BuildPlayer and the later areas, which parent their
        // objects to them.
        Scene2d = Obj("2dScene", tag: "2dScene");
        Hud = Obj("PlanetHUD", Scene2d);
        Obj("AutomationModulesParent", tag: "AutomationModulesParent");
        // BuildPlayer goes first because it sets Player, Weapon, ShipTrigger and Pc for the areas
        // built after it.
        BuildPlayer();
        BuildInventory();
        BuildMachines();
        BuildPlanet();
        BuildCombat();
        BuildPlanetUi();
        // This is set last, once the pause menu is built and Msm exists.
        Set(global, "GalaxySceneStuff", galaxy, "PlanetSceneStuff", Scene2d, "PauseMenu", BuildPauseMenu(),
            "PlanetSelectMusicObject", music, "PlanetMainSceneManager", Msm);
    }
}
