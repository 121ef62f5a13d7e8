// scene1, the ticket office: what the scripts look up, as the engine would load it.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills each script's fields with its objects before the engine first updates the scene; Stations
/// and Colours are also read by the other scenes' builders.
/// </summary>
static class Scene1
{
    /// <summary>
    /// A station's index is its number everywhere: the big map's stations, tip_icons and scene4's
    /// stations_icons are all built in this order, and MapController compares that index with
    /// stationNumber.
    /// </summary>
    public static readonly string[] Stations = { "Amusement park", "School and kindergarten", "Science Lab", "Farm", "Aquapark", "Port",
        "Supermarket", "Airport", "Zoo", "Fire station", "Chocolate Factory", "Merry Forest" };
    /// <summary>
    /// A colour's index is its ticket type here and its carriage type in scene2.
    /// </summary>
    public static readonly string[] Colours = { "red", "blue", "green", "yellow" };

    public static void Build()
    {
        // Sound_1 comes first, so that its Start reads the settings before the others' Start.
        var sound = Make.Obj("Sound_1", 0, 0).AddComponent<Sound_1>();
        // Sound_1's own source does not start by itself; the ambience loops on a separate source.
        sound.gameObject.AddComponent<AudioSource>().playOnAwake = false;
        sound.bg_sound = Make.Obj("bg_sound", 0, 0).AddComponent<AudioSource>();
        sound.bg_sound.clip = Make.Clip("station ambience", 10);
        sound.bg_sound.loop = true;

        GameObject cam = Make.Obj("Main Camera", 0, 0);
        Make.MainCamera(cam);
        // Scene1Controller sits on the object named "Main Camera" because MapController and
        // PassengerController look it up with GameObject.Find by that name.
        var scene = cam.AddComponent<Scene1Controller>();

        GameObject train = Make.Obj("train", 0, 4);
        Make.Sprite(train, "train");
        // The 16 by 1.5 collider makes the whole train touchable.
        Make.Box(train, 16, 1.5f);
        train.AddComponent<Animation>();
        var gudok = train.AddComponent<TrainGudok>();
        gudok.SmokeParticle = Make.Prefab("smoke").AddComponent<ParticleSystem>();
        gudok.small_gudok = Make.Clip("small gudok");
        gudok.big_gudok = Make.Clip("big gudok", 2);
        // Obj parents first and then sets the world point, so the chimney stands at world (-6, 5),
        // one unit above the train's (0, 4).
        gudok.big_gudok_pos = Make.Obj("chimney", -6, 5, train.transform).transform;
        train.AddComponent<ArrivalClip>();

        GameObject cashier = Make.Obj("cashier", 3, -0.5f);
        Make.Sprite(cashier, "cashier");
        cashier.AddComponent<Animator>();
        scene.peppaContr = cashier.AddComponent<PeppaController>();
        // The cashier and the scene controller hold each other, so each can call the other.
        scene.peppaContr.sc1Contr = scene;

        GameObject cloud = Make.Obj("cloud", 0, 3);
        Make.Sprite(cloud, "cloud");
        cloud.AddComponent<Cloud>();

        scene.map = BuildMap();
        scene.tip_icons = new Sprite[Stations.Length];
        for (int i = 0; i < Stations.Length; i++)
            scene.tip_icons[i] = Make.Art(Stations[i]);
        // The hint's icon child stands 0.2 above the bubble.
        scene.tip = Make.Tip("tip", 0.2f);

        GameObject clock = Make.Obj("clock", -7.5f, 1.5f);
        Make.Sprite(clock, "clock face");
        scene.clockAnim = clock.AddComponent<Animation>();
        // The fill and the hand share the clock's point, so both lie on its face.
        scene.clockFillArea = Make.Obj("clock_fill", -7.5f, 1.5f, clock.transform).AddComponent<Image>();
        scene.clockArrow = Make.Obj("clock_arrow", -7.5f, 1.5f, clock.transform);
        Make.Sprite(scene.clockArrow, "clock hand");
        scene.clock_beep = Make.Clip("clock beep");
        scene.time = 240;
        scene.clockAlarmTime = 30;
        scene.train_stop = Make.Clip("train stop", 2);

        // One array is shared by all four tickets; each ticket's ticketType picks its own sprite
        // from it.
        var ticketIcons = new Sprite[Colours.Length];
        for (int i = 0; i < Colours.Length; i++)
            ticketIcons[i] = Make.Art("ticket " + Colours[i]);
        scene.tickets = new GameObject[Colours.Length];
        for (int i = 0; i < Colours.Length; i++)
        {
            // The prefab at index i is the ticket of colour i, matching its ticketType.
            scene.tickets[i] = Make.Prefab("ticket " + Colours[i]);
            Make.Sprite(scene.tickets[i], "ticket " + Colours[i]);
            var ticket = scene.tickets[i].AddComponent<Ticket>();
            ticket.ticketType = i;
            ticket.ticket_icons = ticketIcons;
        }

        // Passengers appear at x -11 and walk along y -1.5 to the counter at x -1.5, then leave to
        // x 11.
        scene.spawnPos = new Vector2(-11, -1.5f);
        // Seven passenger kinds, types 0 to 6; scene2 and scene4 also build seven heads in this
        // order.
        for (int type = 0; type < 7; type++)
            scene.passengers_list.Add(Passenger(type));

        // Panel 1 takes money, 2 and 3 are card terminals (the ones Player.Press finds), and 4 is
        // the junior money panel.
        scene.paymentPanel_1 = MoneyPanel();
        scene.paymentPanel_2 = CardPanel("card terminal");
        scene.paymentPanel_3 = CardPanel("card terminal junior");
        scene.paymentPanel_4 = MoneyPanelJunior();
    }

