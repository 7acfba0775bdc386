// Stand-in for the Unity engine: camera, 2D physics ray test, GUI elements and immediate GUI,
// renderers, audio that prints what it plays, assets, Resources, PlayerPrefs and Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => Engine.ActiveObjects().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public float aspect => Screen.width / (float)Screen.height;

        /// <summary>
        /// Always maps as an orthographic camera and ignores rotation and the orthographic setting,
        /// whereas Unity follows the camera's actual projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                               ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest active box collider under the ray's x and y.</summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance)
        {
            // Only enabled box colliders are tested, unrotated and without offset, and distance is
            // ignored. Unity tests every 2D collider type and limits the ray to that distance.
            var hit = Engine.ActiveObjects().SelectMany(o => o.mComponents.OfType<BoxCollider2D>()).Where(b => b.enabled)
                .Where(b =>
                {
                    Vector3 p = b.transform.position;
                    float w = b.size.x * b.transform.localScale.x / 2, h = b.size.y * b.transform.localScale.y / 2;
                    return ray.origin.x >= p.x - w && ray.origin.x < p.x + w && ray.origin.y >= p.y - h && ray.origin.y < p.y + h;
                })
                .OrderBy(b => b.transform.position.z).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }
    }

    public class GUIElement : Behaviour { }

    public class GUIText : GUIElement
    {
        public string text = "";
        public Color color = Color.white;
    }

    /// <summary>An image at a viewport position (transform.position) plus a pixel inset.</summary>
    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Rect pixelInset;

        public Rect ScreenRect
        {
            get
            {
                Vector3 p = transform.position;
                return new Rect(p.x * Screen.width + pixelInset.x, p.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
            }
        }

        public bool HitTest(Vector3 screenPosition) => enabled && gameObject.activeInHierarchy && ScreenRect.Contains(screenPosition);
    }

    /// <summary>Immediate GUI: each call is recorded for the host's screen print; a click in the
    /// frame's mouse-down presses a button or focuses a text field, and typed text replaces the
    /// focused field's text.</summary>
    public static class GUI
    {
        internal static int mControl, mFocused = -1;
        internal static string mstrTyped;

        static bool Clicked(Rect r) =>
            Input.GetMouseButtonDown(0) && r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));

        public static void DrawTexture(Rect position, Texture image) => Engine.GuiControls.Add(("texture", position, image ? image.name : ""));
        public static void Label(Rect position, string text) => Engine.GuiControls.Add(("label", position, text));

        public static bool Button(Rect position, string text)
        {
            Engine.GuiControls.Add(("button", position, text));
            mControl++;
            // Returns true on the frame the mouse goes down, whereas Unity's GUI.Button reports
            // the click on release.
            return Clicked(position);
        }

        public static string TextField(Rect position, string text)
        {
            int id = mControl++;
            if (Clicked(position)) mFocused = id;
            if (mFocused == id && mstrTyped != null) text = mstrTyped;
            Engine.GuiControls.Add(("textfield", position, text));
            return text;
        }
    }

    public class Renderer : Component
    {
        public Color color = Color.white;
    }

    public class SpriteRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports 0.5 s, whereas Unity gives the clip's real length.
        /// </summary>
        public float length = 0.5f;
    }

    /// <summary>Prints what it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public void Play() => Console.WriteLine("[audio] music plays: " + clip?.name);
        public void Pause() => Console.WriteLine("[audio] music paused");
        public void PlayOneShot(AudioClip sound) => Console.WriteLine("[audio] sound: " + sound?.name);
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads a file under Application.dataPath/Resources/, any extension.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store mStore;
        static string mstrPath;

        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != mstrPath)
                {
                    mstrPath = path;
                    mStore = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return mStore;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(mstrPath, JsonSerializer.Serialize(mStore));
        }

        public static int GetInt(string key) => Data.Ints.TryGetValue(key, out int v) ? v : 0;
        public static string GetString(string key) => Data.Strings.TryGetValue(key, out string v) ? v : "";
        /// <summary>
        /// Each set writes the whole store to disk at once, whereas Unity writes PlayerPrefs on
        /// Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value) { Data.Ints[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.Strings[key] = value; Save(); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string dataPath = "Assets";
        public static string persistentDataPath = "UserData/Persistent";

        /// <summary>Replaces the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestScene(name);

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            Engine.QuitRequested = true;
        }
    }
}
