// The menu scene: the menu galaxy, the seed field, the menu buttons, How to play, the carried settings.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Loads the menu scene, then checks the star count, that each star's name differs from its
    /// position string, and that each star has 1 to 9 planets, none still named after the template.
    /// It then reloads the menu and requires the same star positions.
    /// </summary>
    [Fact]
    public void MenuGalaxy_BuildsNamedStarsWithPlanets_SameIdSamePositions()
    {
        Game.Menu();
        var first = Stars();
        var allPlanets = Host.All<Planetscript_MENU_>();
        // The menu galaxy is expected to hold exactly 100 stars.
        Assert.Equal(100, first.Length);
        foreach (var star in first)
        {
            Assert.NotEqual(star.transform.position.ToString(), star.name);
            // A planet belongs to a star when its transform's parent is that star's transform.
            var planets = allPlanets.Where(p => p.transform.parent == star.transform).ToList();
            Assert.InRange(planets.Count, 1, 9);
            Assert.All(planets, p => Assert.DoesNotContain("PlanetTemplate", p.planetname));
        }
        // Positions are copied out before the reload, because the reload replaces the star
        // objects.
        var positions = first.Select(s => s.transform.position).ToList();
        Game.Menu();
        // Equal positions after a reload show that the same galaxy id rebuilds the same layout.
        Assert.Equal(positions, Stars().Select(s => s.transform.position));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SeedField_SetsGalaxyId_RemovesShownGalaxy_GameFollowsIt()
    {
        Game.Menu();
        Host.Type(Host.Find("GalaxySeedField"), "42");
        Host.Frame();
        // The typed text reaches the carried settings object as the number 42.
        Assert.Equal(42, Carried().galaxyid);
        // Changing the seed removes the galaxy already on show, tagged objects included.
        Assert.Null(GameObject.FindGameObjectWithTag("GalaxySpawnVisuals"));
        Assert.Null(GameObject.FindGameObjectWithTag("StarParent"));
        Host.Click("SingleplayerButton");
        Host.Frames(5);
        var spawner = Game.One<GalaxySpawner_SINGLE_>();
        // The singleplayer spawner's first star must sit where Seeded predicts for id 42 and that
        // spawner's walls.
        Assert.Equal(Seeded(42, spawner), spawner.stars[0].transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MenuButtons_Multiplayer_HowToPlay_Singleplayer_PauseDebugAndMenu_Quit()
    {
        Game.Menu();
        Host.Click("MultiplayerButton");
        Host.Frame();
        // The multiplayer button tries to load Scene5, which fails, so the test only checks the
        // logged failure and that the menu remains.
        Assert.Contains(Host.Log, l => l.StartsWith("Error: Scene 'Scene5' couldn't be loaded"));
        Assert.Equal("MenuScene", Host.SceneName);
        Assert.NotNull(Host.Find("SingleplayerButton"));

        Host.Click("HowToPlayButton");
        Host.Frame();
        Assert.True(Host.Find("HelpSlides").activeSelf);

        Host.Click("SingleplayerButton");
        Host.Frames(5);
        Assert.Equal("SingleplayerScene", Host.SceneName);
        var gm = Game.One<GlobalManager>();
        Game.Key(KeyCode.Escape, 2);
        // Escape on the line above opens the pause menu, which holds this button.
        Host.Click("DebugButton");   // -3 turns debug mode on in the pause menu...
        Host.Frames(2);
        Assert.True(gm.IsDebugMode);   // ...and it stays on
        Game.Key(KeyCode.Escape, 2);
        // With debug mode on, V leaves the planet view for the galaxy view, and a second V returns
        // to it.
        Game.Key(KeyCode.V, 2);
        Assert.False(gm.isplanetscene || Host.Find("2dScene").activeSelf);
        Game.Key(KeyCode.V, 2);
        Assert.True(gm.isplanetscene);

        Game.Key(KeyCode.Escape, 2);
        Host.Click("MenuButton");   // -1 back to the menu
        Host.Frames(2);
        Assert.Equal("MenuScene", Host.SceneName);
        Host.Click("QuitButton");
        Assert.True(Host.QuitRequested);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void HowToPlay_SlidesWrapBothWays_EscCloses()
    {
        Game.Menu();
        Host.Click("HowToPlayButton");
        Host.Frame();
        var slides = Host.Find("HelpSlides");
        var firstSlide = slides.GetComponent<RawImage>().texture;
        // Slides start at 1 of 4. A from the first wraps to the last, D from the last wraps to the
        // first, and Right, Right, Left goes 1 to 3 and back to 2.
        Assert.Equal("(1 OF 4)", Game.Text("SlideNumberText"));
        Game.Key(KeyCode.A, 2);
        Assert.Equal("(4 OF 4)", Game.Text("SlideNumberText"));
        Assert.NotSame(firstSlide, slides.GetComponent<RawImage>().texture);
        Game.Key(KeyCode.D, 2);
        Assert.Equal("(1 OF 4)", Game.Text("SlideNumberText"));
        Assert.Same(firstSlide, slides.GetComponent<RawImage>().texture);
        Game.Key(KeyCode.RightArrow, 2);
        Game.Key(KeyCode.RightArrow, 2);
        Game.Key(KeyCode.LeftArrow, 2);
        Assert.Equal("(2 OF 4)", Game.Text("SlideNumberText"));
        // A single Escape press is enough to close the slides.
        Game.Key(KeyCode.Escape);
        Assert.False(slides.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CarriedSettings_SurviveSingleplayer_MenuReloadDestroysTheDuplicate()
    {
        Game.Singleplayer("42");
        var carried = Carried();
        Assert.Equal(42, carried.galaxyid);
        Game.Key(KeyCode.Escape, 2);
        Host.Click("MenuButton");
        Host.Frames(2);
        Assert.Equal("MenuScene", Host.SceneName);
        // Reloading the menu must leave exactly one carried object, and Assert.Same below checks
        // it is the one from before the reload.
        Assert.Single(GameObject.FindGameObjectsWithTag("multisceneobject"));
        Assert.Same(carried, Carried());
        Assert.Equal(42, carried.galaxyid);
        // The rebuilt menu galaxy follows the carried id, so its first star matches Seeded(42).
        Assert.Equal(Seeded(42, Game.One<GalaxySpawner_MENU_>()), Stars()[0].transform.position);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Finds the carried object by tag and throws if no object has that tag.
    /// </summary>
    static multiscenescript Carried() => GameObject.FindGameObjectWithTag("multisceneobject").GetComponent<multiscenescript>();

    /// <summary>
    /// Copies the menu spawner's star list into an array, so later changes to the list do not alter
    /// what a test holds.
    /// </summary>
    static GameObject[] Stars() => Game.One<GalaxySpawner_MENU_>().stars.ToArray();

    /// The first star's place for a galaxy id: a point between the spawner's walls drawn from Random seeded by that id.
    static Vector3 Seeded(int id, Component spawner)
    {
        // Reads a public wall field by reflection, so any spawner type with these field names
        // works, such as either the menu or the singleplayer spawner.
        Vector3 Wall(string name) => ((GameObject)spawner.GetType().GetField(name).GetValue(spawner)).transform.position;
        // Reseeding with the id makes the three Range draws below repeat in x, y, z order. A
        // spawner that seeds the same way gets the same first-star point.
        Random.InitState(id);
        return new Vector3(Random.Range(Wall("WallBack").x, Wall("WallForward").x),
            Random.Range(Wall("WallBottom").y, Wall("WallTop").y), Random.Range(Wall("WallRight").z, Wall("WallLeft").z));
    }
}
