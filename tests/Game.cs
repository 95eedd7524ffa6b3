// Shared test helpers: load the example's scenes and drive them as a player would.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    /// The start: "MenuScene" as the example loads it, after its first frames.
    public static void Menu()
    {
        Host.Reset();
        Scenes.Register();
        Host.LoadScene("MenuScene");
        Host.Frames(2);
    }

    /// Singleplayer pressed on the menu (after typing a galaxy seed, when given): galaxy and first planet built.
    public static void Singleplayer(string seed = null)
    {
        Menu();
        if (seed != null) Host.Type(Host.Find("GalaxySeedField"), seed);
        Host.Click("SingleplayerButton");
        Host.Frames(5);
    }

    /// From the start: flies the ship down until it lands, then lets the player fall onto the floor.
    public static void Land()
    {
        var msm = One<MainSceneManager>();
        Host.SetAxis("Vertical", -1);
        for (int i = 0; i < 200 && msm.PlayerInsideShip; i++) Host.Frame();
        Host.SetAxis("Vertical", 0);
        Host.Frames(240);
    }

    public static GameObject Player => GameObject.FindGameObjectWithTag("2dplayer");
    public static T One<T>() where T : Component => Host.All<T>().First();
    public static string Text(string name) => Host.Find(name).GetComponent<Text>().text;

    public static void Key(KeyCode key, int frames = 1)
    {
        Host.Press(key);
        Host.Frames(frames);
    }

    public static void Axis(string axis, float value, int frames)
    {
        Host.SetAxis(axis, value);
        Host.Frames(frames);
        Host.SetAxis(axis, 0);
    }
}
