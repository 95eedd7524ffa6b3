using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // The galaxy box lies far from the solar-system view (which is at the origin): small enough that the
    // map camera's 5-unit ray and the skybox's jump range reach neighbouring stars.
    static readonly Vector3 GalaxyCentre = V(1000, 0, 1000), GalaxySize = V(20, 6, 20);

    /// The galaxy view: spawner and its star prefab, skybox cameras, map and solar-system cameras, the 3D
    /// player ship, the planet canvas and the player collection. The screen HUD stays at the root (both views).
    static void BuildGalaxy(GameObject root)
    {
        // No parent, so the HUD stays outside root and is shown in both views.
        var hud = Obj("GalaxyHUD");
        var ship = Obj("GalaxyPlayer", root, V(20, 12, -30));
        // The map camera starts at the centre of the galaxy box, the same point the spawner's
        // walls are built around.
        var mapCam = Obj("GalaxyMapCamera", root, GalaxyCentre);
        // Each view's camera is tagged "MainCamera": Camera.main is the active view's camera.
        var solarCam = Obj("SolarSystemCamera", root, V(20, 0, -100), "MainCamera");
        // Scripts find the collection by this tag. UniqueIDScript below is given the same string.
        var collection = Obj("PlayerCollection", root, tag: "PlayerCollection");

        var spawner = Obj("GalaxySpawner", root, tag: "GalaxySpawner");
        // Walls returns six name/object pairs, and Fields splices them into the list. The spawner
        // sits at root's origin, so its walls take GalaxyCentre directly.
        Add<GalaxySpawner_SINGLE_>(spawner, Fields("staramount", 40, "GalaxyMapScene", Obj("GalaxyMapScene", root),
            "StarTemplate", StarTemplate(), Walls(spawner, GalaxyCentre, GalaxySize)));
        var sky = Obj("SkyStuff", root, GalaxyCentre, "SkyStuff");
        // SkyStuff already sits at GalaxyCentre, so its walls use a zero centre. In root space
        // both boxes then span x 990..1010, y -3..3 and z 990..1010 (half of 20, 6 and 20 each
        // way).
        Add<SkyStuffReferences>(sky, Walls(sky, Vector3.zero, GalaxySize));

        var skybox = Obj("SkyboxCameras", root, GalaxyCentre, "SkyboxCameras");
        var skyCams = Obj("AllSkyboxCameras", skybox);
        // The Camera lives on the child passed as AllCameras, while the script stays on the
        // parent.
        Add<Camera>(skyCams);
        Add<ChangeSkybox_SINGLE_>(skybox, "AllCameras", skyCams, "GalaxyUIObject", Mesh("GalaxyUIObject", skybox),
            "black", Mat(), "customskybox", Mat(), "warpspeed", 1f, "jumprange", 4f, "ThisPlayerCollection", collection,
            "CurrentStarText", Label("CurrentStarText", hud, "", V(960, 1040)));

        // The Camera sits on a child at the map camera's origin, also tagged MainCamera. The
        // Rigidbody and the script stay on the parent.
        var view = Obj("MapCamView", mapCam, default, "MainCamera");
        Add<Camera>(view);
        Add<Rigidbody>(mapCam);
        var camCanvas = Obj("MapCamCanvas", root, V(960, 120));
        // Texts adds three labels under camCanvas, named after the fields they fill, and Fields
        // splices them in.
        Add<Galaxymapcamscript_SINGLE_>(mapCam, Fields("ThisPlayerCollection", collection, "skyboxcameras", skybox, "cam", view,
            "playerobject", ship, "CameraCanvasStuff", camCanvas, "GalaxySpawner", spawner, "mapcamcursor", Mesh("MapCamCursor", root),
            Texts(camCanvas, "starinfocanvasName", "starinfocanvasDistance", "PopulationTextHover")));

        Add<Camera>(solarCam);
        Add<Solarsystemcammovescript_SINGLE_>(solarCam, "SolarSystemCamCursor", Mesh("SolarSystemCamCursor", root),
            "theplayerobject", ship, "theplayercollection", collection);

        // The 3D ship: flown by movescript, pulled by Lookat toward the galaxy planets (tag "planet", Rigidbody).
        var shipCam = Obj("ShipCamera", ship);
        Add<Camera>(shipCam);
        Add<ClampRotationScript_SINGLE_>(shipCam);
        Add<Rigidbody>(ship);
        Add<Lookat>(ship);
        Add<movescript>(ship, "cam", shipCam, "CanMoveBool", true, "ThisPlayerCollection", collection);
        // This is built after the map and solar cameras so it can be handed both. CurrentViewText
        // sits 40 units under the star text at (960, 1040).
        Add<ToggleMapViews_SINGLE_>(ship, "mapcam", mapCam, "solarsystemcam", solarCam, "skyboxcameras", skybox,
            "CurrentViewText", Label("CurrentViewText", hud, "", V(960, 1000)));

        BuildPlanetCanvas(root);
        // TheTag repeats the tag given to the collection above, so keep the two strings equal.
        Add<UniqueIDScript_SINGLE_>(collection, "TheTag", "PlayerCollection");
        // The player field points the collection at itself.
        Add<PlayerCollectionScript>(collection, "player", collection, "SkyboxCameras", skybox);
        var skyCanvas = Obj("SkyboxWorldspaceCanvas", skybox, V(0, 1, 0));
        var shipCanvas = Obj("PlayerWorldspaceCanvas", ship, V(0, 2, 0));
        var hudPanel = Obj("PlayerUICanvas", hud, V(160, 1040));
        // Each canvas gets its own named texts: the skybox one sits 1 unit above the skybox
        // origin, the ship one 2 units above the ship, plus the HUD panel.
        Add<PlayerNetworkScript_SINGLE_>(collection, Fields("ThisPlayerCollection", collection,
            "SkyboxWorldspaceUICanvas", skyCanvas, Texts(skyCanvas, "PlayerNameTextSkybox", "ClaimedSystemsTextSkybox", "EnergyTextSkybox"),
            "PlayerWorldspaceUICanvas", shipCanvas, Texts(shipCanvas, "PlayerNameTextPlayerWorld", "ClaimedSystemsTextPlayerWorld", "EnergyTextPlayerWorld"),
            "PlayerUICanvas", hudPanel, Texts(hudPanel, "PlayerNameTextPlayer", "ClaimedSystemsTextPlayer", "EnergyTextPlayer", "PlayerTotalPopulationText")));
        Add<SetCamCanvasPos_SINGLE_>(collection, "ThisPlayerCollection", collection, "UIstuff", hudPanel,
            "playernametext", Label("PlayerModeText", hudPanel, "", V(0, 40)));
    }

    /// A galaxy star: Starsystemscript_SINGLE_ with its renderer, a collider for the map camera's ray, claim
    /// object and route line; it instantiates its planets and its in-system star.
    static GameObject StarTemplate()
    {
        var star = Mesh("StarTemplate");
        // Radius 0.3 is what the map camera's ray has to hit, so two stars closer than 0.6 have
        // touching colliders.
        Add<SphereCollider>(star, "radius", 0.3f);
        var route = Obj("RouteLine", star);
        Add<LineRenderer>(route);
        // Both templates become prefabs before the star does, so the star's fields point at assets
        // rather than scene objects.
        Add<Starsystemscript_SINGLE_>(star, "StarClaimObject", Mesh("StarClaimObject", star), "routeline", route,
            "PlanetTemplate", GalaxyPlanetTemplate(), "StarInSystemTemplate", StarInSystemTemplate());
        return Prefab(star);
    }

    /// A planet of a system (tag "planet"): Planetscript_SINGLE_ and its materials, the PlanetSphere the
    /// solar-system camera's ray hits (PlanetReference back to the planet), the atmosphere sphere.
    static GameObject GalaxyPlanetTemplate()
    {
        var planet = Mesh("PlanetTemplate", tag: "planet");
        Add<Rigidbody>(planet, "mass", 10f);
        var sphere = Mesh("PlanetSphere", planet, tag: "planetsphere");
        Add<SphereCollider>(sphere, "radius", 3f);
        Add<PlanetReference>(sphere, "ThePlanetController", planet);
        string[] sets = { "SnowSprites", "HabitableSprites", "LavaSprites", "NoAtmColdSprites", "NoAtmOkSprites", "NoAtmHotSprites", "HighAtmColdSprites", "HighAtmOKSprites", "HighAtmHotSprites" };
        string[] single = { "LowAtmosphereOkTemperature", "LowAtmosphereLowTemperature", "LowAtmosphereHighTemperature", "HighAtmosphereLowTemperature", "HighAtmosphereOkTemperature", "HighAtmosphereHighTemperature", "OkAtmosphereLowTemperature", "OkAtmosphereOkTemperature", "OkAtmosphereHighTemperature" };
        // Each name in sets gets two materials and each name in single gets one. Fields splices
        // both lists in, giving 18 fields besides the two spheres.
        Add<Planetscript_SINGLE_>(planet, Fields("PlanetSphere", sphere, "AtmosphereSphere", Mesh("AtmosphereSphere", planet),
            sets.SelectMany(n => new object[] { n, Mats(2) }).ToArray(), single.SelectMany(n => new object[] { n, Mat() }).ToArray()));
        return Prefab(planet);
    }

    /// The star shown inside its system at the origin: StarSphere (tag "StarInSystemView", StarReference back
    /// to the root) and the star's canvas (starinsystemreferences) filled by AssignStarWorldspaceCanvas_SINGLE_.
    /// Its star system scales it by 100, so its parts are made at a hundredth (a sphere of radius 8 when shown).
    static GameObject StarInSystemTemplate()
    {
        var star = Obj("StarInSystemTemplate");
        var sphere = Mesh("StarSphere", star, tag: "StarInSystemView");
        Add<SphereCollider>(sphere, "radius", 0.08f);
        Add<StarReference>(sphere, "TheStarController", star);
        // The canvas starts hidden. Under the system's scale of 100, 0.12 becomes 12 units above
        // the star's centre, 4 beyond the radius-8 sphere.
        var canvas = Off(Obj("StarCanvasStuff", star, V(0, 0.12f, 0)));
        Add<starinsystemreferences>(star, Fields("StarCanvasStuff", canvas, Texts(canvas, "StarNameText", "StarTypeText", "StarIDText",
            "IsClaimedText", "EnergyText", "ColourText", "ClaimcostText", "UnclaimcostText", "TotalPopulationText")));
        Add<AssignStarWorldspaceCanvas_SINGLE_>(star, "StarSphere", sphere);
        return Prefab(star);
    }

    /// The planet hover canvas (tag "PlanetCanvas"). The habitability square is scaled so that a dot at
    /// (temperature, atmosphere) in -50..50 lies within sqrt(2) of its centre: habitability 0..10.
    static void BuildPlanetCanvas(GameObject root)
    {
        var canvas = Obj("PlanetCanvas", root, tag: "PlanetCanvas");
        var stuff = Obj("PlanetCanvasStuff", canvas);
        // A scale of 0.02 maps the -50..50 range onto ±1. A corner dot at (50, 50) lies 70.7 local
        // units from the centre, which becomes 1.41 (sqrt 2) once scaled.
        var square = Scaled(Panel("HabitabilitySquare", stuff, V(-150, 0)), 0.02f, 0.02f);
        Add<PlanetCanvasReferences>(canvas, Fields("PlanetCanvasStuff", stuff, "HoverInfo", Obj("HoverInfo", stuff),
            "PopulationUnknownImage", Panel("PopulationUnknownImage", stuff), "HabitabilitySquare", square,
            "HabitabilityDot", Panel("HabitabilityDot", square),
            Texts(stuff, "planetnametext", "habitabilitytext", "populationtext", "metalstext", "atmospheretext", "temperaturetext",
                "thisplanetidtext", "FoodProductionText", "FoodConsumptionText", "NetFoodProductionText", "FoodStorageText")));
    }
}
