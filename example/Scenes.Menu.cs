/*
 * Builds "MenuScene": a camera, the tagged object carried between scenes, and a galaxy whose
 * spawner makes 100 stars from a star template that holds a planet template. A canvas holds the
 * title, the hidden How-to-play slides, four numbered menu buttons and the galaxy seed field.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// "MenuScene": the carried settings object, the menu galaxy, the buttons, the seed field and How to play.
    static void BuildMenu()
    {
        Add<Camera>(Obj("Main Camera", null, V(0, 0, -10), "MainCamera"));
        Add<multiscenescript>(Obj("MultiSceneObject", tag: "multisceneobject"));

        var planet = Mesh("PlanetTemplate");
        Add<Planetscript_MENU_>(planet);
        var star = Mesh("StarTemplate");
        Add<Starsystemscript_MENU_>(star, "PlanetTemplate", Prefab(planet));
        var spawner = Obj("GalaxySpawner");
        Add<GalaxySpawner_MENU_>(spawner, Fields("staramount", 100, "StarTemplate", Prefab(star), Walls(spawner, V(0, 0, 60), V(80, 20, 80))));
        Add<ParticleSystem>(Obj("GalaxySpawnVisuals", tag: "GalaxySpawnVisuals"));

        var canvas = Obj("MenuCanvas");
        Label("TitleText", canvas, "Galaxy", V(960, 900));
        var howTo = Obj("HowToPlay", canvas);
        var slides = Off(Picture("HelpSlides", howTo, V(960, 540)));
        Add<HowToPlayScript>(howTo, "textures", Textures(4), "HelpGameobject", slides,
            "BottomSlidesNumberText", Label("SlideNumberText", slides, "", V(0, -450)));
        MenuButton("SingleplayerButton", canvas, "Singleplayer", 2, V(960, 640));
        MenuButton("MultiplayerButton", canvas, "Multiplayer", 1, V(960, 560));
        // Only this button also gets the HowToPlay object, whose script shows the slides.
        MenuButton("HowToPlayButton", canvas, "How To Play", -4, V(960, 480), "HowToPlayGameobject", howTo);
        MenuButton("QuitButton", canvas, "Quit", -2, V(960, 400));

        var seed = Panel("GalaxySeedField", canvas, V(960, 300));
        var field = Add<InputField>(seed);
        // Host.Type on this object sets the text and fires onEndEdit, wired here to
        // inputfieldscript.DoOnEndEdit.
        Wire(field.onEndEdit, Add<inputfieldscript>(seed), "DoOnEndEdit");
        Label("GalaxySeedLabel", seed, "Galaxy Seed", V(-200, 0));
    }
}
