// The start: does Unity's part. Loads "MenuScene", runs the input steps given on the command line in order,
// then prints the scene's name and the text of every active UI Text (what the screen shows).
// Steps: frames:N  key:K  hold:K:N  hold:Axis:V:N  mouse:X,Y  button:B  click:Name  hover:Name  type:Name:Text  slider:Name:V
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

Scenes.Register();
Host.LoadScene("MenuScene");
GameObject hovered = null;
foreach (var step in args)
{
    if (Host.QuitRequested) break;
    Run(step.Split(':'));
}
Console.WriteLine(Host.SceneName);
foreach (var text in Host.All<Text>())
    if (text.gameObject.activeInHierarchy && text.text != "")
        Console.WriteLine(text.text.Replace("\n", " | "));

void Run(string[] s)
{
    switch (s[0])
    {
        case "frames": Frames(Int(s[1])); break;
        case "key": Host.Press(Key(s[1])); Frames(1); break;
        case "hold" when s.Length == 3: Host.Hold(Key(s[1]), true); Frames(Int(s[2])); Host.Hold(Key(s[1]), false); break;
        case "hold": Host.SetAxis(Axis(s[1]), Float(s[2])); Frames(Int(s[3])); Host.SetAxis(Axis(s[1]), 0); break;
        case "mouse": var xy = s[1].Split(','); Host.MousePosition = new Vector3(Float(xy[0]), Float(xy[1]), 0); break;
        case "button": Host.PressMouse(Int(s[1])); Frames(1); break;
        case "click": Host.Click(Named(s[1])); break;
        case "hover": if (hovered != null) Host.PointerExit(hovered); Host.PointerEnter(hovered = Named(s[1])); break;
        case "type": Host.Type(Named(s[1]), string.Join(":", s.Skip(2))); break;
        case "slider": Host.SetSlider(Named(s[1]), Float(s[2])); break;
        default: throw new ArgumentException("unknown step: " + string.Join(":", s));
    }
}

static void Frames(int n) => Host.Frames(n);   // stops early once Application.Quit was called
static int Int(string s) => int.Parse(s, CultureInfo.InvariantCulture);
static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);
static KeyCode Key(string s) => Enum.Parse<KeyCode>(s, true);
static string Axis(string s) => s switch { "MouseX" => "Mouse X", "MouseY" => "Mouse Y", "MouseScrollWheel" => "Mouse ScrollWheel", _ => s };
static GameObject Named(string name) => Host.Find(name) ?? throw new ArgumentException("no object named " + name);
