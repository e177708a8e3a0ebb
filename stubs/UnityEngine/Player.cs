// Stand-in for the rest of the UnityEngine surface that the game uses: Input, Camera, Screen,
// PlayerPrefs, Resources, audio, text meshes, Application, Handheld, Debug and the Inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public enum KeyCode { A = 97, S = 115 }

    /// <summary>
    /// One pointer (the game is made for phones: a press is one touch) and the keyboard. The
    /// example sets them; a press or a key counts as down for the frame that follows.
    /// </summary>
    public static class Input {
        static bool pressed, wasPressed;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => pressed ? 1 : 0;

        public static bool GetMouseButton(int button) => pressed;

        public static bool GetMouseButtonDown(int button) => pressed && !wasPressed;

        public static bool GetMouseButtonUp(int button) => !pressed && wasPressed;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void SetMouseButton(bool down) => pressed = down;

        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame() {
            wasPressed = pressed;
            keys.Clear();
        }
    }

    /// <summary>Maps screen to world one to one; z is the camera's z plus the given z.</summary>
    public class Camera : Component {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z + position.z);
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    /// <summary>A concrete orientation turns the screen; AutoRotation keeps the current one.</summary>
    public static class Screen {
        static ScreenOrientation current = ScreenOrientation.Portrait;

        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;

        public static ScreenOrientation orientation {
            get => current;
            set { if (value != ScreenOrientation.AutoRotation) current = value; }
        }
    }

    /// <summary>
    /// Kept in a text file, read at first use and written by Save: the file named by the
    /// environment variable PLAYERPREFS, else playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, object> Values {
            get {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                foreach (string[] f in File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')) : new string[0][]) {
                    values[f[0]] = f[1] == "int" ? int.Parse(f[2]) : f[2];
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;

        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
    }

    public class TextAsset : Object {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Loads the file Resources/name.* beside the program.</summary>
    public static class Resources {
        public static Object Load(string path, Type systemTypeInstance) {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            return file == null ? null : new TextAsset(File.ReadAllText(file));
        }
    }

    /// <summary>A name and no samples: the game's sounds are blank placeholders here.</summary>
    public class AudioClip : Object {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component {
        bool playing;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying => playing && clip != null;

        public void Play() => playing = true;

        public void Stop() => playing = false;
    }

    public class Material : Object { }

    public class Font : Object {
        public Material material = new Material();
    }

    public class Renderer : Component {
        public Material sharedMaterial;
    }

    public enum TextAnchor { MiddleCenter }

    public class TextMesh : Component {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;

        // A text mesh comes with its renderer.
        internal override void Added() => gameObject.AddComponent<Renderer>();
    }

    public static class Application {
        public static int targetFrameRate;
    }

    public static class Handheld {
        public static void Vibrate() => Debug.Log("vibrate");
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }
}
