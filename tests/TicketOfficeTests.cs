/*
 * These tests drive scene1, the ticket office, through Game and Player. They check results by
 * counting logged sounds and lines, reading UI texts and component fields, and looking at the
 * shared SeatsInWagons lists. Most tests jump to the station question or the payment panel, then
 * wait fixed spans of game time that the scene's timers need.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// scene1. Seeds pick the first passenger's payment: 1 card, 2 coins (change 8), 7 coins (change 19),
// 13 nothing to pay.
public class TicketOfficeTests
{
    /// <summary>
    /// World point of the train; a tap here asks for a whistle.
    /// </summary>
    static readonly Vector2 Train = new Vector2(0, 4);

    [Fact]
    public void OpeningWhistlesShowsTheRatingOnceGreetsAndCallsTheFirstPassenger()
    {
        Game.Start("scene1", "sound_is_on=1;q=1");
        // The 13 s cover the opening whistle, the rating dialogue and the call to the first
        // passenger. There is no smoke yet, and the q preference goes from 1 to 2.
        Player.Wait(13);
        Assert.Equal(1, Game.Heard("big gudok"));
        Assert.Equal(1, Game.Said("rating dialogue opens (True, False)"));
        Assert.Empty(Game.All("smoke(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt("q"));
        Assert.Equal(1, Game.Heard("hp - Dear passengers Come to the cashier - ru"));
        Assert.NotNull(GameObject.FindWithTag("Pas"));
    }

    [Fact]
    public void TheMapFindsTheStationAndTheCashMachineShowsThePrice()
    {
        Game.Start("scene1");
        Player.Wait(12);
        var scene = Game.Find<Scene1Controller>();
        Vector2 map = GameObject.Find("map").transform.position;
        // At 12 s the question is still being asked, so this tap leaves the map closed.
        Game.Tap(map);
        Assert.False(scene.map.mapIsOpen);
        Player.Wait(4);
        Assert.Equal(1, Game.Heard("hp - ___Fire station - ru"));
        Assert.Equal("Fire station", GameObject.Find("tip(Clone)").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Player.Wait(3);
        Assert.Null(GameObject.Find("tip(Clone)"));

        Game.Tap(map);
        Assert.True(scene.map.mapIsOpen);
        // Index 0 is a wrong station: the map stays open and a tip shows. Index 9 is the asked one
        // for seed 1, so it closes the map and shows the fare of 10.
        Game.Tap(scene.map.stations[0].transform.position);
        Assert.True(scene.map.mapIsOpen);
        Assert.NotNull(GameObject.Find("tip(Clone)"));
        Game.Tap(scene.map.stations[9].transform.position);
        Assert.False(scene.map.mapIsOpen);
        Assert.Equal("10", GameObject.Find("cash_machine").GetComponent<Text>().text);
        Assert.Equal(1, Game.Heard("hp - Dear passengers Pay the fare - ru"));
        // Seed 1 pays by card, so the card terminal follows 1.5 s later.
        Player.Wait(1.5f);
        Assert.NotNull(GameObject.Find("card terminal(Clone)"));
    }

    [Fact]
    public void SpanishLinesFollowTheStationGrouping()
    {
        Game.ToStationQuestion("sound_is_on=1;currentLanguage=es");
        Assert.Equal(1, Game.Heard("hp - Pepa! This passenger wants to buy a ticket to the_F"));
        Assert.Equal(1, Game.Heard("dh - ___Fire station - es"));
        Assert.Equal(1, Game.Heard("hp - Let's find on the map a railway station_F"));
        Assert.Equal(1, Game.Heard("hp - ___Fire station - es"));
        // No line resolves to a clip named (none).
        Assert.Equal(0, Game.Heard("(none)"));
    }

    [Fact]
    public void DraggedChangeCountsTooMuchTakenBackAndExact()
    {
        Game.ToPayment(seed: 2);
        Assert.Equal("0 < 8", Game.MoneyText());
        // Seed 2 needs change of 8. The five gives 5 < 8; laying the ten and moving it on the
        // table gives 5+10=15 > 8 and the "too much" line.
        Game.Drag(Game.Money(5).transform.position, new Vector2(-2, 0));
        Assert.Equal("5 < 8", Game.MoneyText());
        GameObject ten = Game.Money(10);
        Vector2 home = ten.transform.position;
        Game.Drag(home, new Vector2(2, 0));
        Game.Drag(new Vector2(2, 0), new Vector2(2.5f, 0.5f));
        Assert.Equal("15 > 8", Game.MoneyText());
        Assert.Equal(1, Game.Heard("hp - It's too much! - ru"));
        // Dragging the ten off to (6, 3) returns it to where it lay and lowers the total back to
        // 5. Then 5+2+1 makes 8 = 8.
        Game.Drag(new Vector2(2.5f, 0.5f), new Vector2(6, 3));
        Assert.Equal("5 < 8", Game.MoneyText());
        Assert.Equal(home, (Vector2)ten.transform.position);
        Game.Drag(Game.Money(2).transform.position, new Vector2(-1, -0.5f));
        Game.Drag(Game.Money(1).transform.position, new Vector2(0.5f, 0.5f));
        Assert.Equal("8 = 8", Game.MoneyText());
        Player.Wait(6);
        Assert.Single(SeatsInWagons.tickets);
    }

    [Fact]
    public void TappedChangeForJuniorsFillsTheSlotsAndPays()
    {
        var scene = Game.ToStationQuestion("sound_is_on=1;age_category=2", seed: 7);
        // For age_category 2 the map opens by itself within 3.5 s, with no tap on it.
        Player.Wait(3.5f);
        Assert.True(scene.map.mapIsOpen);
        Game.Tap(scene.map.stations[scene.stationNumber].transform.position);
        Player.Wait(3);
        Assert.Equal("0 < 19", Game.MoneyText());
        // Each tap sends the coin onto the slot named after its value: 10+5+2+2=19. The second 2
        // is the other coin, because Money skips the one already on the table.
        foreach (var (value, slot) in new[] { (10, "10"), (5, "5"), (2, "2"), (2, "2") })
        {
            Vector2 target = GameObject.Find(slot).transform.position;
            GameObject money = Game.Money(value);
            Game.Tap(money.transform.position);
            Assert.Equal(target, (Vector2)money.transform.position);
        }
        Assert.Equal("19 = 19", Game.MoneyText());
        Player.Wait(6);
        Assert.Single(SeatsInWagons.tickets);
    }

    [Fact]
    public void ChangeBreakdownWithoutTensUsesAOne()
    {
        Game.ToPayment("sound_is_on=1;age_category=2", seed: 2);
        int[] laid = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<MoneyController>() != null)
            .Select(g => g.GetComponent<MoneyController>().moneyValue).OrderBy(v => v).ToArray();
        // For juniors, change of 8 is laid out as 5+2+1, with no ten.
        Assert.Equal(new[] { 1, 2, 5 }, laid);
    }

    [Fact]
    public void CardPinWrongShowsErrorForTwoSecondsThenRightPays()
    {
        Game.ToPayment(seed: 1);
        var card = Game.Find<CardPayment2>();
        string pin = card.pinOnTableText.text;
        // This enters the right PIN with its first digit changed: 9 becomes 1, any other digit
        // becomes 9.
        foreach (char d in (pin[0] == '9' ? "1" : "9") + pin.Substring(1)) Player.Press(d - '0');
        Assert.Equal("error", card.cardText.text);
        // A digit pressed while "error" shows has no effect: the text stays until about 2 s have
        // passed and then clears to empty.
        Player.Press(pin[0] - '0');
        Player.Wait(1.9f);
        Assert.Equal("error", card.cardText.text);
        Player.Wait(0.2f);
        Assert.Equal("", card.cardText.text);
        foreach (char d in pin) Player.Press(d - '0');
        Assert.Equal(pin, card.cardText.text);
        Player.Wait(6);
        Assert.Single(SeatsInWagons.tickets);
    }

    [Fact]
    public void NothingToPaySaysSoAndIssuesTheTicket()
    {
        // Seed 13 owes nothing, so neither the card terminal nor the money panel opens, and the
        // ticket comes within 3 s.
        Game.ToPayment(seed: 13);
        Assert.Equal(1, Game.Heard("dh - The passenger paid without change - ru"));
        Assert.Null(GameObject.Find("card terminal(Clone)"));
        Assert.Null(GameObject.Find("money panel(Clone)"));
        Player.Wait(3);
        Assert.Single(SeatsInWagons.tickets);
    }

    [Fact]
    public void TicketIsAnnouncedFliesToTheHandIsSavedAndTheNextPassengerComes()
    {
        var scene = Game.ToPayment(seed: 13);
        GameObject pas = GameObject.FindWithTag("Pas");
        int type = pas.GetComponent<PassengerController>().type;
        Player.Wait(3);
        Assert.Equal(1, Game.Heard("hp - Dear passengers. Your ticket to ___ - ru"));
        Assert.Equal(1, Game.Heard("hp - ___yellow___ - ru"));
        Assert.Equal(1, Game.Heard("hp - ___railway wagon - ru"));
        Player.Wait(1.6f);
        // The yellow ticket ends up in the passenger's hand, and the passenger's type and ticket
        // and station 3 are stored in the shared lists.
        Assert.Equal("ticket yellow", pas.transform.Find("Telo/Ruka_1/ticket").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new[] { type }, SeatsInWagons.passengers);
        Assert.Equal(new[] { 3 }, SeatsInWagons.tickets);
        Assert.Equal(new[] { 3 }, SeatsInWagons.stations);
        Player.Wait(6);
        // Within 6 s more the passenger object is gone, and the next one has a different type.
        Assert.True(pas == null);
        Assert.NotEqual(type, GameObject.FindWithTag("Pas").GetComponent<PassengerController>().type);
        Assert.Equal(5, scene.passengers_list.Count);
    }

    [Fact]
    public void NextPassengersNeverRepeatStationOrPaymentAndGetThreeTicketsOfEachColour()
    {
        Game.Start("scene1");
        Player.Wait(0.1f);
        var scene = Game.Find<Scene1Controller>();
        // Appending the first five again lengthens the list for the twelve spawns below.
        scene.passengers_list.AddRange(scene.passengers_list.Take(5).ToList());
        // -1 and 0 are the values the first spawn is compared with.
        int station = -1, payment = 0;
        var colours = new int[4];
        for (int i = 0; i < 12; i++)
        {
            scene.SpawnNextCharacter();
            Assert.NotEqual(station, scene.stationNumber);
            Assert.NotEqual(payment, SeatsInWagons.previousPaymentType);
            station = scene.stationNumber;
            payment = SeatsInWagons.previousPaymentType;
            // Twelve spawns must give three tickets of each of the four colours.
            colours[scene.ticketType]++;
        }
        Assert.Equal(new[] { 3, 3, 3, 3 }, colours);
    }

    [Fact]
    public void ClockCountsDownAnnouncesMinutesAlarmsAndEndsTheRound()
    {
        var scene = Game.ToStationQuestion();
        // 16+184 = 200 s into the round. The fill is 200/240, which implies a 240 s round, and the
        // arrow is at -300°, or 1.5° per second. By then both the 3-minute and the 1-minute
        // announcements have played.
        Player.Wait(184);
        Assert.Equal(200f / 240, scene.clockFillArea.fillAmount, 2);
        Assert.Equal(-300, scene.clockArrow.transform.localRotation.eulerAngles.z, 0);
        Assert.Equal(2, Game.Heard("dh - Departure is in ___ - ru"));
        Assert.Equal(1, Game.Heard("dh - ___ 3 ___ - ru"));
        Assert.Equal(1, Game.Heard("dh - ___minutes - ru"));
        Assert.Equal(1, Game.Heard("dh - ___1___ - ru"));
        Assert.Equal(1, Game.Heard("dh - ___minute - ru"));
        // Under a minute has no number clip, so nothing is announced.
        Sound_1.instance.Sound30(58);
        Assert.Equal(2, Game.Heard("dh - Departure is in ___ - ru"));
        Assert.False(scene.clockAnim.isPlaying);
        // The alarm animation starts in the last 40 s and stops once the round has run out.
        Player.Wait(15);
        Assert.True(scene.clockAnim.isPlaying);
        Player.Wait(30);
        Assert.False(scene.clockAnim.isPlaying);

        Game.FindStation(scene);
        foreach (char d in Game.Find<CardPayment2>().pinOnTableText.text) Player.Press(d - '0');
        // After the round ends, the current passenger still pays. Then the gate line, the
        // interstitial ad and the load of scene2 follow.
        Player.Wait(15);
        Assert.Equal(1, Game.Heard("dh - Dear passengers go through the gate - ru"));
        Assert.Equal(1, Game.Said("ad: interstitial shown"));
        Assert.True(Game.Loaded("scene2"));
    }

    [Fact]
    public void TrainWhistlesAfterArrivalFourSmallThenBigWithSmoke()
    {
        Game.Start("scene1");
        Player.Wait(1);
        // At 1 s the train has not arrived, so this tap plays nothing.
        Game.Tap(Train);
        Assert.Equal(0, Game.Heard("small gudok"));
        Player.Wait(11);
        // By 12 s the opening has sent one puff of smoke.
        Assert.Single(Game.All("smoke(Clone)"));
        for (int i = 0; i < 5; i++)
        {
            Game.Tap(Train);
            Player.Wait(1);
        }
        // Five taps a second apart give four small whistles and then a big one, with its own
        // smoke: two big whistles and two puffs in all.
        Assert.Equal(4, Game.Heard("small gudok"));
        Assert.Equal(2, Game.Heard("big gudok"));
        Assert.Equal(2, Game.All("smoke(Clone)").Length);
    }

    [Fact]
    public void WhistleLocksForASecondAndIsIgnoredWithTheMapOpenOrDuringPayment()
    {
        var scene = Game.ToStationQuestion();
        Game.Tap(Train);
        // The second tap falls inside the one-second lock and is dropped.
        Game.Tap(Train);
        Assert.Equal(1, Game.Heard("small gudok"));
        Player.Wait(1);
        Game.Tap(GameObject.Find("map").transform.position);
        // This tap is made with the map open, and the one below during payment; neither adds a
        // whistle.
        Game.Tap(Train);
        Game.Tap(scene.map.stations[scene.stationNumber].transform.position);
        Player.Wait(3);
        Game.Tap(Train);
        Assert.Equal(1, Game.Heard("small gudok"));
    }
}