    static MapController BuildMap()
    {
        GameObject mapObj = Make.Obj("map", 7.5f, 1.5f);
        Make.Sprite(mapObj, "map");
        Make.Box(mapObj, 2, 1.5f, "map");
        var map = mapObj.AddComponent<MapController>();
        // The cash machine text is not parented to the map, so it stays shown while the big map is
        // hidden.
        map.cashMachineText = Make.Obj("cash_machine", 1.5f, 0.8f).AddComponent<Text>();
        // The big map: a 4 x 3 grid of stations, apart from the train, the small map and the clock.
        map.bigMap = Make.Obj("big_map", 0, 0);
        Make.Sprite(map.bigMap, "big map");
        map.stations = new GameObject[Stations.Length];
        for (int i = 0; i < Stations.Length; i++)
        {
            // Column i % 4 gives x -4.5, -1.5, 1.5 or 4.5 and row i / 4 gives y 2, 0 or -2;
            // station 6 lands at (1.5, 0).
            map.stations[i] = Make.Obj(Stations[i], -4.5f + 3 * (i % 4), 2 - 2 * (i / 4), map.bigMap.transform);
            Make.Sprite(map.stations[i], Stations[i]);
            // Each station needs a collider, because MapController finds the tapped station with
            // Physics2D.OverlapPointAll.
            Make.Box(map.stations[i], 1.2f, 1);
        }
        // The big map stays hidden until MapController.ClickTeMap opens it.
        map.bigMap.SetActive(false);
        return map;
    }

    static GameObject Passenger(int type)
    {
        GameObject pas = Make.Prefab("passenger " + type);
        pas.tag = "Pas";
        Make.Sprite(pas, "passenger " + type);
        var contr = pas.AddComponent<PassengerController>();
        contr.type = type;
        contr.counterPos = new Vector2(-1.5f, -1.5f);
        contr.exitPos = new Vector2(11, -1.5f);
        GameObject telo = Make.Obj("Telo", 0, 0, pas.transform);
        GameObject ruka = Make.Obj("Ruka_1", 0.5f, 0, telo.transform);
        // The ticket in the hand has no sprite until a script sets one, so Look does not list it.
        Make.Obj("ticket", 0.5f, 0.2f, ruka.transform).AddComponent<SpriteRenderer>();
        return pas;
    }

    // Panels are made at (0, -1.2): positions below are where their parts stand then, less that.
    static GameObject MoneyPanel()
    {
        GameObject panel = Make.Prefab("money panel");
        var pay = panel.AddComponent<MoneyPayment>();
        MoneyText(panel, out pay.moneyText, out pay.MoneyTextPanel);
        pay.billCount = new[] { Make.Clip("bill 1"), Make.Clip("bill 2"), Make.Clip("bill 3") };
        pay.coinDrop = new[] { Make.Clip("coin 1"), Make.Clip("coin 2"), Make.Clip("coin 3") };
        GameObject table = Make.Obj("money_table", 0, 1.2f, panel.transform);
        Make.Sprite(table, "counter");
        Make.Box(table, 6, 2, "money_table");
        // Two each of 10, 5, 2 and 1, in a row from x -7 to 7, two apart.
        int[] values = { 10, 10, 5, 5, 2, 2, 1, 1 };
        for (int i = 0; i < values.Length; i++)
            Money(panel, values[i], -7 + 2 * i, -2.8f);
        return panel;
    }

