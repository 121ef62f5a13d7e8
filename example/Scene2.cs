// scene2, the platform: what the scripts look up, as the engine would load it.
using UnityEngine;

/// <summary>
/// Builds the platform: four coloured carriages, seven passenger and head prefabs, the hint and the
/// clips.
/// </summary>
static class Scene2
{
    public static void Build()
    {
        Make.MainCamera(Make.Obj("Main Camera", 0, 0));
        Make.Obj("Sound_2", 0, 0).AddComponent<Sound_2>();

        var scene = Make.Obj("Scene2Controller", 0, 0).AddComponent<Scene2Controller>();
        GameObject train = Make.Obj("train", 0, 1);
        Make.Sprite(train, "train");
        scene.trainAnim = train.AddComponent<Animation>();
        // Four carriages side by side, red, blue, green, yellow from the left, x from -8.3 to 8.3.
        for (int type = 0; type < 4; type++)
        {
            // Carriage centres fall at -6.3, -2.1, 2.1 and 6.3; windows stand 1.2 either side of
            // the centre, so carriage 0's windows are at -7.5, -6.3 and -5.1.
            float x = -6.3f + 4.2f * type;
            GameObject wagon = Make.Obj("carriage " + Scene1.Colours[type], x, 1, train.transform);
            Make.Sprite(wagon, "carriage " + Scene1.Colours[type]);
            Make.Box(wagon, 4, 2.5f, "wagon");
            var wagonType = wagon.AddComponent<WagonType>();
            // WagonType.type is the colour index, the same number as a ticket's type.
            wagonType.type = type;
            wagonType.windows = new Transform[3];
            for (int w = 0; w < 3; w++)
                wagonType.windows[w] = Make.Obj("window " + (w + 1), x - 1.2f + 1.2f * w, 1.5f, wagon.transform).transform;
        }

        scene.passengers = new GameObject[7];
        scene.passengersHeads = new GameObject[7];
        for (int type = 0; type < 7; type++)
        {
            scene.passengers[type] = Make.Prefab("passenger " + type);
            Make.Sprite(scene.passengers[type], "passenger " + type);
            Make.Box(scene.passengers[type], 1.2f, 2, "Pas");
            // pasType is the index of this passenger's head in passengersHeads.
            scene.passengers[type].AddComponent<PasController>().pasType = type;
            scene.passengersHeads[type] = Make.Prefab("head " + type);
            Make.Sprite(scene.passengersHeads[type], "head " + type);
        }
        // Up to 12 passengers in a row below the carriages, 1.5 apart: x from -8.25 to 8.25.
        scene.startSpawnPos = new Vector2(-8.25f, -3.5f);
        scene.spawnDistance = 1.5f;

        scene.tip_icons = new Sprite[4];
        for (int i = 0; i < 4; i++)
            scene.tip_icons[i] = Make.Art("ticket " + Scene1.Colours[i]);
        scene.tip = Make.Tip("tip", 1.5f);

        scene.take_animal = Make.Clip("take passenger", 0.5f);
        scene.bubble = Make.Clip("bubble", 0.3f);
        scene.sit_wagon = Make.Clip("sit in carriage", 0.5f);
        scene.train_start = Make.Clip("train start", 3);
        scene.train_stop = Make.Clip("train stop", 2);
    }
}
