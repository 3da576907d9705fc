// Stand-in for the Unity player loop, and the members the host (example/, tests/) drives it by:
// build objects, step a frame, feed input, read what the GUI drew, the sounds played, the scene's
// objects and the level LoadLevel asked for. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record DrawnItem(string what, Rect where, string text, float alpha);

    public static class Engine
    {
        public const float FixedStep = 0.02f;

        /// <summary>Layer names by index, read by LayerMask.NameToLayer.</summary>
        public static readonly string[] Layers = new string[32];

        /// <summary>What the GUI drew in the last frame.</summary>
        public static readonly List<DrawnItem> Drawn = new List<DrawnItem>();

        /// <summary>Names of the clips played, in order.</summary>
        public static readonly List<string> Sounds = new List<string>();

        /// <summary>The level Application.LoadLevel asked for; the host loads it and clears this.</summary>
        public static string LevelRequested;

        /// <summary>The scene's objects, inactive ones included.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly HashSet<string> up = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<string> pressed = new List<string>();
        internal static (float x, float y)? click;
        internal static int frame;
        internal static double now;
        internal static double realNow;
        internal static float frameDelta;
        internal static bool inFixed;
        static double fixedLeft;

        static Engine()
        {
            // Only layers 0 and 2 are named here; Unity also names 1 TransparentFX, 4 Water and 5
            // UI by default.
            Layers[0] = "Default";
            Layers[2] = "Ignore Raycast";
        }

        /// <summary>Removes every object of the scene and the input (a level load); statics and time scale stay.</summary>
        public static void Clear()
        {
            held.Clear();
            pressed.Clear();
            axes.Clear();
            foreach (GameObject g in objects)
                g.destroyed = true;
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            Drawn.Clear();
            LevelRequested = null;
        }

        /// <summary>Keeps an object and its children out of the scene, as a prefab to Instantiate.</summary>
        public static void Prefab(GameObject prefab)
        {
            foreach (GameObject g in Tree(prefab))
            {
                g.inScene = false;
                objects.Remove(g);
            }
        }

        public static void Press(string key)
        {
            Hold(key);
            pressed.Add(key);
        }

        public static void Hold(string key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(string key)
        {
            held.Remove(key);
            up.Add(key);
        }

        public static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>A mouse click at a GUI point (origin top left) in the next frame.</summary>
        public static void Click(float x, float y) => click = (x, y);

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds)
        {
            frame++;
            realNow += seconds;
            frameDelta = seconds * Time.timeScale;
            now += frameDelta;
            // Awake runs here at the start of the next Frame, for built objects and copies alike,
            // whereas Unity calls Awake as soon as a scene loads or Instantiate creates the
            // object.
            foreach (MonoBehaviour b in Behaviours())
                if (!b.awoken && Live(b, false))
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && !b.started && Live(b, false) && b.enabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            for (fixedLeft += frameDelta; fixedLeft >= FixedStep - 1e-6; fixedLeft -= FixedStep)
            {
                inFixed = true;
                Each("FixedUpdate");
                Physics.Triggers(touching);
                inFixed = false;
            }
            Each("Update");
            foreach (Routine r in routines.ToList())
                if (!Live(r.owner, false))
                    routines.Remove(r);
                else if (frame >= r.frame && now >= r.until - 1e-5 && !Step(r))
                    routines.Remove(r);
            Drawn.Clear();
            // OnGUI runs once a frame here, after Update and coroutines; Unity calls it several
            // times a frame, once per GUI event such as layout and repaint.
            Each("OnGUI", () => GUI.color = Color.white);
            foreach (var d in doomed.ToList())
                if (now >= d.due)
                {
                    doomed.Remove(d);
                    Remove(d.target);
                }
            down.Clear();
            up.Clear();
            click = null;
            foreach (string key in pressed)
                Release(key);
            pressed.Clear();
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour b, bool started) =>
            Object.Alive(b) && !b.gameObject.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy
            && (!started || b.started && b.enabled);

        static void Each(string message, Action before = null)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (Live(b, true))
                {
                    before?.Invoke();
                    Call(b, message, null);
                }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls a message by name; one that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null)
                return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
            try
            {
                if (m.Invoke(b, args) is IEnumerator routine)
                    StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        internal static bool Send(GameObject g, string name, object value)
        {
            bool taken = false;
            if (!g.destroyed && g.activeInHierarchy)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                    taken |= Call(b, name, value);
            return taken;
        }

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Step(r))
                routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            r.frame = frame + 1;
            // Any yielded value other than WaitForSeconds resumes on the next frame here, so
            // yielding a Coroutine, WaitForFixedUpdate or WaitForEndOfFrame doesn't wait as it
            // does in Unity.
            r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
            return true;
        }

        internal static void Destroy(Object target, float delay) => doomed.Add((target, now + delay));

        static void Remove(Object target)
        {
            if (target is Component c && c is not Transform)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if ((target as GameObject ?? (target as Component)?.gameObject) is GameObject g)
            {
                g.transform.parent = null;
                foreach (GameObject part in Tree(g))
                {
                    part.destroyed = true;
                    foreach (Component k in part.components)
                        k.destroyed = true;
                    objects.Remove(part);
                }
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            foreach (Transform child in root.transform)
                all.AddRange(Tree(child.gameObject));
            return all;
        }

        /// <summary>Copies an object, its components and its children into the scene.</summary>
        internal static GameObject Copy(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Skip(1))
            {
                Component k = c.Clone();
                if (k is MonoBehaviour b)
                    b.awoken = b.started = false;
                copy.Add(k);
            }
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }
}
