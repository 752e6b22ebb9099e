// Stand-in for the Unity engine, not Unity: the frame loop, scaled time, coroutines, cloning,
// destroying, scene loads, 2D triggers, input, PlayerPrefs and the console. Time is simulated in
// fixed frames of 1/60 s, never read from the wall clock, so a run repeats exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: reset, then step frames.</summary>
    public static class Engine
    {
        public const float frame = 1f / 60f;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(GameObject obj, double at)> destroyAt = new List<(GameObject, double)>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        internal static double time;
        static int frameCount;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double at;
            public int frame;
        }

        /// <summary>Empties the scene and the scene list and sets time, input and the plug-in
        /// stand-ins back to their start.</summary>
        public static void Reset()
        {
            roots.Clear();
            routines.Clear();
            destroyAt.Clear();
            touching.Clear();
            SceneManager.scenes.Clear();
            SceneManager.active = SceneManager.pending = -1;
            time = frameCount = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1f;
            Input.mousePosition = new Vector3(0, 0, 0);
            Input.EndFrame();
            Application.quit = false;
            Advertisement.Reset();
            Social.Reset();
        }

        /// <summary>A prefab is kept out of the scene and runs nothing; Instantiate copies it in.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            roots.Remove(obj);
            return obj;
        }

        /// <summary>One frame: a shown ad's result, physics and triggers, Start, Update, coroutines
        /// and invokes, then the destroys and the scene load that fall due.</summary>
        public static void Step()
        {
            frameCount++;
            Time.deltaTime = frame * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;
            Time.realtimeSinceStartup += frame;
            Advertisement.Close();
            Physics();
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var m in behaviours)
                if (!m.started && m.gameObject.running)
                {
                    m.started = true;
                    m.Call("Start");
                }
            foreach (var m in behaviours)
                if (m.gameObject.running && m.started)
                    m.Call("Update");
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && time >= r.at && frameCount > r.frame && !Advance(r))
                    routines.Remove(r);
            foreach (var d in destroyAt.Where(d => d.at <= time).ToList())
            {
                destroyAt.Remove(d);
                Remove(d.obj);
            }
            if (SceneManager.pending >= 0)
                LoadScene();
            Input.EndFrame();
        }

        static void LoadScene()
        {
            SceneManager.active = SceneManager.pending;
            SceneManager.pending = -1;
            SceneManager.loads++;
            foreach (var g in roots.Where(g => !g.keep).ToList())
                Remove(g);
            var before = roots.ToList();
            SceneManager.scenes[SceneManager.active].build();
            foreach (var g in roots.Except(before).ToList())
                Wake(g);
        }

        /// <summary>Gravity and impulses move the bodies; colliders that start to overlap send
        /// OnTriggerEnter2D to the behaviours on both sides.</summary>
        static void Physics()
        {
            // Bodies move once per frame by the scaled frame time, whereas Unity steps 2D physics
            // in fixed steps of fixedDeltaTime.
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
                body.position += body.velocity * Time.deltaTime;
            }
            // Any two enabled circles that overlap send OnTriggerEnter2D here, with no isTrigger
            // or Rigidbody2D check. Unity sends trigger messages only when at least one of the
            // colliders is a trigger.
            var colliders = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        m.Call("OnTriggerEnter2D", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                        m.Call("OnTriggerEnter2D", a);
                }
            touching = now;
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(Tree).Where(g => g.live && !g.destroyed);
        }

        internal static void Wake(GameObject root)
        {
            var tree = Tree(root).ToList();
            foreach (var g in tree)
                g.live = true;
            foreach (var g in tree)
                Refresh(g, false);
        }

        /// <summary>Makes the change, then sends the lifecycle calls that it causes down the hierarchy.</summary>
        internal static void Change(GameObject obj, Action change)
        {
            var tree = Tree(obj).ToList();
            var was = tree.Where(g => g.running).ToList();
            change();
            foreach (var g in tree)
                Refresh(g, was.Contains(g));
        }

        internal static void Refresh(GameObject g, bool wasRunning)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (wasRunning && !g.running)
                {
                    m.Call("OnDisable");
                    routines.RemoveAll(r => r.owner == m);
                }
                else if (!wasRunning && g.running)
                    Enable(m);
            }
        }

        internal static void Enable(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                m.Call("Awake");
            }
            m.Call("OnEnable");
        }

        static void Remove(GameObject obj)
        {
            if (obj.destroyed)
                return;
            Change(obj, () => Tree(obj).ToList().ForEach(g => g.destroyed = true));
            if (obj.transform.parent == null)
                roots.Remove(obj);
            else
                obj.transform.parent.children.Remove(obj.transform);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, routine = routine };
            if (routine != null && Advance(r))
                routines.Add(r);
        }

        static bool Advance(Routine r)
        {
            try
            {
                if (!r.routine.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + " in a coroutine of " + r.owner.GetType().Name + ": " + e.Message);
                return false;
            }
            r.frame = frameCount;
            r.at = time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        /// <summary>Copies the object with its children and components; fields that point into
        /// the copied hierarchy point at the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<MonoBehaviour>())
            {
                c.awoken = c.started = false;
                for (var type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c);
                        if (value is Object o && map.ContainsKey(o))
                            f.SetValue(c, map[o]);
                        else if (value is Object[] array)
                        {
                            var copied = (Object[])array.Clone();
                            for (int i = 0; i < copied.Length; i++)
                                if (copied[i] != null && map.ContainsKey(copied[i]))
                                    copied[i] = map[copied[i]];
                            f.SetValue(c, copied);
                        }
                    }
            }
            Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            if (parent != null)
                copy.transform.SetParent(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // Only fields holding an Object or an Object[] are remapped to the copy. A List of
                // references keeps pointing at the originals, unlike Unity, which remaps
                // serialized lists too.
                var component = c.CloneFor(copy);
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>deltaTime and time are scaled by timeScale; realtimeSinceStartup is not.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime, time, realtimeSinceStartup;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { None, Escape }

    /// <summary>The host sets the pointer and this frame's presses; a press lasts one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseUp;
        public static KeyCode keyDown;

        /// <summary>
        /// Only button 0 can ever be reported down or up in this stub, while Unity also reports the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => key == keyDown;

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            keyDown = KeyCode.None;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>The max is excluded, and a max not above min gives min.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
        /// <summary>
        /// This stub never returns max, whereas Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends the run.</summary>
        public static bool quit;

        /// <summary>
        /// OpenURL only prints the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opening " + url);

        /// <summary>
        /// Quit only prints and sets the flag that Program's loop and Frames check, where Unity
        /// closes the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("The game quits.");
            quit = true;
        }
    }

    /// <summary>Kept in one file of "key, tab, value" lines, written at every change.</summary>
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> data;

        public static string path
        {
            get => file;
            set { file = value; data = null; }
        }

        static Dictionary<string, string> Data => data ??= !File.Exists(file) ? new Dictionary<string, string>()
            : File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]);

        /// <summary>
        /// Every SetString rewrites the whole file at once, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Data[key] = value;
            File.WriteAllLines(file, Data.Select(p => p.Key + "\t" + p.Value));
        }

        public static string GetString(string key) => Data.TryGetValue(key, out var value) ? value : "";
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteAll()
        {
            Data.Clear();
            File.WriteAllLines(file, new string[0]);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
        /// <summary>New at every load, the same scene loaded again included.</summary>
        public int handle;
    }

    /// <summary>The host adds the scenes in build order; a load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1, pending = -1, loads;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        /// <summary>
        /// An unknown name makes FindIndex return -1, so nothing loads and no message appears,
        /// where Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active, name = active < 0 ? "" : scenes[active].name, handle = loads };
        }
    }
}
