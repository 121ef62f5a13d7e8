/*
 * Each test starts from a reset engine with output discarded, a new temporary preferences file and
 * cleared static trip state, then starts a scene through Player. The other helpers read the log
 * lines the engine keeps, to count sounds and spoken text, find scene objects, and tap or drag at
 * world positions. ToStationQuestion, ToPayment and FindStation build on each other, so a test can
 * begin at a later point of scene1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes as its start does, each test on its own preferences file.</summary>
static class Game
{
    /// <summary>
    /// The previous test's preferences file; the next Start deletes it before making a new one.
    /// </summary>
    static string file;

    public static void Start(string scene, string prefs = "sound_is_on=1", int seed = 1, int previousPayment = 0)
    {
        Engine.Reset();
        // Only the writer is silenced; Heard, Said and Loaded count Engine.Lines instead.
        Engine.Out = TextWriter.Null;
        if (file != null) File.Delete(file);
        file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        // Prefs come as "key=value;key=value" and are turned into one pair per line, the format
        // PlayerPrefs reads. For example, "sound_is_on=1;q=1" gives two lines.
        File.WriteAllText(file, prefs.Replace(";", "\n"));
        PlayerPrefs.FilePath = file;
        UnityEngine.Random.InitState(seed);
        // These statics outlive a scene load, so a previous test's passengers or tickets would
        // otherwise break checks such as Assert.Single on tickets.
        SeatsInWagons.passengers.Clear();
        SeatsInWagons.tickets.Clear();
        SeatsInWagons.stations.Clear();
        SeatsInWagons.passengers_wagon_windows.Clear();
        SeatsInWagons.passengers_wagon_stations.Clear();
        SeatsInWagons.previousPaymentType = previousPayment;
        GameVariables.pasanger_number = 0;
        Scene3Controller.train_speed = 0;
        Player.Start(scene);
    }

    /// <summary>
    /// This is a substring match, so a clip whose name begins with another clip's name is counted
    /// for both.
    /// </summary>
    public static int Heard(string clip) { return Engine.Lines.Count(l => l.Contains("sound: " + clip)); }
    public static int Said(string text) { return Engine.Lines.Count(l => l.Contains(text)); }
    public static bool Loaded(string scene) { return Said("scene loaded: " + scene) > 0; }

    public static T Find<T>() where T : Component
    {
        // This gives the first match in SceneObjects order, or null if no object has the
        // component.
        return Engine.SceneObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public static GameObject[] All(string name) { return Engine.SceneObjects().Where(g => g.name == name && g.activeInHierarchy).ToArray(); }

    public static void Tap(Vector2 p) { Player.Tap(p.x, p.y); }
    public static void Drag(Vector2 from, Vector2 to) { Player.Drag(from.x, from.y, to.x, to.y); }

    // scene1: until the cashier has asked the child to find the first passenger's station.
    public static Scene1Controller ToStationQuestion(string prefs = "sound_is_on=1", int seed = 1, int previousPayment = 0)
    {
        Start("scene1", prefs, seed, previousPayment);
        // 16 seconds of game time from the start of scene1.
        Player.Wait(16);
        return Find<Scene1Controller>();
    }

    // scene1: the right station found on the map, and the payment panel open.
    public static Scene1Controller ToPayment(string prefs = "sound_is_on=1", int seed = 1, int previousPayment = 0)
    {
        return FindStation(ToStationQuestion(prefs, seed, previousPayment));
    }

    // scene1: opens the map, taps the asked station and waits for the payment panel.
    public static Scene1Controller FindStation(Scene1Controller scene)
    {
        // The first tap opens the map. The second taps the station the cashier asked for, and the
        // 3 s wait lets the payment panel come up.
        Tap(GameObject.Find("map").transform.position);
        Tap(scene.map.stations[scene.stationNumber].transform.position);
        Player.Wait(3);
        return scene;
    }

    public static string MoneyText() { return GameObject.Find("money_text").GetComponent<Text>().text; }

    public static GameObject Money(int value)
    {
        // Coins already on the table are skipped, so a second call for the same value returns the
        // other coin. If no coin matches, First throws.
        return Engine.SceneObjects().First(g => g.activeInHierarchy && g.GetComponent<MoneyController>() != null
            && g.GetComponent<MoneyController>().moneyValue == value && !g.GetComponent<MoneyController>().isOnTable);
    }
}
