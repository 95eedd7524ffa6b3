using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// The pause menu GlobalManager shows on Esc (at the root: it serves both views): back to the menu (-1),
    /// quit (-2), debug mode (-3), the volume slider, the debug toggle and its image, and the debug tools
    /// with the two worth sliders (values as GlobalManager's defaults, which they keep setting).
    static GameObject BuildPauseMenu()
    {
        var pause = Panel("PauseMenu", null, V(960, 540));
        Label("PauseTitle", pause, "Paused", V(0, 300));
        MenuButton("MenuButton", pause, "Main Menu", -1, V(0, 200));
        MenuButton("QuitButton", pause, "Quit", -2, V(0, 120));
        MenuButton("DebugButton", pause, "Debug Mode", -3, V(0, 40));
        var volume = SliderPanel("VolumeSlider", pause, V(0, -40), 0.2f);
        Wire(volume.GetComponent<Slider>().onValueChanged, Add<VolumeSliderScript>(volume), "OnSliderChanged");

        var tools = Off(Obj("DebugTools", pause, V(300, 0)));
        Add<DebugButtonsScript>(tools);
        Add<DebugSliderScript>(SliderPanel("EnemyWorthSlider", tools, V(0, 40), 0.3f), "SliderType", 1);
        Add<DebugSliderScript>(SliderPanel("ItemWorthSlider", tools, V(0, -40), 10f), "SliderType", 2);
        var toggle = Panel("DebugToggle", pause, V(0, -120));
        Label("DebugToggleLabel", toggle, "Debug Tools");
        Wire(Add<Toggle>(toggle).onValueChanged, Add<ToggleDebugModeScript>(toggle, "DebugToolsGameobject", tools), "OnValueChanged");
        Add<IsDebugModeImageScript>(Picture("DebugModeImage", pause, V(120, -120)));
        return pause;
    }

    /// The planet HUD's dialogue box (two speakers with pictures) and the custom cursor.
    static void BuildPlanetUi()
    {
        var box = Obj("Dialogue", Hud, V(960, 160));
        var background = Panel("DialougeBackground", box);
        GameObject Side(string n, float x) => Obj(n + "stuff", background, V(x, 60));
        var (left, right) = (Side("Image1", -500), Side("Image2", 500));
        Add<DialougeScript>(box, "DialougeBackground", background, "TextObject", Label("DialougeText", background),
            "DialougeNamePrecursorText", Label("DialougeSpeakerText", background, "", V(-200, 0)),
            "ScriptStringsSetup", new[] { "We have landed.", "Then let us look around.", "Watch out for the locals." },
            "Image1stuff", left, "Image1", Picture("Image1", left), "Image1Cover", Panel("Image1Cover", left),
            "Image1NameText", Label("Image1NameText", left, "", V(0, -60)), "Image1Texture", new Texture2D(1, 1), "Image1NameString", "Captain",
            "Image2stuff", right, "Image2", Picture("Image2", right), "Image2Cover", Panel("Image2Cover", right),
            "Image2NameText", Label("Image2NameText", right, "", V(0, -60)), "Image2Texture", new Texture2D(1, 1), "Image2NameString", "Robot");
        Add<cursorscript>(Picture("Cursor", Hud));
    }
}