    static GameObject MoneyPanelJunior()
    {
        GameObject panel = Make.Prefab("money panel junior");
        var pay = panel.AddComponent<MoneyPayment2Plus>();
        MoneyText(panel, out pay.moneyText, out pay.MoneyTextPanel);
        pay.billCount = new[] { Make.Clip("bill 1"), Make.Clip("bill 2") };
        pay.coinDrop = new[] { Make.Clip("coin 1"), Make.Clip("coin 2") };
        GameObject table = Make.Obj("money_table", 0, 1.2f, panel.transform);
        Make.Sprite(table, "counter");
        // The change from 20 for a fare of 1 to 12 takes at most one 10, one 5, two 2s and one 1.
        pay.ten = JuniorMoney(panel, 10, 1, -6, out pay.ten_shadow);
        // The counts are 1, 1, 2 and 1; the second 2 stands at x 0, so the 1 starts at x 2 and
        // nothing overlaps.
        pay.five = JuniorMoney(panel, 5, 1, -4, out pay.five_shadow);
        pay.two = JuniorMoney(panel, 2, 2, -2, out pay.two_shadow);
        pay.one = JuniorMoney(panel, 1, 1, 2, out pay.one_shadow);
        return panel;
    }

    static GameObject[] JuniorMoney(GameObject panel, int value, int count, float x, out GameObject[] shadows)
    {
        var items = new GameObject[count];
        shadows = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = Money(panel, value, x + 2 * i, -2.8f);
            // Each piece and its shadow start hidden, for MoneyPayment2Plus to show.
            items[i].SetActive(false);
            // The shadow's y is 2 less the value over 5, as a float: 10 gives 0, 5 gives 1, 2
            // gives 1.6 and 1 gives 1.8; the two 2s' shadows stand at x 5 and 6.5.
            shadows[i] = Make.Obj(value + " shadow", 5 + 1.5f * i, 2 - value / 5f, panel.transform);
            Make.Sprite(shadows[i], "shadow of " + value);
            shadows[i].SetActive(false);
            // The label object carries no component and is named after the value only.
            Make.Obj("" + value, x + 2 * i, 1.2f, panel.transform);
        }
        return items;
    }

    static GameObject Money(GameObject panel, int value, float x, float y)
    {
        // Values under 5 are coins, the others notes.
        GameObject money = Make.Obj((value < 5 ? "coin " : "note ") + value, x, y, panel.transform);
        Make.Sprite(money, (value < 5 ? "coin " : "note ") + value);
        Make.Box(money, 1, 1, "money");
        money.AddComponent<MoneyController>().moneyValue = value;
        return money;
    }

    static void MoneyText(GameObject panel, out Text text, out SpriteRenderer textPanel)
    {
        GameObject screen = Make.Obj("money_text", 0, 3.2f, panel.transform);
        textPanel = Make.Sprite(screen, "money screen");
        // The screen object carries both the sprite and the text.
        text = screen.AddComponent<Text>();
    }

    static GameObject CardPanel(string name)
    {
        GameObject panel = Make.Prefab(name);
        var card = panel.AddComponent<CardPayment2>();
        GameObject screen = Make.Obj("card_text", 0, 2.2f, panel.transform);
        card.cardTextBg = screen.AddComponent<Image>();
        // The digits are a child of the screen background, at the same point.
        card.cardText = Make.Obj("card_digits", 0, 2.2f, screen.transform).AddComponent<Text>();
        card.pinOnTableText = Make.Obj("pin_on_table", -4, 0, panel.transform).AddComponent<Text>();
        card.button_sound = Make.Clip("terminal button", 0.2f);
        return panel;
    }
}

/// <summary>
/// The train's arrival clip in scene1: the event at its end tells TrainGudok the train has arrived.
/// </summary>
public class ArrivalClip : MonoBehaviour
{
    /// <summary>
    /// Seconds until ClipEnds runs.
    /// </summary>
    public float length = 5f;

    void Start()
    {
        GetComponent<Animation>().Play("train_arrive");
        // The arrival is signalled by a timed Invoke rather than by an event inside the clip.
        Invoke("ClipEnds", length);
    }

    void ClipEnds()
    {
        // TrainGudok must sit on the same object; scene1 adds it to the train.
        GetComponent<TrainGudok>().TrainHadArrived();
    }
}
