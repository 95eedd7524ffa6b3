// The singleplayer galaxy map, star travel, claims, the HUD and the solar-system view.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Every test starts from Game.Singleplayer, either directly or through ToGalaxy. Game.Menu resets
/// the Host first, so no state carries over between tests. The assembly-wide CollectionBehavior
/// attribute stops the tests from running in parallel against the one shared Host.
/// </summary>
public class GalaxyTests
{
    [Fact]
    public void GalaxyFollowsTheTypedGalaxyId()
    {
        Game.Singleplayer("7");
        var stars = Stars;
        // Seed 7 must give 40 stars whose ids run from 0 to 39 in the order Host.All returns them.
        Assert.Equal(Enumerable.Range(0, 40), stars.Select(s => s.starid));
        Assert.All(stars, s => Assert.Equal(("Star", "StarParent"), (s.tag, s.transform.parent.name)));
        Assert.All(stars, s => Assert.InRange(Planets(s).Length, 1, 9));
        // Assert.Single with a predicate fails on zero matches and on two, so each star needs
        // exactly one worldspace canvas pointing at it.
        Assert.All(stars, s => Assert.Single(Host.All<AssignStarWorldspaceCanvas_SINGLE_>(), a => a.TheParentStarObject == s.gameObject));
        // Summary covers star positions, planet seeds, squares and creature flags. Comparing it
        // across two loads of seed 7 checks that generation repeats, and seed 8 must give a
        // different string.
        var galaxy = Summary();
        Game.Singleplayer("7");
        Assert.Equal(galaxy, Summary());
        Game.Singleplayer("8");
        Assert.NotEqual(galaxy, Summary());
        // Each test ends with this check, so any error the Host logged during the run fails the
        // test.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void StartUpBuildsTheFirstPlanetsWorld()
    {
        Game.Singleplayer("7");
        var first = Host.All<Planetscript_SINGLE_>().First();
        // The first planet Host.All returns is taken as the one whose world the start builds. The
        // manager must point at its object and its id.
        Assert.Same(first.gameObject, Msm.CurrPlanetController);
        Assert.Equal(first.ThisPlanetID, Msm.CurrentPlanetID);
        Assert.True(Game.One<GlobalManager>().isplanetscene);
        Assert.False(Host.Find("GalaxySceneStuff").activeSelf);
        Assert.True(Host.Find("2dScene").activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MSwapsTheMapCamerasAndRefreshesTheSkybox()
    {
        ToGalaxy();
        Assert.Equal("Current View: Galaxy Map", Game.Text("CurrentViewText"));
        RenderSettings.skybox = null;   // cleared, so that the refresh M starts shows
        Game.Key(KeyCode.M, 2);
        Assert.Equal("Current View: Solar System Map", Game.Text("CurrentViewText"));
        Assert.Equal((false, true), (Host.Find("GalaxyMapCamera").activeSelf, Host.Find("SolarSystemCamera").activeSelf));
        // Assert.Same, not Equal: the skybox must be the very material the skybox script holds,
        // not an equal copy.
        Assert.Same(Sky.customskybox, RenderSettings.skybox);
        Assert.False(Sky.AllCameras.activeSelf);
        Game.Key(KeyCode.M);
        Assert.Equal("Current View: Galaxy Map", Game.Text("CurrentViewText"));
        Assert.Equal((true, false), (Host.Find("GalaxyMapCamera").activeSelf, Host.Find("SolarSystemCamera").activeSelf));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SkyboxCamerasTravelToTheFirstStarAndLineTheStarsInRange()
    {
        Game.Singleplayer("7");
        Assert.Equal("In Transit", Game.Text("CurrentStarText"));
        // Passing false skips the restart, so the "In Transit" text read above and the arrival
        // checked below belong to the same game.
        ToGalaxy(false);
        var first = Stars[0];
        Assert.Equal(first.transform.position, Sky.transform.position);
        Assert.Equal(first.name, Game.Text("CurrentStarText"));
        // At least one other star must be in range, so the loop below cannot pass with every star
        // out of range.
        Assert.Contains(Stars, s => s.isinrange && s != first);
        foreach (var s in Stars)
        {
            // The range rule is recomputed here as distance at most jumprange, inclusive. Point 1
            // of each star's line must be the star itself when it is in range and the first star
            // otherwise.
            bool near = (s.transform.position - first.transform.position).magnitude <= Sky.jumprange;
            Assert.Equal(near, s.isinrange);
            Assert.Equal(near ? s.transform.position : first.transform.position, s.GetComponent<LineRenderer>().GetPosition(1));
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MapCameraShowsAStarAndWarpsAlongTheRouteToIt()
    {
        ToGalaxy();
        // The target is out of jump range but has an in-range neighbour, so the route must pass
        // through at least one star in between.
        var target = Stars.First(s => !s.isinrange && s.StarsInRange.Any(n => n.GetComponent<Starsystemscript_SINGLE_>().isinrange) && s.transform.position.z > 993);
        LookAt(target);
        Assert.Equal(target.name, Game.Text("starinfocanvasName"));
        Assert.Equal("Population: 0", Game.Text("PopulationTextHover"));
        // The distance text must match float.ToString of the same magnitude exactly, so any
        // rounding or format in the display would fail this.
        Assert.Equal((Sky.transform.position - target.transform.position).magnitude.ToString(), Game.Text("starinfocanvasDistance"));
        // Grey marks a star out of reach; the other camera test expects green on an in-range star.
        Assert.Equal(Color.grey, Cursor.material.color);
        Host.PressMouse(0);
        // The loop waits at most 600 frames for the skybox to reach the target. If it never
        // arrives, the CurrentStarText check below fails rather than the loop hanging.
        for (int i = 0; i < 600 && Sky.transform.position != target.transform.position; i++) Host.Frame();
        Host.Frames(2);
        Assert.Equal(target.name, Game.Text("CurrentStarText"));
        Assert.Equal(4, Sky.starroutelist.Count);   // null, the target, a star between, the first star
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FClaimsAndUnclaimsTheCurrentStarForItsCostAndGRecoloursTheClaims()
    {
        ToGalaxy();
        var star = Sky.CurrentStar.GetComponent<Starsystemscript_SINGLE_>();
        var e = Energy();
        Game.Key(KeyCode.F, 2);
        Assert.True(star.isclaimed);
        Assert.InRange(e - Energy(), 9.9f, 10f);   // the claim cost, less two frames' gain
        Assert.True(star.StarClaimObject.activeSelf);
        Assert.Equal(Colour(Sky.StarClaimColour), star.StarClaimObject.GetComponent<Renderer>().material.color);
        var before = Sky.StarClaimColour;
        Game.Key(KeyCode.G);
        Assert.NotEqual(before, Sky.StarClaimColour);
        Assert.All(Stars, s => Assert.Equal(Colour(Sky.StarClaimColour), s.StarClaimObject.GetComponent<Renderer>().material.color));
        e = Energy();
        Game.Key(KeyCode.F, 2);
        Assert.False(star.isclaimed);
        Assert.False(star.StarClaimObject.activeSelf);
        Assert.InRange(e - Energy(), 3.9f, 4f);   // the unclaim cost
        for (int i = 0; i < 4; i++) Game.Key(KeyCode.F, 2);   // 36 -> 26 -> 22 -> 12 -> 8
        // The log is cleared here, so the Contains check below can only match a message from the
        // failing claim.
        Host.Log.Clear();
        e = Energy();
        // This precondition makes the next F the not-enough-energy case. After the presses above,
        // energy is about 8, below the claim cost.
        Assert.True(e < star.ClaimCost);
        Game.Key(KeyCode.F, 2);
        Assert.False(star.isclaimed);
        Assert.Contains("cannot claim star, not enough energy", Host.Log);
        // Nothing is deducted, so energy may only rise by the two frames' unclaimed gain.
        Assert.InRange(Energy() - e, 0f, 0.1f);   // only the unclaimed gain
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HudShowsThePlayerTheClaimedSystemsAndTheGrowingEnergy()
    {
        ToGalaxy();
        Assert.Equal("Player 1 (ME)", Game.Text("PlayerNameTextPlayer"));
        Assert.Equal("Singleplayer (ME)", Game.Text("PlayerModeText"));
        Assert.Equal("Systems: 0", Game.Text("ClaimedSystemsTextPlayer"));
        Assert.Equal("Total Population: 0", Game.Text("PlayerTotalPopulationText"));
        // The gain is measured over 60 frames each way. About 0.6 unclaimed means roughly 0.01 a
        // frame, and one claimed star must add roughly another 0.01 over the same 60 frames.
        float unclaimed = EnergyGain(60);
        Game.Key(KeyCode.F);
        float claimed = EnergyGain(60);
        Assert.InRange(unclaimed, 0.59f, 0.61f);
        Assert.InRange(claimed - unclaimed, 0.005f, 0.015f);
        Assert.Equal("Systems: 1", Game.Text("ClaimedSystemsTextPlayer"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SolarSystemCameraShowsStarAndPlanetAndLandsOnAClickedPlanet()
    {
        ToGalaxy();
        var planet = Planets(Sky.CurrentStar)[1];   // the second planet, at x 30 (the first one's world is built at the start)
        Game.Key(KeyCode.M, 2);
        Game.Axis("Horizontal", -1, 15);   // from x 20 to 5: the star at the origin, scaled by 100, has a radius of 8
        // Single means exactly one star reference in the scene may have its canvas showing.
        var star = Host.All<starinsystemreferences>().Single(r => r.StarCanvasStuff.activeSelf);
        Assert.Equal(Sky.CurrentStar.name, star.StarNameText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Star ID: 0", star.StarIDText.GetComponent<UnityEngine.UI.Text>().text);
        // The camera moves one unit a frame, as 15 frames took it from x 20 to 5. So 25 frames
        // take it from 5 to 30, the second planet's x.
        Game.Axis("Horizontal", 1, 25);
        Host.Hold(KeyCode.Q, true);   // back from z -100 to -200: the camera looks straight ahead at the planet
        Host.Frames(100);
        Host.Hold(KeyCode.Q, false);
        Host.Frame();
        // Exact equality: the camera must stop on whole units, in line with the planet.
        Assert.Equal(new Vector3(30, 0, -200), Host.Find("SolarSystemCamera").transform.position);
        Assert.Equal(planet.planetname, Game.Text("planetnametext"));
        Assert.Equal($"Habitability: {planet.habitability} / 10", Game.Text("habitabilitytext"));
        Assert.Equal("Planet ID: " + planet.ThisPlanetID, Game.Text("thisplanetidtext"));
        Assert.Equal("Planet Seed: " + planet.PlanetSeed, Game.Text("FoodProductionText"));
        // A click with the planet info showing must land on it: its id becomes current and the
        // planet scene opens.
        Host.PressMouse(0);
        Host.Frame();
        Assert.Equal(planet.ThisPlanetID, Msm.CurrentPlanetID);
        Assert.True(Game.One<GlobalManager>().isplanetscene);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void OnlyTheSystemTheSkyboxSitsOnShowsItsSpheres()
    {
        ToGalaxy();
        foreach (var s in Stars)
        {
            // Only the system the skybox sits on counts as here. Every other star must hide its
            // star sphere and all its planet spheres.
            bool here = s.gameObject == Sky.CurrentStar;
            Assert.Equal(here, s.issystemactive);
            Assert.All(Planets(s), p => Assert.Equal(here, p.PlanetSphere.activeSelf));
            Assert.Equal(here, Host.All<AssignStarWorldspaceCanvas_SINGLE_>().Single(a => a.TheParentStarObject == s.gameObject).StarSphere.activeSelf);
        }
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlanetSquaresFollowTemperatureAndAtmosphereAndBossesOnlyTheHotSquares()
    {
        Game.Singleplayer("7");
        var planets = Host.All<Planetscript_SINGLE_>().ToList();
        foreach (var p in planets)
        {
            // The column is 1 to 3 by temperature and the row is 0 to 2 by atmosphere, so the
            // square runs from 1 to 9. The temperature bounds are exclusive, so exactly 16 stays
            // in column 2, while atmosphere 16 is already row 0. For example, temperature 20 and
            // atmosphere -20 give column 3, row 2 and square 9.
            int column = p.Temperature < -16 ? 1 : p.Temperature > 16 ? 3 : 2;
            int row = p.Atmosphere >= 16 ? 0 : p.Atmosphere >= -16 ? 1 : 2;
            Assert.Equal(row * 3 + column, p.CurrentHabitabilitySquare);
            Assert.False(p.IsBoss1 && p.IsBossSnake1);
            // Bosses may appear only on squares 3, 6 and 9, the multiples of 3.
            if (p.CurrentHabitabilitySquare % 3 != 0) Assert.False(p.IsBoss1 || p.IsBossSnake1);
        }
        // Seed 7 must cover all nine squares, and at least one planet must have a boss.
        Assert.Equal(9, planets.Select(p => p.CurrentHabitabilitySquare).Distinct().Count());
        Assert.Contains(planets, p => p.IsBoss1 || p.IsBossSnake1);
        // Planet ids must be exactly 1 to the planet count, with no gaps or repeats.
        Assert.Equal(Enumerable.Range(1, planets.Count), planets.Select(p => p.ThisPlanetID).OrderBy(i => i));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CamerasStayInTheirBoxesAndTheCursorShowsWhatIsInReach()
    {
        ToGalaxy();
        // The chosen star is in range and not the one the skybox sits on, so the cursor should
        // show it as reachable.
        var near = Stars.First(s => s.isinrange && s.gameObject != Sky.CurrentStar && s.transform.position.z > 993);
        LookAt(near);
        Assert.Equal((Color.green, near.transform.position), (Cursor.material.color, Cursor.transform.position));
        var map = Host.Find("GalaxyMapCamera").transform;
        Game.Axis("Vertical", 1, 150);
        Host.Hold(KeyCode.Q, true);
        Host.Frames(90);
        Host.Hold(KeyCode.Q, false);
        Host.Frame();   // the camera is put back inside before it moves
        Assert.Equal(new Vector3(map.position.x, 3, 1010), map.position);   // the SkyStuff walls
        Assert.Equal(Color.red, Cursor.material.color);
        // R must bring the map camera back onto the skybox's position after it left its box.
        Game.Key(KeyCode.R);
        Assert.Equal(Sky.transform.position, map.position);
        Game.Key(KeyCode.M, 2);
        // At one unit a frame, 60 frames from x 20 would reach -40, so the expected -30 is where
        // the box stops it.
        Game.Axis("Horizontal", -1, 60);
        Game.Axis("Vertical", 1, 30);
        Game.Axis("Mouse ScrollWheel", 1, 5);
        Assert.Equal(new Vector3(-30, 20, -10), Host.Find("SolarSystemCamera").transform.position);
        Assert.Empty(Host.Errors);
    }

    // ---- helpers ----

    static ChangeSkybox_SINGLE_ Sky => Game.One<ChangeSkybox_SINGLE_>();
    static MainSceneManager Msm => Game.One<MainSceneManager>();
    static Starsystemscript_SINGLE_[] Stars => Host.All<Starsystemscript_SINGLE_>().ToArray();
    static Renderer Cursor => Host.Find("MapCamCursor").GetComponent<Renderer>();
    static Planetscript_SINGLE_[] Planets(Component star) => Planets(star.gameObject);
    static Planetscript_SINGLE_[] Planets(GameObject star) =>
        Host.All<Planetscript_SINGLE_>().Where(p => p.ParentStar == star).ToArray();
    /// <summary>
    /// Alpha is fixed at 1 so the Vector3 claim colour can be compared with a material colour.
    /// </summary>
    static Color Colour(Vector3 c) => new Color(c.x, c.y, c.z, 1);

    static string Summary() => string.Join(";", Host.All<Planetscript_SINGLE_>().Select(p =>
        $"{p.ParentStar.transform.position} {p.PlanetSeed} {p.CurrentHabitabilitySquare} {p.IsSlime1}{p.IsSnake1}{p.IsBat1}{p.IsBoss1}"));

    /// From the start with galaxy id 7 (unless already started): the ship flies up out of the planet into the
    /// galaxy view, then the skybox cameras travel to the first star.
    static void ToGalaxy(bool start = true)
    {
        if (start) Game.Singleplayer("7");
        Game.FlyOut();
        // The 120 frames give the skybox cameras time to travel to the first star.
        Host.Frames(120);
    }

    /// Flies the map camera as a player would: R back to the current star, then the axes and Q/E to 2 units in front of a star.
    static void LookAt(Component star)
    {
        Game.Key(KeyCode.R);
        // The target point is 2 units in front of the star along -z, taken relative to where R put
        // the map camera.
        var d = star.transform.position - new Vector3(0, 0, 2) - Host.Find("GalaxyMapCamera").transform.position;
        Fly("Horizontal", d.x);
        Fly("Vertical", d.z);
        // Q moves the camera up and E moves it down. The number of frames held comes from 15
        // frames per unit, so a rise of 2 holds Q for 30 frames.
        var key = d.y > 0 ? KeyCode.Q : KeyCode.E;
        Host.Hold(key, true);
        Host.Frames((int)Math.Round(Math.Abs(d.y) * 15));
        Host.Hold(key, false);
        Host.Frame();
    }

    /// The map camera moves 1/12 unit a frame at full axis.
    static void Fly(string axis, float d)
    {
        // The move is split into n frames at an axis value of at most 1. For d 0.3: n is ceil(3.6)
        // = 4, the axis is 0.3 × 12 / 4 = 0.9, and 4 frames × 0.9 / 12 give 0.3.
        int n = (int)Math.Ceiling(Math.Abs(d) * 12);
        // When d is 0, n is 0, and skipping avoids dividing by zero.
        if (n > 0) Game.Axis(axis, d * 12 / n, n);
    }

    /// <summary>
    /// The value is parsed from the text after the "Energy: " prefix, so the HUD's format decides
    /// what the tests read.
    /// </summary>
    static float Energy() => float.Parse(Game.Text("EnergyTextPlayer").Substring("Energy: ".Length));

    static float EnergyGain(int frames)
    {
        var e = Energy();
        Host.Frames(frames);
        return Energy() - e;
    }
}
