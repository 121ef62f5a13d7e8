// scene4, a stop: what the scripts look up, as the engine would load it.
using UnityEngine;

static class Scene4
{
    public static void Build()
    {
        Make.MainCamera(Make.Obj("Main Camera", 0, 0));
        Make.Obj("Sound_4", 0, 0).AddComponent<Sound_4>();

        var scene = Make.Obj("Scene4Controller", 0, 0).AddComponent<Scene4Controller>();
        // All three backgrounds start hidden; Scene4Controller picks which one to show.
        scene.backgrounds = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            scene.backgrounds[i] = Make.Obj("background " + (i + 1), 0, 0);
            Make.Sprite(scene.backgrounds[i], "station background " + (i + 1));
            scene.backgrounds[i].SetActive(false);
        }

        GameObject train = Make.Obj("train", 0, 1);
        Make.Sprite(train, "train");
        scene.trainAnim = train.AddComponent<Animation>();
        // Four carriages of three windows in a row, 1.5 apart: x from -8.25 to 8.25.
        scene.wagons_windows = new GameObject[12];
        // Window i stands at -8.25 + 1.5 i, so window 0 is at -8.25 and window 11 at 8.25, all
        // children of the train.
        for (int i = 0; i < 12; i++)
            scene.wagons_windows[i] = Make.Obj("window " + i, -8.25f + 1.5f * i, 0.5f, train.transform);

        // Below the windows (y -4.5 to -2.5), wide enough for a drop under any window.
        GameObject platform = Make.Obj("platform", 0, -3.5f);
        Make.Sprite(platform, "platform");
        // The 18-wide platform is tagged "platform".
        Make.Box(platform, 18, 2, "platform");

        scene.passengersHeads = new GameObject[7];
        scene.passengers = new GameObject[7];
        for (int type = 0; type < 7; type++)
        {
            scene.passengersHeads[type] = Make.Prefab("head " + type);
            Make.Sprite(scene.passengersHeads[type], "head " + type);
            // Heads are tagged "face", and FaceController.type is the index of the passenger that
            // takes its place.
            Make.Box(scene.passengersHeads[type], 1.2f, 1.2f, "face");
            scene.passengersHeads[type].AddComponent<FaceController>().type = type;
            scene.passengers[type] = Make.Prefab("passenger " + type);
            Make.Sprite(scene.passengers[type], "passenger " + type);
            scene.passengers[type].AddComponent<Animator>();
            // passengers[i] is the kind whose head is passengersHeads[i].
            scene.passengers[type].AddComponent<Pas4Controller>();
        }

        GameObject icon = Make.Obj("station_icon", 7.5f, 3.8f);
        scene.station_icon = Make.Sprite(icon, "station");
        Make.Box(icon, 2, 1.5f);
        // The station icon is touchable and carries StationIcon; stations_icons follows Stations,
        // so a station number picks its sprite.
        icon.AddComponent<StationIcon>();
        scene.stations_icons = new Sprite[Scene1.Stations.Length];
        for (int i = 0; i < Scene1.Stations.Length; i++)
            scene.stations_icons[i] = Make.Art(Scene1.Stations[i]);

        // The two hints differ only in their names and icon heights, 1.5 and 1.
        scene.tip = Make.Tip("scene4_tip", 1.5f);
        scene.tip2 = Make.Tip("tip_icon", 1);

        scene.take_animal = Make.Clip("take passenger", 0.5f);
        scene.bubble = Make.Clip("bubble", 0.3f);
        scene.sit_wagon = Make.Clip("sit in carriage", 0.5f);
        scene.egey = Make.Clip("egey", 1);
        scene.train_start = Make.Clip("train start", 3);
        scene.train_stop = Make.Clip("train stop", 2);
    }
}
