// Shared test helpers: load the example's scenes and drive them as a player would.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Helpers that load scenes through the host and press keys, axes and the mouse a frame at a time.
/// </summary>
static class Game
{
    /// The start: "MenuScene" as the example loads it, after its first frames.
    public static void Menu()
    {
        // Clears the last test's scene so every test starts fresh.
        Host.Reset();
        Scenes.Register();
        Host.LoadScene("MenuScene");
        Host.Frames(2);
    }

    /// Singleplayer pressed on the menu (after typing a galaxy seed, when given): galaxy and first planet built.
    public static void Singleplayer(string seed = null)
    {
        Menu();
        // Without a seed, the field is left as it is.
        if (seed != null) Host.Type(Host.Find("GalaxySeedField"), seed);
        Host.Click("SingleplayerButton");
        Host.Frames(5);
    }

    /// From the start: flies the ship down until it lands, then lets the player fall onto the floor.
    public static void Land()
    {
        var msm = One<MainSceneManager>();
        Host.SetAxis("Vertical", -1);
        // The ship flies down for up to 200 frames, until the player is out of it. Then 240 frames
        // let the player fall and settle.
        for (int i = 0; i < 200 && msm.PlayerInsideShip; i++) Host.Frame();
        Host.SetAxis("Vertical", 0);
        Host.Frames(240);
    }

    /// From the planet: flies the ship up until the galaxy view shows, then lets go of the axis.
    public static void FlyOut()
    {
        var global = One<GlobalManager>();
        Host.SetAxis("Vertical", 1);
        for (int i = 0; i < 60 && global.isplanetscene; i++) Host.Frame();
        Host.SetAxis("Vertical", 0);
    }

    /// Debug mode in the pause menu with its item worth slider at 0: the shop gives its items away.
    public static void FreeShop()
    {
        // Escape needs its second frame before the pause menu opens.
        Key(KeyCode.Escape, 2);
        Host.Click("DebugToggle");
        Host.Frames(2);
        Host.SetSlider(Host.Find("ItemWorthSlider"), 0);
        Host.Frames(3);
        Key(KeyCode.Escape);
    }

    public static GameObject Player => GameObject.FindGameObjectWithTag("2dplayer");
    /// <summary>
    /// If there are several, the first the host lists is used.
    /// </summary>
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
        // Set back to 0 so that later frames do not keep moving.
        Host.SetAxis(axis, 0);
    }

    /// The mouse over a world point: its screen point through the main camera (orthographic, 1920 x 1080).
    public static void MouseAt(Vector3 world)
    {
        var cam = Camera.main;
        var local = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
        // w is half the view width in world units, h times 1920/1080.
        float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
        // Maps -w..w onto 0..1920 and -h..h onto 0..1080, so the camera centre lands at (960, 540)
        // and local.x = w/2 at 1440.
        Host.MousePosition = new Vector3((local.x / w + 1) * 960, (local.y / h + 1) * 540);
    }

    /// Holds Horizontal (-1 left, 1 right) until done or the frames run out; whether it got done.
    public static bool Walk(float direction, Func<bool> done, int frames = 300)
    {
        Host.SetAxis("Horizontal", direction);
        // done is checked before each frame, so an already finished walk costs no frame.
        for (int i = 0; i < frames && !done(); i++) Host.Frame();
        Host.SetAxis("Horizontal", 0);
        return done();
    }
}
