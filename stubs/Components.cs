// Stand-in for the Unity engine's built-in components: renderers, UI, camera, animation, particles,
// 2D colliders and physics queries, audio. Nothing is drawn: each keeps its values for the host to
// show, and sounds are printed.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material { public Vector2 mainTextureOffset; }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
        public string sortingLayerName = "Default";
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        // Screen coordinates equal world coordinates.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, transform.position.z); }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        public string clip;
        public bool isPlaying { get; private set; }
        public void Play(string animation) { clip = animation; isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class ParticleSystem : Component
    {
        const float duration = 2f;
        float playingUntil = -1;
        void Awake() { Play(); }
        public void Play() { playingUntil = Time.time + duration; }
        public bool isPlaying { get { return Time.time < playingUntil; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 Center { get { return (Vector2)transform.position + offset; } }
        internal virtual bool OverlapPoint(Vector2 p) { return false; }
        internal virtual bool Touches(Collider2D other) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool OverlapPoint(Vector2 p)
        {
            return System.Math.Abs(p.x - Center.x) <= size.x / 2 && System.Math.Abs(p.y - Center.y) <= size.y / 2;
        }

        internal override bool Touches(Collider2D other)
        {
            if (other is CircleCollider2D) return other.Touches(this);
            var box = other as BoxCollider2D;
            return box != null && System.Math.Abs(box.Center.x - Center.x) <= (size.x + box.size.x) / 2
                && System.Math.Abs(box.Center.y - Center.y) <= (size.y + box.size.y) / 2;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool OverlapPoint(Vector2 p)
        {
            Vector2 d = p - Center;
            return d.x * d.x + d.y * d.y <= radius * radius;
        }

        internal override bool Touches(Collider2D other)
        {
            if (other is CircleCollider2D c)
            {
                Vector2 d = c.Center - Center;
                return d.x * d.x + d.y * d.y <= (radius + c.radius) * (radius + c.radius);
            }
            var box = other as BoxCollider2D;
            if (box == null) return false;
            float nx = System.Math.Max(box.Center.x - box.size.x / 2, System.Math.Min(Center.x, box.Center.x + box.size.x / 2));
            float ny = System.Math.Max(box.Center.y - box.size.y / 2, System.Math.Min(Center.y, box.Center.y + box.size.y / 2));
            return OverlapPoint(new Vector2(nx, ny));
        }
    }

    public static class Physics2D
    {
        // The collider nearest the camera (lowest z) comes first; among equals, the one made last.
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            return Engine.Colliders().Where(c => c.OverlapPoint(point)).Reverse()
                .OrderBy(c => c.transform.position.z).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).FirstOrDefault(); }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        // The clip of a WAV file: its length is the data chunk's size over the header's byte rate.
        internal static AudioClip FromWav(string name, string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.ReadBytes(12);
                int byteRate = 1;
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "data") return new AudioClip { name = name, length = (float)size / byteRate };
                    byte[] chunk = reader.ReadBytes(size);
                    if (id == "fmt ") byteRate = System.BitConverter.ToInt32(chunk, 8);
                }
                return new AudioClip { name = name, length = 0 };
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        void Awake() { if (playOnAwake && clip != null) Play(); }

        public void Play()
        {
            isPlaying = true;
            Engine.Log("sound: " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : "") + (volume == 0 ? " (volume 0)" : ""));
        }

        public void Stop() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Engine.Log("sound: " + (clip == null ? "(none)" : clip.name));
        }
    }

    public static class AudioListener { public static bool pause; }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount;
    }
}
