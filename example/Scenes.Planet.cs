using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// The 2D planet world MainSceneManager builds and decorates: floor block, planet and storage templates,
    /// atmosphere, the following camera with parallax, minimap and background star, background planets,
    /// the planet core, the plants, clouds, wind and NPC building it spawns (enemies and geysers: Scenes.Combat.cs),
    /// the planet music, and two teleporters on the surface.
    static void BuildPlanet()
    {
        var cam = Obj("2dCamera", Scene2d, V(0, 0, -40), "MainCamera");
        Add<Camera>(cam, "orthographicSize", 80f);
        Add<CamFollowPlayerScript>(cam, "mat", Mat(), "NoiseTexture", new Texture2D(1, 1), "RadialTexture", new Texture2D(1, 1));
        GameObject Parallax(int i) => Add<ParallaxScript>(Sprite2d("Parallax" + i, cam, V(0, 0, 100 + 10 * i)), "amount", 1f + i).gameObject;
        var minimap = Obj("MinimapCamera", Scene2d, V(0, 0, -815));
        Add<Camera>(minimap, "orthographicSize", 3000f);
        Add<MinimapCamScript>(minimap);

        var star = Sprite2d("Star2d", Scene2d, V(0, 0, 20000));
        Add<ParticleSystem>(star);
        var backdrop = Obj("BackgroundPlanets", Scene2d, V(0, 0, 15000));
        Add<star2dscript>(star, "cam", cam);

        var core = Sprite2d("PlanetCore", Scene2d, default, "PlanetCore");
        Scaled(core, 1000, 1000);
        Floor(core);
        var atmosphere = Obj("Atmosphere");
        Add<AtmosphereReferences>(atmosphere, "AtmosphereFront", Scaled(Sprite2d("AtmosphereFront", atmosphere, V(0, 0, -1)), 4400, 4400),
            "AtmosphereBack", Scaled(Sprite2d("AtmosphereBack", atmosphere, V(0, 0, 1)), 4400, 4400));
        var storage = Sprite2d("PlanetStorageController", null, default, "PlanetStorageController");
        Add<PlanetController>(storage);

        Set(Msm, "MainCam", cam, "Parallax1", Parallax(1), "Parallax2", Parallax(2), "Parallax3", Parallax(3),
            "StarGameobject", star, "Block", Block(), "ChunkAmount", 4, "BlocksPerChunk", 100,
            "WaveWidth1", 50f, "WaveHeight1", 10, "WaveWidth2", 100f, "WaveHeight2", 20, "WaveWidth3", 200f, "WaveHeight3", 30,
            "EmptyPlanetTemplate", Prefab(Add<PlanetParentIDScript>(Obj("PlanetParent")).gameObject),
            "PlanetStorageControllerTemplate", Prefab(storage), "AtmospherePrefab", Prefab(atmosphere),
            "PrevPlanets", Enumerable.Range(1, 8).Select(i => Sprite2d("BackgroundPlanet" + i, backdrop, V(400 * i - 1800, 600))).ToArray(),
            "PrevPlanetsAtmospheres", Enumerable.Range(1, 8).Select(i => Sprite2d("BackgroundPlanetAtmosphere" + i, backdrop, V(400 * i - 1800, 600, -1))).ToArray(),
            "PlanetMusicObjects", Enumerable.Range(1, 9).Select(i => Add<AudioSource>(Obj("PlanetMusic" + i, Msm.gameObject))).ToArray(),
            "BackgroundItemsParentObject", Obj("BackgroundItems", Scene2d),
            "Tree1", Prop("Tree1", 0), "Grass1", Prop("Grass1", 4), "Bush1", Prop("Bush1", 4), "Rock1", Prop("Rock1", 4),
            "Cloud1", Cloud(), "Wind1", Prefab(Animated("Wind1", null, default, "UniqueType", 3)), "NpcGroupBuilding1", NpcBuilding());

        Teleporter(1, -0.5f);
        Teleporter(2, 2.6f);
    }

    /// A floor block (tag "FloorSquare"), placed by MainSceneManager at radius 1000 with its up radial:
    /// 80 wide and 1000 tall, so the surface is at radius 1500.
    static GameObject Block()
    {
        var block = Scaled(Sprite2d("Block", null, default, "FloorSquare"), 80, 1000);
        Add<BoxCollider2D>(block, "size", new Vector2(1, 1));
        Floor(block);
        return Prefab(block);
    }

    /// PlanetFloorScript with the two circle sprites it colours.
    static void Floor(GameObject go) =>
        Add<PlanetFloorScript>(go, "Circle1", Sprite2d("Circle1", go, V(0, 0.5f)), "Circle2", Sprite2d("Circle2", go, V(0, -0.5f)));

    /// A prop that falls from its spawn height and settles on the floor (SpriteAnimator with gravity).
    static GameObject Faller(string name, int uniqueType, float size)
    {
        var prop = Scaled(Animated(name, null, default, "UniqueType", uniqueType, "IsPlay", false,
            "IsAffectedByGravity", true, "gravityforce", 100f), size, size);
        Add<Rigidbody2D>(prop);
        Add<BoxCollider2D>(prop);
        return prop;
    }

    static GameObject Prop(string name, int uniqueType) => Prefab(Faller(name, uniqueType, 40));

    /// A cloud: SimpleReference to the drifting child (SpriteAnimator type 3) that gets its speed and colour.
    static GameObject Cloud()
    {
        var cloud = Obj("Cloud1");
        Add<SimpleReference>(cloud, "TheReferenceGameobject", Animated("CloudSprite", cloud, default, "UniqueType", 3));
        return Prefab(cloud);
    }

    /// The square-5 NPC building: it settles on the floor; its NPC patrols around the post beside it
    /// (local positions and sizes in the building's scale of 100).
    static GameObject NpcBuilding()
    {
        var building = Faller("NpcGroupBuilding1", 0, 100);
        var post = Obj("NPCPost", building, V(0.8f, 0));
        var npc = Obj("NPC", building, V(0.8f, 0));
        Add<Rigidbody2D>(npc);
        Add<CircleCollider2D>(npc, "radius", 0.08f);
        Add<NPCScript>(npc, "PatrolPoint", post, "Animation", Animated("NPCAnimation", npc), "speed", 100f);
        return Prefab(building);
    }

    /// A teleporter pad on the surface at an angle (radians from the top); type 1 sends the player to
    /// "TPPoint2", type 2 to "TPPoint1". Each point lies beside its own pad.
    static void Teleporter(int type, float angle)
    {
        Vector3 At(float a, float r) => V(Mathf.Sin(a) * r, Mathf.Cos(a) * r);
        var pad = Sprite2d("Teleporter" + type, Scene2d, At(angle, 1515));
        pad.transform.up = pad.transform.position.normalized;
        Add<BoxCollider2D>(pad, "size", new Vector2(30, 30));
        Add<teleportscript>(pad, "teleporttype", type);
        Obj("TPPoint" + type, Scene2d, At(angle + 0.05f, 1530), "TPPoint" + type);
    }
}
