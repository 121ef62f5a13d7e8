// The start: does the engine's part (builds each scene, runs frames, feeds the pointer) and reads
// typed commands, one a line: wait S, tap X Y, drag X1 Y1 X2 Y2, press N, pause, resume, look, quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as the player: each action sets the pointer through Engine.SetMouse and advances whole
/// frames, so the scene's scripts see the input only in their own Update, exactly as with a real
/// pointer.
/// </summary>
public static class Player
{
    public static void Start(string scene)
    {
        // The builders are registered under the names they are loaded by, before the first scene
        // is built; the name given to LoadNow is passed on unchecked.
        Engine.RegisterScene("scene1", Scene1.Build);
        Engine.RegisterScene("scene2", Scene2.Build);
        Engine.RegisterScene("scene3", Scene3.Build);
        Engine.RegisterScene("scene4", Scene4.Build);
        Engine.LoadNow(scene);
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    public static void Tap(float x, float y)
    {
        // Press and release fall in separate frames, so a script polling the button in Update sees
        // the press in one frame and the release in the next.
        Engine.SetMouse(new Vector2(x, y), true);
        Engine.Step();
        Engine.SetMouse(new Vector2(x, y), false);
        Engine.Step();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        var from = new Vector2(x1, y1);
        var to = new Vector2(x2, y2);
        Engine.SetMouse(from, true);
        Engine.Step();
        // MoveTowards returns exactly the target once it is within 0.25, so the loop always ends.
        // A drag from (0, 0) to (1, 0) takes four moving frames, six frames with the press and the
        // release; when the two points are equal it takes none.
        for (var p = from; p != to; )
        {
            p = Vector2.MoveTowards(p, to, 0.25f);
            Engine.SetMouse(p, true);
            Engine.Step();
        }
        Engine.SetMouse(to, false);
        Engine.Step();
    }

    /// <summary>Digit button N of the open card terminal, as its button does.</summary>
    public static void Press(int digit)
    {
        // Takes the first CardPayment2 found among the scene's objects; without one, only a log
        // line is written and nothing is pressed.
        CardPayment2 terminal = Engine.SceneObjects().Select(g => g.GetComponent<CardPayment2>()).FirstOrDefault(c => c != null);
        if (terminal == null) Engine.Log("no card terminal is open");
        else terminal.TerminalButton(digit);
    }

    /// <summary>The pause button: stops the clock and the sound, and tells the scene's scripts.</summary>
    public static void Pause(bool pause)
    {
        // At scale 0 Time.deltaTime is 0, so frame-based movement such as PassengerController.Walk
        // stands still until resume.
        Time.timeScale = pause ? 0 : 1;
        AudioListener.pause = pause;
        // ToList takes a snapshot first, so objects that the pause handlers add or remove do not
        // change the sequence being walked.
        foreach (GameObject go in Engine.SceneObjects().ToList())
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                b.GetType().GetMethod(pause ? "EnablePause" : "DisablePause")?.Invoke(b, null);
        Engine.Log(pause ? "paused" : "resumed");
    }

    /// <summary>Each active object that shows something or can be touched.</summary>
    public static string Look()
    {
        var screen = new System.Text.StringBuilder();
        // Inactive objects, such as the hidden big map, are left out, as is any object that has
        // none of the parts below.
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            string seen = "";
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null) seen += " sprite=" + sprite.sprite.name + Tint(sprite.color);
            var text = go.GetComponent<Text>();
            if (text != null) seen += " text=\"" + text.text + "\"";
            var image = go.GetComponent<Image>();
            if (image != null) seen += " fill=" + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + Tint(image.color);
            var collider = go.GetComponent<Collider2D>();
            // A disabled collider counts as not touchable; the default tag "Untagged" is not
            // printed.
            if (collider != null && collider.enabled) seen += " touch" + (go.tag == "Untagged" ? "" : " tag=" + go.tag);
            var camera = go.GetComponent<Camera>();
            if (camera != null) seen += " background=" + camera.backgroundColor;
            // The cast drops z, so the camera at z -10 shows as (0.00, 0.00).
            if (seen != "") screen.AppendLine(go.name + " at " + (Vector2)go.transform.position + seen);
        }
        return screen.ToString();
    }

    /// <summary>
    /// Opaque white is the default tint, so only a changed colour is printed; the comparison is
    /// exact, so 0.999 still prints.
    /// </summary>
    static string Tint(Color c) { return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " color=" + c; }

    /// <summary>
    /// The invariant culture makes "1.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Carries out one typed command; false for quit.</summary>
    public static bool Command(string line)
    {
        // Runs of spaces give no empty words, so a blank or all-space line does nothing and
        // returns true.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        try
        {
            // Every argument is parsed before its action is called, so "drag 1 2 3" prints
            // "missing a number" and moves nothing.
            switch (w[0])
            {
                case "wait": Wait(F(w[1])); break;
                case "tap": Tap(F(w[1]), F(w[2])); break;
                case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
                case "press": Press(int.Parse(w[1])); break;
                case "pause": Pause(true); break;
                case "resume": Pause(false); break;
                case "look": Console.Write(Look()); break;
                case "quit": return false;
                default: Console.WriteLine("commands: wait S, tap X Y, drag X1 Y1 X2 Y2, press N, pause, resume, look, quit"); break;
            }
        }
        catch (IndexOutOfRangeException) { Console.WriteLine("missing a number: " + line); }
        catch (FormatException) { Console.WriteLine("not a number: " + line); }
        // Unknown words and bad arguments keep the loop running; only quit returns false.
        return true;
    }
}

static class Program
{
    static void Main(string[] args)
    {
        Player.Start(args.Length > 0 ? args[0] : "scene1");
        string line;
        // Reading stops at end of input, where ReadLine returns null, or at quit.
        while ((line = Console.ReadLine()) != null && Player.Command(line)) { }
    }
}
