// The planet world, its surface, and the pause menu, views, music and debug tools.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PlanetTests
{
    [Fact]
    public void SquareNinePlanetIsRedHotAndAirless()
    {
        Game.Singleplayer(Seed);
        // Visits a square-9 planet from seed 123 and checks that its floor, core and first
        // parallax layer are red. It also checks the heat shader, the atmosphere and the fire
        // buildup.
        var p = Visit(x => x.CurrentHabitabilitySquare == 9);
        var msm = Game.One<MainSceneManager>();
        var floor = GameObject.FindGameObjectsWithTag("FloorSquare");
        // A built surface has 400 floor squares.
        Assert.Equal(400, floor.Length);
        Assert.All(floor.Append(Host.Find("PlanetCore")).Append(Host.Find("Parallax1")), b => Assert.Equal(Color.red, Colour(b)));
        Assert.True(Game.One<CamFollowPlayerScript>().IsHeatEffectShader);
        var atmosphere = Game.One<AtmosphereReferences>();
        var c = p.PlanetAtmosphereColour;
        // The front atmosphere takes the planet's colour with alpha 0, so it does not show.
        Assert.Equal(new Color(c.r, c.g, c.b, 0), Colour(atmosphere.AtmosphereFront));
        // The order is poison, ice, fire, lightning, so only fire builds up, at 7.
        Assert.Equal(new[] { 0f, 0f, 7f, 0f }, Buildups(msm));
        // Exactly one PlanetController holds this planet's id.
        Assert.Single(Host.All<PlanetController>(), s => s.thisplanetid == p.ThisPlanetID);
        Assert.Equal(0f, msm.OxygenDepletionRate);   // inside the ship
        Game.Axis("Vertical", -1, 30);               // fly down until the ship lands
        Assert.False(msm.PlayerInsideShip);
        // Once the player is outside the ship on this planet, oxygen drops at 2.
        Assert.Equal(2f, msm.OxygenDepletionRate);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SquareFivePlanetGrowsItsSurface()
    {
        Game.Singleplayer(Seed);
        var p = Visit(x => x.CurrentHabitabilitySquare == 5);
        var items = Items();
        // Pairs each enemy flag of the planet with the spawner name it should produce.
        var spawners = new[] { (p.IsSlime1, "SlimeSpawner1"), (p.IsSnake1, "SnakeSpawner1"), (p.IsBat1, "BatSpawner1"),
            (p.IsWheel1, "WheelSpawner1"), (p.IsSkeletonMage1, "SkeletonMageSpawner1") };
        // Seed 123 has to give at least one set and one unset flag, so both outcomes are tested.
        Assert.Contains(spawners, s => s.Item1);
        Assert.Contains(spawners, s => !s.Item1);
        // A set flag spawns exactly one clone of its spawner, and an unset flag spawns none.
        Assert.All(spawners, s => Assert.Equal(s.Item1 ? 1 : 0, items.Count(n => n == s.Item2 + "(Clone)")));
        Assert.Single(items, "NpcGroupBuilding1(Clone)");
        Assert.All(new[] { "Tree1", "PlantEnemy1", "Grass1", "Bush1", "Rock1" }, n => Assert.Contains(n + "(Clone)", items));
        var clouds = Host.All<SimpleReference>().Select(r => r.TheReferenceGameobject).ToList();
        Assert.NotEmpty(clouds);
        Assert.All(clouds, s => Assert.Equal(Color.white, Colour(s)));
        // Zero means no high wind on this planet.
        Assert.Equal(0, Game.One<MainSceneManager>().IsHighWindInt);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PauseMenuSetsVolumeDebugAndViews()
    {
        Game.Singleplayer(Seed);
        var gm = Game.One<GlobalManager>();
        // Picks the music source for the current planet's habitability square, found by name.
        var music = Music(Game.One<MainSceneManager>().CurrPlanetController.GetComponent<Planetscript_SINGLE_>().CurrentHabitabilitySquare);
        var select = gm.PlanetSelectMusicObject.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Game.Key(KeyCode.Escape, 2);
        Assert.True(Host.Find("PauseMenu").activeSelf);
        // The pause menu shows and unlocks the cursor and stops time.
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None && Time.timeScale == 0);
        Host.SetSlider(Host.Find("VolumeSlider"), 0.5f);
        Host.Click("DebugToggle");
        Host.Frames(2);                             // the debug tools show
        Host.SetSlider(Host.Find("EnemyWorthSlider"), 2f);
        Host.SetSlider(Host.Find("ItemWorthSlider"), 30f);
        Host.Frames(5);
        // The volume slider sets the planet music and the planet-select music alike.
        Assert.Equal((0.5f, 0.5f), (music.volume, select.volume));
        Assert.True(gm.IsDebugMode && Host.Find("DebugTools").activeSelf);
        Assert.Equal(Color.green, Host.Find("DebugModeImage").GetComponent<UnityEngine.UI.RawImage>().color);
        Assert.Equal((2f, 30f), (gm.EnemyWorthMultiplier, gm.ItemWorthMultiplier));
        Game.Key(KeyCode.Escape, 2);
        Assert.False(Host.Find("PauseMenu").activeSelf);
        Game.Key(KeyCode.V, 2);
        // In debug mode V switches to the galaxy view and swaps the planet music for the
        // planet-select music. A second V swaps both back.
        Assert.True(Host.Find("GalaxySceneStuff").activeSelf && !Host.Find("2dScene").activeSelf);
        Assert.True(select.isPlaying && !music.isPlaying);
        Game.Key(KeyCode.V, 2);
        Assert.True(gm.isplanetscene && music.isPlaying && !select.isPlaying);
        Game.Key(KeyCode.Escape, 2);
        Host.Click("DebugToggle");
        Host.Frames(2);
        Assert.False(gm.IsDebugMode || Host.Find("DebugTools").activeSelf);
        Game.Key(KeyCode.Escape, 2);
        Game.Key(KeyCode.V, 2);                     // V does nothing without debug mode
        Assert.True(gm.isplanetscene && Host.Find("2dScene").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ReturningToAPlanetFindsItsStorageAgain()
    {
        Game.Singleplayer(Seed);
        // Remembers the start planet and its storage object, then visits another planet and
        // returns.
        var first = Game.One<MainSceneManager>().CurrentPlanetID;
        var storage = Host.All<PlanetController>().Single(s => s.thisplanetid == first);
        Visit(x => x.ThisPlanetID != first);
        // The storage count is taken after the first visit, so returning must add no further
        // storage.
        var count = Host.All<PlanetController>().Count();
        Visit(x => x.ThisPlanetID == first);
        // The return finds the same storage object, not a new one.
        Assert.Same(storage, Host.All<PlanetController>().Single(s => s.thisplanetid == first));
        Assert.Equal(count, Host.All<PlanetController>().Count());
        // Rebuilding leaves one 2D planet and a full 400-square floor.
        Assert.Single(GameObject.FindGameObjectsWithTag("2dPlanet"));
        Assert.Equal(400, GameObject.FindGameObjectsWithTag("FloorSquare").Length);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachSquareHasItsColoursAlphasAndWorldBuildups()
    {
        Game.Singleplayer(Seed);
        var msm = Game.One<MainSceneManager>();
        // Both arrays are indexed by square minus one. For example, square 3 is red with buildups
        // "7 0 10 10", so poison 7, fire 10 and lightning 10.
        var colours = new[] { Color.white, Color.grey, Color.red, Color.white, Color.green, Color.red, Color.white, Color.grey };
        var buildups = new[] { "7 10 0 10", "7 0 0 10", "7 0 10 10", "0 7 0 7", "7 0 0 7", "0 0 7 7", "0 7 0 0", "0 0 0 0" };
        for (int sq = 1; sq <= 8; sq++)
        {
            // Builds each square's world directly, without flying or switching views. One frame
            // then lets the build take effect.
            msm.CreateWorldFromMap(Host.All<Planetscript_SINGLE_>().First(x => x.CurrentHabitabilitySquare == sq).gameObject);
            Host.Frame();
            var atmosphere = Game.One<AtmosphereReferences>();
            Assert.Equal(colours[sq - 1], Colour(GameObject.FindGameObjectWithTag("FloorSquare")));
            Assert.Equal(colours[sq - 1], Colour(Host.Find("Parallax3")));
            // Squares 3 and 6 use the heat shader.
            Assert.Equal(sq % 3 == 0, Game.One<CamFollowPlayerScript>().IsHeatEffectShader);
            // Squares 7 and 8 have an oxygen rate of 2, and squares 1 to 6 have 0.
            Assert.Equal(sq > 6 ? 2f : 0f, msm.PrevOxygenDepletionRate);
            Assert.Equal(buildups[sq - 1], string.Join(" ", Buildups(msm)));
            // Front atmosphere alpha is 0.7 for squares 1 to 3, 0.1 for 4 to 6, and 0 for 7 and 8.
            // Back alpha is 1, 0.9 and 0 for the same groups.
            Assert.Equal(sq <= 3 ? 0.7f : sq <= 6 ? 0.1f : 0f, Colour(atmosphere.AtmosphereFront).a);
            Assert.Equal(sq <= 3 ? 1f : sq <= 6 ? 0.9f : 0f, Colour(atmosphere.AtmosphereBack).a);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SurfaceWaitsForThe2dSceneThenFollowsWindGeysersAndBosses()
    {
        Game.Singleplayer(Seed);
        var msm = Game.One<MainSceneManager>();
        Game.Axis("Vertical", 1, 25);               // out to the galaxy view
        // A windy planet is one of squares 1 to 3 with random attribute 1.
        var windy = Host.All<Planetscript_SINGLE_>().First(x => x.CurrentHabitabilitySquare <= 3 && x.PlanetRandAttribute == 1);
        msm.CreateWorldFromMap(windy.gameObject);
        Host.Frames(2);
        // A world built while the galaxy view shows spawns no wind yet.
        Assert.DoesNotContain("Wind1(Clone)", Items());
        // Wind appears only once the view switches to the planet.
        Game.One<GlobalManager>().ChangeMapScene();
        Host.Frames(2);
        // IsWindRight gives +1 and otherwise -1. Clouds then turn black and move at 400 times that
        // sign.
        var wind = windy.IsWindRight ? 1 : -1;
        Assert.Equal(wind, msm.IsHighWindInt);
        Assert.Contains("Wind1(Clone)", Items());
        var clouds = Host.All<SimpleReference>().Select(r => r.TheReferenceGameobject).ToList();
        Assert.All(clouds, s => Assert.Equal((Color.black, 400 * wind), (Colour(s), s.GetComponent<SpriteAnimator>().cloudspeed)));

        // Visiting a square-9 snake-boss planet clears the wind, spawns no clouds and only the
        // snake boss. Its geysers are red with fire damage 50.
        var hot = Visit(x => x.CurrentHabitabilitySquare == 9 && x.IsBossSnake1);
        var items = Items();
        Assert.Equal(0, msm.IsHighWindInt);
        Assert.DoesNotContain("Wind1(Clone)", items);
        Assert.DoesNotContain("Cloud1(Clone)", items);
        Assert.DoesNotContain("Boss1(Clone)", items);
        Assert.Single(items, "BossSnake1(Clone)");
        var geysers = Host.All<GeyserScript>().ToList();
        Assert.NotEmpty(geysers);
        Assert.All(geysers, g => Assert.Equal((Color.red, 50f), (Colour(g.gameObject), g.FireDamage)));
        Assert.Empty(Host.Errors);
    }

    // ---- helpers ----

    const string Seed = "123";

    /// From the start (in the ship): flies out past radius 4000 to the galaxy view, then does what the
    /// solar-system camera's click on a planet does: builds that planet's world and switches to the planet view.
    static Planetscript_SINGLE_ Visit(Func<Planetscript_SINGLE_, bool> which)
    {
        // Twenty-five frames of Vertical at 1 fly out past the galaxy-view radius.
        Game.Axis("Vertical", 1, 25);
        // First throws when no planet matches, which makes the calling test fail.
        var p = Host.All<Planetscript_SINGLE_>().First(which);
        // Building comes before the view switch, as the wind test shows that parts of the surface
        // spawn only on the switch.
        Game.One<MainSceneManager>().CreateWorldFromMap(p.gameObject);
        Game.One<GlobalManager>().ChangeMapScene();
        // Three frames let the new planet view settle before the checks.
        Host.Frames(3);
        return p;
    }

    /// <summary>
    /// Throws when the object has no SpriteRenderer.
    /// </summary>
    static Color Colour(GameObject go) => go.GetComponent<SpriteRenderer>().color;
    /// <summary>
    /// Returns the buildups in a fixed order: poison, ice, fire, lightning.
    /// </summary>
    static float[] Buildups(MainSceneManager m) => new[] { m.WorldPoisonBuildup, m.WorldIceBuildup, m.WorldFireBuildup, m.WorldLightningBuildup };
    /// <summary>
    /// The music sources are named PlanetMusic followed by the square number.
    /// </summary>
    static AudioSource Music(int square) => Host.Find("PlanetMusic" + square).GetComponent<AudioSource>();

    /// Names of what MainSceneManager spawned on the surface (under BackgroundItems).
    static List<string> Items() =>
        Host.All<Transform>().Where(t => t.parent != null && t.parent.name == "BackgroundItems").Select(t => t.name).ToList();
}
