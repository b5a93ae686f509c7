// The host: it does the engine's part on this machine. It builds the levels (Levels.cs), runs the
// frames and is the phone: it reads the commands from standard input and prints what the player
// sees and hears. Its argument names the PlayerPrefs file.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Start(Levels.Build, args.Length > 0 ? args[0] : "playerprefs.txt");
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "tilt":
                    Input.acceleration = new Vector3(Number(1), 0, 0);
                    break;
                case "touch":
                    Finger(TouchPhase.Began, new Vector2(Number(1), Number(2)));
                    break;
                case "move":
                    Finger(TouchPhase.Moved, new Vector2(Number(1), Number(2)));
                    break;
                case "up":
                    Finger(TouchPhase.Ended, Input.GetTouch(0).position);
                    break;
                case "tap":
                    Finger(TouchPhase.Began, new Vector2(Number(1), Number(2)));
                    Finger(TouchPhase.Ended, Input.GetTouch(0).position);
                    break;
                case "key":
                    Input.Press(KeyCode.Escape);
                    Engine.Frame();
                    break;
                case "wait":
                    for (var n = (int)Math.Round(Number(1) / Time.deltaTime); n > 0 && !Engine.Quitting; n--) Engine.Frame();
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    static void Finger(TouchPhase phase, Vector2 position)
    {
        Input.SetTouch(phase, position);
        Engine.Frame();
    }

    // The screen: the camera, what is in its view in touch pixels, the clips that play, the text,
    // the GUI textures and the last frame's GUI draws.
    static void Show()
    {
        var camera = Camera.main;
        var blur = camera.gameObject.GetComponent<BlurEffect>();
        Engine.Print($"camera at {camera.transform.position}{(blur && blur.enabled ? " blurred" : "")}");
        foreach (var go in Engine.Objects.Where(o => o.active))
        {
            var p = camera.WorldToScreenPoint(go.transform.position);
            var inView = p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            var renderer = go.renderer;
            if (inView && renderer && renderer.enabled)
                Console.WriteLine($"  {go.name} at ({p.x:0}, {p.y:0}) {renderer.material.mainTexture?.name}" +
                                  (go.transform.lossyScale.x != 1 ? $" size {go.transform.lossyScale.x:0.00}" : ""));
            var text = go.GetComponent<TextMesh>();
            if (inView && text) Console.WriteLine($"  {go.name} says {text.text}");
            var animation = go.animation;
            if (animation && animation.clip != null) Console.WriteLine($"  {go.name} plays {animation.clip}");
            var guiTexture = go.GetComponent<GUITexture>();
            if (guiTexture && guiTexture.enabled) Console.WriteLine($"  {go.name} shows {guiTexture.texture.name} {guiTexture.pixelInset}");
        }
        foreach (var draw in GUI.LastFrame) Console.WriteLine("  gui " + draw);
    }
}
