/*
 * These tests drive scene2 (the platform), scene3 (the ride) and scene4 (the stop), plus the
 * pause, all by taps and drags at fixed world positions. Seat fills the two twelve-entry
 * SeatsInWagons lists, so scene3 and scene4 can start with passengers already seated. Ride keeps
 * scene3 moving by turning each red semaphore green. Checks read logged sounds, loaded scenes,
 * animation clips and object positions, and compare positions and colours through Near.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// scene2 to scene4 and the pause button.
public class TripTests
{
    /// <summary>
    /// World point of the scene3 train, used for the whistle and the pause test.
    /// </summary>
    static readonly Vector2 Scene3Train = new Vector2(7, 1.8f);

    /// <summary>
    /// For types 0..3 this gives x = -6.3, -2.1, 2.1 and 6.3.
    /// </summary>
    static Vector2 Carriage(int type) { return new Vector2(-6.3f + 4.2f * type, 1); }
    /// <summary>
    /// Window 0 is at x -8.25 and window 11 at 8.25, one for each entry of the seat lists.
    /// </summary>
    static Vector2 Window(int i) { return new Vector2(-8.25f + 1.5f * i, 0.5f); }
    /// <summary>
    /// y -3.5 is the row where the scene2 passengers stand; dropping a scene4 head there lets it
    /// off.
    /// </summary>
    static Vector2 Below(Vector2 head) { return new Vector2(head.x, -3.5f); }

    /// <summary>
    /// The head seated at a window is that window object's first child.
    /// </summary>
    static GameObject Head(int window) { return GameObject.Find("window " + window).transform.GetChild(0).gameObject; }

    /// <summary>
    /// This sums the counts over the given lines, so a result of 1 for two lines means exactly one
    /// of them played.
    /// </summary>
    static int WrongLines(params string[] lines) { return lines.Sum(l => Game.Heard("dh - " + l + " - ru")); }

    static void Seat(int[] windows, int[] stations)
    {
        // Start has already emptied these lists, so after Seat they hold only the given entries.
        SeatsInWagons.passengers_wagon_windows.AddRange(windows);
        SeatsInWagons.passengers_wagon_stations.AddRange(stations);
    }

    // scene3: runs the ride, tapping green each red semaphore that stops the train, until done.
    static void Ride(Func<bool> done, float seconds = 120)
    {
        // The loop steps 0.1 s at a time, up to seconds/0.1 steps.
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            Player.Wait(0.1f);
            // Only a semaphore left of x = 8 is tapped. done is checked again first, so no tap
            // follows the finish.
            if (Scene3Controller.train_speed == 0 && !done()) Game.Tap(Game.All("semaphore(Clone)").First(s => s.transform.position.x < 8).transform.position);
        }
    }

    [Fact]
    public void PlatformShowsTicketsSendsWrongCarriageBackSeatsEachPassengerAndLeaves()
    {
        Game.Start("scene2");
        Player.Wait(5.7f);
        string[] tickets = { "blue", "green", "yellow", "yellow", "red", "red" };
        int[] types = { 1, 2, 3, 3, 0, 0 };
        for (int i = 0; i < 6; i++)
        {
            Transform pas = GameObject.Find("passenger " + (i + 1) + "(Clone)").transform;
            // The six passengers wait under windows 0 to 5, each showing its ticket colour.
            Assert.Equal(new Vector2(-8.25f + 1.5f * i, -3.5f), (Vector2)pas.position);
            Assert.Equal("ticket " + tickets[i], pas.Find("tip(Clone)").GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        }
        Transform first = GameObject.Find("passenger 1(Clone)").transform;
        // Passenger 1 holds a blue ticket, so the red carriage (type 0) is wrong: one of the two
        // lines plays and the passenger snaps back.
        Game.Drag(first.position, Carriage(0));
        Assert.Equal(1, WrongLines("This passenger must go to the other railway carriage", "Think again"));
        Assert.Equal(new Vector2(-8.25f, -3.5f), (Vector2)first.position);

        for (int i = 0; i < 6; i++)
            Game.Drag(new Vector2(-8.25f + 1.5f * i, -3.5f), Carriage(types[i]));
        // Each carriage type t uses windows 3t to 3t+2. Blue passenger 1 sits in window 3, and red
        // passengers 5 and 6 sit in windows 0 and 1. Unused windows hold -1.
        Assert.Equal(new[] { 5, 6, -1, 1, -1, -1, 2, -1, -1, 3, 4, -1 }, SeatsInWagons.passengers_wagon_windows);
        Assert.Equal(new[] { 4, 4, -1, 1, -1, -1, 2, -1, -1, 3, 4, -1 }, SeatsInWagons.passengers_wagon_stations);
        Assert.Equal(new Vector2(-3.3f, 1.5f), (Vector2)GameObject.Find("head 1(Clone)").transform.position, new Near());
        Assert.Equal("carriage blue", GameObject.Find("head 1(Clone)").transform.parent.name);
        Assert.Empty(Game.All("passenger 1(Clone)"));
        var train = GameObject.Find("train").GetComponent<Animation>();
        // Once all six are seated, the train plays train_2 within 1.6 s, and scene3 loads about 4
        // s later.
        Player.Wait(1.6f);
        Assert.Equal(1, Game.Heard("dh - Attention - ru"));
        Assert.Equal("train_2", train.clip);
        Assert.False(Game.Loaded("scene3"));
        Player.Wait(4);
        Assert.True(Game.Loaded("scene3"));
    }

    [Fact]
    public void RideSeatsTheHeadsScrollsStopsAtRedGoesOnGreenWhistlesAndReachesTheStop()
    {
        Game.Start("scene3", "sound_is_on=1;music_is_on=1");
        Seat(new[] { 5, 6, -1, 1, -1, -1, 2, -1, -1, 3, 4, -1 }, new[] { 4, 4, -1, 1, -1, -1, 2, -1, -1, 3, 4, -1 });
        Player.Wait(2);
        Assert.Equal(6, Engine.SceneObjects().Count(g => g.name.StartsWith("head ")));
        Transform head = GameObject.Find("head 1(Clone)").transform;
        // Head 1 is seated under window 3, the window given for passenger 1 in the list.
        Assert.Equal("window 3", head.parent.name);
        Assert.Equal(head.parent.position, head.position);
        Material rails = GameObject.Find("bg_rail_way").GetComponent<MeshRenderer>().material;
        Assert.Equal(1f, rails.mainTextureOffset.x, 1);
        Assert.True(Game.Find<Scene3Controller>().game_melody.isPlaying);

        Game.Tap(Scene3Train);
        // The second tap comes at once and plays nothing more.
        Game.Tap(Scene3Train);
        Assert.Equal(1, Game.Heard("big gudok"));
        Assert.True(Game.Find<Scene3Controller>().SmokeParticle.isPlaying);

        // With seed 1 the first semaphore stops the train at 6.9 s.
        Player.Wait(10);
        Assert.Equal(0, Scene3Controller.train_speed);
        GameObject semaphore = Game.All("semaphore(Clone)").Single(s => s.transform.position.x < 8);
        Assert.True(semaphore.GetComponent<SemaphoreController>().lights[0].activeSelf);
        Game.Tap(semaphore.transform.position);
        // The tap changes the semaphore from its first light to its second. The train then picks
        // up speed, reaching 10 within 1.6 s.
        Assert.True(semaphore.GetComponent<SemaphoreController>().lights[1].activeSelf);
        Assert.Equal(1, Game.Heard("green light"));
        Player.Wait(0.5f);
        Assert.InRange(Scene3Controller.train_speed, 1, 9);
        Player.Wait(1.1f);
        Assert.Equal(10, Scene3Controller.train_speed);

        // The stop is not reached before 59 s of ride.
        Ride(() => Time.time > 59);
        Assert.False(Game.Loaded("scene4"));
        Ride(() => Game.Loaded("scene4"));
        Assert.True(Game.Loaded("scene4"));
    }

    [Fact]
    public void RideWithSoundAndMusicOffStopsTheMelodyAndMutesTheTrain()
    {
        Game.Start("scene3", "sound_is_on=0;music_is_on=0");
        Player.Wait(2.1f);
        var scene = Game.Find<Scene3Controller>();
        Assert.False(scene.game_melody.isPlaying);
        // With sound off the train's own AudioSource is at volume 0. Smoke still plays, but no
        // whistle does.
        Assert.Equal(0, scene.GetComponent<AudioSource>().volume);
        Game.Tap(Scene3Train);
        Assert.True(scene.SmokeParticle.isPlaying);
        Assert.Equal(0, Game.Heard("big gudok"));
    }

    [Fact]
    public void AtMostThreeSemaphoresWaitOnTheLine()
    {
        Game.Start("scene3");
        // A standing line: semaphores stay where they come, so only the cap limits them.
        Game.Find<Scene3Controller>().maxTrainSpeed = 0;
        Player.Wait(40);
        // After 40 s three semaphores stand, and the counter agrees.
        Assert.Equal(3, Game.All("semaphore(Clone)").Length);
        Assert.Equal(3, Scene3Controller.semaphoresCount);
    }

    [Fact]
    public void SunAndMoonTurnNightAndDaySemaphoreShadowsFollowCloudsWrapRound()
    {
        // Seed 1 starts by day; its first semaphore stops the train at 6.9 s.
        Game.Start("scene3", seed: 1);
        var sky = Game.Find<DayNight>();
        var camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Player.Wait(10);
        Assert.True(sky.itIsDay);
        // By day the semaphore's shadow has alpha 0.5.
        SpriteRenderer shadow = Game.All("semaphore(Clone)").Single().GetComponent<SemaphoreController>().shadow;
        Assert.Equal(0.5f, shadow.color.a, 1);

        // The tap point is at the sun and moon, top left. Night colours are reached within 1.6 s,
        // the stars come 0.1 s later, and the shadow fades to 0.2 within 2 s.
        Game.Tap(new Vector2(-10.31f, 9.3f));
        Player.Wait(1.6f);
        Assert.Equal(sky.color_night, sky.trainLight.color, new Near());
        Assert.Equal(sky.color_night, sky.nightShadow.color, new Near());
        Assert.Equal(sky.color_night, sky.cloud_2.color, new Near());
        Assert.Equal(sky.cam_color_night, camera.backgroundColor, new Near());
        Player.Wait(0.1f);
        Assert.True(sky.stars.activeSelf);
        Player.Wait(2);
        Assert.Equal(0.2f, shadow.color.a, 1);

        // The tap at the top right turns day back at once for the stars and within 1.6 s for the
        // colours.
        Game.Tap(new Vector2(10.31f, 9.3f));
        Assert.False(sky.stars.activeSelf);
        Player.Wait(1.6f);
        Assert.Equal(sky.color_day, sky.cloud_1.color, new Near());
        Assert.Equal(sky.cam_color_day, camera.backgroundColor, new Near());

        Transform cloud = GameObject.Find("cloud_2").transform;
        float last = cloud.position.x;
        // The lambda records each x in last until the cloud jumps right. The cloud drifts left and
        // then wraps from about -20 to about 20.
        Ride(() => cloud.position.x > last || (last = cloud.position.x) > 20, 60);
        Assert.InRange(last, -20, -19.7f);
        Assert.InRange(cloud.position.x, 19.8f, 20);
    }

    [Fact]
    public void StopLetsThisStationOffWithCheersHintsTheRestAndGoesOn()
    {
        Game.Start("scene4");
        Player.Wait(5.1f);
        Game.Tap(Window(2));
        // Tapping window 2 shows its station as a tip.
        Assert.Equal("Amusement park", Head(2).transform.Find("tip_icon(Clone)").GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        // The button at (7.5, 3.8) opens a URL.
        Game.Tap(new Vector2(7.5f, 3.8f));
        Assert.Equal(1, Game.Said("open url: market://details?id=com.example.stationapp00"));

        Game.Drag(Window(1), Below(Window(1)));
        GameObject walker = GameObject.Find("passenger 1(Clone)");
        // A passenger let off here walks away with the joy trigger and the "egey" sound. The
        // rating dialogue opens once, 2 s after the second one.
        Assert.Equal(new[] { "joy" }, walker.GetComponent<Animator>().triggers);
        Assert.Equal(1, Game.Heard("egey"));
        Assert.False(Head(1).activeSelf);
        Game.Drag(Window(2), Below(Window(2)));
        Player.Wait(2);
        Assert.Equal(1, Game.Said("rating dialogue opens"));
        Assert.True(walker.transform.position.x > Window(1).x);

        // Head 0 travels further, so it stays put and one of the two lines plays.
        Game.Drag(Window(0), Below(Window(0)));
        Assert.True(Head(0).activeSelf);
        Assert.Equal(1, WrongLines("This passenger is going on further", "Think again"));
        // Dropped at y -1.5, short of the row, head 3 stays on and no line plays, so the count is
        // still 1.
        Game.Drag(Window(3), new Vector2(Window(3).x, -1.5f));
        Assert.True(Head(3).activeSelf);
        Assert.Equal(1, WrongLines("This passenger is going on further", "Think again"));
        Assert.Equal(2, Game.Heard("egey"));

        Assert.Null(Head(3).transform.Find("tip_icon(Clone)"));
        Player.Wait(5.1f);
        // After 5.1 s the heads still to get off show a hint.
        Assert.NotNull(Head(3).transform.Find("tip_icon(Clone)"));
        var train = GameObject.Find("train").GetComponent<Animation>();
        // With windows 3 to 6 let off, the train plays train_2 within 1.1 s, and scene3 loads
        // about 4 s later.
        for (int i = 3; i <= 6; i++) Game.Drag(Window(i), Below(Window(i)));
        Player.Wait(1.1f);
        Assert.Equal("train_2", train.clip);
        Assert.False(Game.Loaded("scene3"));
        Player.Wait(4);
        Assert.True(walker == null);
        Assert.Equal(1, Game.Said("rating dialogue opens"));
        // Only window 0 still holds a passenger.
        Assert.Equal(new[] { 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }, SeatsInWagons.passengers_wagon_windows);
        Assert.True(Game.Loaded("scene3"));
    }

    [Fact]
    public void StopIsTheLowestStationAndOnlyItsPassengersCount()
    {
        Game.Start("scene4");
        // The stations are 5, 2, 7 and 2, so the stop is station 2 and only windows 1 and 3 get
        // off there.
        Seat(new[] { 0, 1, 2, 3, -1, -1, -1, -1, -1, -1, -1, -1 }, new[] { 5, 2, 7, 2, -1, -1, -1, -1, -1, -1, -1, -1 });
        Player.Wait(5.1f);
        Assert.Equal("Science Lab", GameObject.Find("station_icon").GetComponent<SpriteRenderer>().sprite.name);
        Game.Drag(Window(1), Below(Window(1)));
        Player.Wait(1.1f);
        // With only one of the two off, the train does not leave.
        Assert.NotEqual("train_2", GameObject.Find("train").GetComponent<Animation>().clip);
        Game.Drag(Window(3), Below(Window(3)));
        Player.Wait(1.1f);
        Assert.Equal("train_2", GameObject.Find("train").GetComponent<Animation>().clip);
        Assert.Equal(new[] { 0, -1, 2, -1 }, SeatsInWagons.passengers_wagon_windows.Take(4));
    }

    [Fact]
    public void LastPassengersOffEndTheTripWithTheClosingLineAndTheTicketOffice()
    {
        Game.Start("scene4");
        // Both remaining passengers are for station 9.
        Seat(new[] { -1, -1, -1, -1, -1, 4, -1, -1, 6, -1, -1, -1 }, new[] { -1, -1, -1, -1, -1, 9, -1, -1, 9, -1, -1, -1 });
        Player.Wait(5.1f);
        Game.Drag(Window(5), Below(Window(5)));
        Game.Drag(Window(8), Below(Window(8)));
        Player.Wait(5.1f);
        // After the last passengers leave, the closing line plays and the q preference is 1.
        // scene1 loads about 1 s later, not scene3.
        Assert.Equal(1, Game.Heard("dh - Well done Pepa At the Railway station - ru"));
        Assert.Equal(1, PlayerPrefs.GetInt("q"));
        Assert.False(Game.Loaded("scene1"));
        Player.Wait(1);
        Assert.True(Game.Loaded("scene1"));
        Assert.False(Game.Loaded("scene3"));
    }

    /// <summary>
    /// Each case gives a scene, the seconds until it is ready, a tap point and the clip that tap
    /// plays.
    /// </summary>
    [Theory]
    [InlineData("scene1", 13, 0, 4, "small gudok")]
    [InlineData("scene2", 5.7f, -8.25f, -3.5f, "take passenger")]
    [InlineData("scene3", 2.1f, 7, 1.8f, "big gudok")]
    [InlineData("scene4", 5.1f, -6.75f, 0.5f, "bubble")]
    public void PauseStopsTheClockAndTapsResumeLetsPlayGoOn(string scene, float ready, float x, float y, string clip)
    {
        Game.Start(scene);
        Player.Wait(ready);
        int heard = Game.Heard(clip);
        Player.Pause(true);
        float paused = Time.time;
        Player.Wait(1);
        Player.Tap(x, y);
        // While paused the clock does not move and the tap plays nothing. After resuming, the same
        // tap plays the clip once.
        Assert.Equal(paused, Time.time);
        Assert.Equal(heard, Game.Heard(clip));
        Player.Pause(false);
        Player.Tap(x, y);
        Assert.True(Time.time > paused);
        Assert.Equal(heard + 1, Game.Heard(clip));
    }
}

class Near : IEqualityComparer<Vector2>, IEqualityComparer<Color>
{
    /// <summary>
    /// Each difference must be under 0.01.
    /// </summary>
    static bool Close(params float[] d) { return d.All(x => Math.Abs(x) < 0.01f); }
    public bool Equals(Vector2 a, Vector2 b) { return Close(a.x - b.x, a.y - b.y); }
    public bool Equals(Color a, Color b) { return Close(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a); }
    /// <summary>
    /// The hash is constant, so only Equals decides whether two values match.
    /// </summary>
    public int GetHashCode(Vector2 v) { return 0; }
    public int GetHashCode(Color c) { return 0; }
}
