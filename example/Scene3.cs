// scene3, the ride: what the scripts look up, as the engine would load it.
using UnityEngine;

static class Scene3
{
    public static void Build()
    {
        Camera cam = Make.MainCamera(Make.Obj("Main Camera", 0, 0));

        // The train object is its locomotive, x 0 to 8; the carriages trail to the left.
        GameObject train = Make.Obj("train", 4, 0);
        Make.Sprite(train, "train");
        var scene = train.AddComponent<Scene3Controller>();
        scene.bg_1 = Mesh("bg_1", 0, 5);
        scene.bg_rail_way = Mesh("bg_rail_way", 0, -1.5f);
        scene.bush = Mesh("bush", 0, -4);
        train.AddComponent<Animator>();
        var trainSound = train.AddComponent<AudioSource>();
        trainSound.clip = Make.Clip("train loop", 3);
        trainSound.loop = true;
        // A semaphore enters it at x 9 and, the train braking over 7.5, stops inside at about x 1.4.
        Make.Box(train, 8, 4).isTrigger = true;

        // Four carriages of three windows behind the locomotive, x from -15 to -1.8.
        scene.wagons_windows = new GameObject[12];
        for (int i = 0; i < 12; i++)
            scene.wagons_windows[i] = Make.Obj("window " + i, -15 + 1.2f * i, 0.5f, train.transform);
        scene.passengersHeads = new GameObject[7];
        for (int type = 0; type < 7; type++)
        {
            scene.passengersHeads[type] = Make.Prefab("head " + type);
            Make.Sprite(scene.passengersHeads[type], "head " + type);
        }

        scene.maxTrainSpeed = 10;
        scene.travelTime = 60;
        scene.semaphoresMinSpawnDelay = 3;
        scene.semaphoresMaxSpawnDelay = 8;
        scene.semaphorePrefab = Semaphore();
        scene.SmokeParticle = Make.Obj("smoke", 7, 2.5f, train.transform).AddComponent<ParticleSystem>();
        scene.gudokSound = Make.Clip("big gudok", 2);
        scene.train_start = Make.Clip("train start", 3);
        scene.train_stop = Make.Clip("train stop", 2);
        scene.train_loop = trainSound.clip;
        scene.green_light = Make.Clip("green light", 0.5f);
        scene.game_melody = Make.Obj("game_melody", 0, 0).AddComponent<AudioSource>();
        scene.game_melody.clip = Make.Clip("game_melody", 60);
        scene.game_melody.loop = true;

        GameObject dayNightObj = Make.Obj("DayNight", 0, 0);
        dayNightObj.AddComponent<Animation>();
        var dayNight = dayNightObj.AddComponent<DayNight>();
        // By day the sun stands where a night start puts the moon. The stand-in's Animation moves
        // nothing, so the moon stays here, clear of the semaphores' path, to be tapped at night.
        dayNight.sun = Body("sun", -10.31f, 9.3f);
        dayNight.moon = Body("moon", 10.31f, 9.3f);
        dayNight.moon.GetComponent<CircleCollider2D>().enabled = false;
        dayNight.trainLight = Make.Sprite(Make.Obj("train_light", 4, 0, train.transform), "train shadows");
        dayNight.nightShadow = Make.Sprite(Make.Obj("night_shadow", 0, 0), "night shadow");
        dayNight.cloud_1 = Cloud("cloud_1");
        dayNight.cloud_2 = Cloud("cloud_2");
        dayNight.color_day = Color.white;
        dayNight.color_night = new Color32(80, 90, 160, 255);
        dayNight.stars = Make.Obj("stars", 0, 8);
        Make.Sprite(dayNight.stars, "stars");
        dayNight.stars.SetActive(false);
        dayNight.cam = cam;
        dayNight.cam_color_day = new Color32(150, 210, 255, 255);
        dayNight.cam_color_night = new Color32(20, 30, 70, 255);
        cam.backgroundColor = dayNight.cam_color_day;
    }

    static GameObject Mesh(string name, float x, float y)
    {
        GameObject go = Make.Obj(name, x, y);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Body(string name, float x, float y)
    {
        GameObject go = Make.Obj(name, x, y);
        Make.Sprite(go, name);
        go.AddComponent<CircleCollider2D>().radius = 1;
        return go;
    }

    static SpriteRenderer Cloud(string name)
    {
        GameObject go = Make.Obj(name, 0, 10);
        go.AddComponent<Cloud>().isScene3 = true;
        return Make.Sprite(go, "cloud");
    }

    static GameObject Semaphore()
    {
        GameObject semaphore = Make.Prefab("semaphore");
        Make.Sprite(semaphore, "semaphore");
        // Its collider covers the post and the lamps; the train stops for it and taps turn it green.
        Make.Box(semaphore, 2, 4, "semaphore");
        var contr = semaphore.AddComponent<SemaphoreController>();
        contr.shadow = Make.Sprite(Make.Obj("shadow", 0.5f, -1.8f, semaphore.transform), "semaphore shadow");
        contr.DayColor = new Color(0, 0, 0, 0.5f);
        contr.NightColor = new Color(0, 0, 0, 0.2f);
        contr.lights = new GameObject[2];
        contr.lights[0] = Make.Obj("red", 0, 1.3f, semaphore.transform);
        Make.Sprite(contr.lights[0], "red light");
        contr.lights[1] = Make.Obj("green", 0, 0.7f, semaphore.transform);
        Make.Sprite(contr.lights[1], "green light");
        contr.lights[1].SetActive(false);
        return semaphore;
    }
}
