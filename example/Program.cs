using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// Does Unity's part: builds the scenes, loads Menu, plays the typed commands one a line and prints the screen after each.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("Menu");
        Engine.Step();
        Console.WriteLine(Show());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Play(line);
            Console.WriteLine(Show());
        }
        PlayerPrefs.Save();
    }

    // tap NAME, hold NAME SECONDS, move X Y, tilt X, wait SECONDS.
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "tap": Press(words[1], 0); break;
            case "hold": Press(words[1], Number(2)); break;
            case "move":
                var at = new Vector2(Number(1), Number(2));
                Frame(TouchPhase.Moved, at);
                Frame(TouchPhase.Ended, at);
                break;
            case "tilt": Input.acceleration = new Vector3(Number(1), 0, 0); break;
            case "wait": for (int i = 0; i < Frames(Number(1)); i++) Engine.Step(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    // A touch at the middle of the named button or text: it begins, stays for the seconds given, then ends.
    static void Press(string name, float seconds)
    {
        GUIElement element = GameObject.Find(name)?.GetComponent<GUIElement>();
        if (element == null) { Console.WriteLine("no " + name + " here"); return; }
        Rect r = element.GetScreenRect();
        var at = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
        Frame(TouchPhase.Began, at);
        for (int i = 1; i < Frames(seconds); i++) Frame(TouchPhase.Stationary, at);
        Frame(TouchPhase.Ended, at);
    }

    static int Frames(float seconds) => (int)Math.Round(seconds / Time.deltaTime);

    static void Frame(TouchPhase phase, Vector2 at)
    {
        Input.touches = new[] { new Touch { phase = phase, position = at } };
        Engine.Step();
        Input.touches = new Touch[0];
    }

    // The scene, each shown text, each shown button or panel, each car, the nitro effect.
    public static string Show()
    {
        var s = new StringBuilder(Engine.Scene);
        foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>()) s.Append(" | " + t.name + ": " + t.text);
        foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()) s.Append(" | " + t.name + ": " + t.text);
        s.Append(" | shown:");
        foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType<GUITexture>().Where(t => t.GetScreenRect().x < Screen.width)) s.Append(" " + t.name);
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("Player").Concat(GameObject.FindGameObjectsWithTag("Bot")))
        {
            Material body = car.GetComponent<Car>()?.BodyColor ?? car.GetComponent<Bot>()?.BodyColor;
            s.Append(FormattableString.Invariant($" | {car.name} z={car.transform.position.z:F1}"));
            if (body != null) s.Append(FormattableString.Invariant($" colour {body.color.r:F2},{body.color.g:F2},{body.color.b:F2}"));
        }
        foreach (ColorCorrectionCurves effect in UnityEngine.Object.FindObjectsOfType<ColorCorrectionCurves>())
            s.Append(effect.enabled ? " | nitro effect on" : " | nitro effect off");
        return s.ToString();
    }
}
