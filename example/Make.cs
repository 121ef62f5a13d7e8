// The engine's part in building scenes: objects, placeholders for the art and the inspector's clips.
using UnityEngine;

static class Make
{
    /// <summary>An object at world point (x, y), under parent when one is given.</summary>
    public static GameObject Obj(string name, float x, float y, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A prefab: kept out of the scene until Instantiate copies it.</summary>
    public static GameObject Prefab(string name)
    {
        return Engine.NewPrefab(name);
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, string tag = null)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        if (tag != null) go.tag = tag;
        return box;
    }

    /// <summary>A blank placeholder sprite named after what it shows, drawn on the object.</summary>
    public static SpriteRenderer Sprite(GameObject go, string spriteName)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Art(spriteName);
        return renderer;
    }

    public static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>A silent placeholder for a clip set in the inspector.</summary>
    public static AudioClip Clip(string name, float seconds = 1f)
    {
        return AudioClip.Create(name, (int)(8000 * seconds), 1, 8000, false);
    }

    /// <summary>A hint bubble prefab; child 0 shows the icon that the scripts set on it.</summary>
    public static GameObject Tip(string name, float iconHeight)
    {
        GameObject tip = Prefab(name);
        Sprite(tip, "speech bubble");
        Sprite(Obj("icon", 0, iconHeight, tip.transform), "icon");
        return tip;
    }

    public static Camera MainCamera(GameObject go)
    {
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }
}
