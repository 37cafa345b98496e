// Stand-in for the Unity player loop, for the host that builds the scenes: scene list, waking,
// messages by name, frames, Invoke and coroutines, scene loads, prefabs, keys, clicks, contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float due; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Pending> invokes = new List<Pending>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<GameObject> fresh = new List<GameObject>();
        static int building, frame, pendingLoad = -1;
        static AsyncOperation loading;
        static int loadingLevel;
        static float loadingAt;
        internal static Vector2? click;
        static List<Collider[]> touching = new List<Collider[]>();
        internal static List<Collider[]> ignored = new List<Collider[]>();
        internal static HashSet<int> ignoredLayers = new HashSet<int>();
        static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        /// <summary>Scene builders by build index.</summary>
        public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static Dictionary<string, int> Layers = new Dictionary<string, int>();
        /// <summary>How long LoadLevelAsync takes, in seconds.</summary>
        public static float LoadSeconds;
        static List<Action> later = new List<Action>();

        /// <summary>Runs an outside service's answer at the start of the next frame, never inside the call.</summary>
        public static void Later(Action answer) { later.Add(answer); }

        internal static void Created(GameObject g)
        {
            objects.Add(g);
            if (building > 0) { g.building = true; fresh.Add(g); }
        }

        /// <summary>Runs a builder; what it creates is woken after it returns, as after a scene load.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building > 0) return;
            List<GameObject> woken = fresh;
            fresh = new List<GameObject>();
            foreach (GameObject g in woken) g.building = false;
            foreach (GameObject g in woken)
                foreach (Component c in g.components.ToArray())
                    if (g.activeInHierarchy) Wake(c);
        }

        /// <summary>A prefab: a template outside the scene whose builder fills each copy.</summary>
        public static GameObject Prefab(string name, Action<GameObject> builder)
        {
            GameObject g = new GameObject(name);
            objects.Remove(g);
            fresh.Remove(g);
            g.template = builder;
            return g;
        }

        internal static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject g = null;
            Build(() =>
            {
                // Each copy is built afresh by the prefab's builder, so anything changed on the
                // prefab object itself is not carried into its copies; Unity's Instantiate clones
                // the object as it currently is.
                g = new GameObject(prefab.name + "(Clone)");
                prefab.template(g);
                g.transform.position = position;
                g.transform.rotation = rotation;
            });
            return g;
        }

        internal static void Wake(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Activated(GameObject g, bool on)
        {
            if (g.building) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (on && !g.activeInHierarchy) return;
                if (on && !b.awoken) Wake(b);
                else if (b.awoken && b.enabled) Send(b, on ? "OnEnable" : "OnDisable");
            }
            foreach (Transform t in g.transform.children.ToArray())
                if (t.gameObject.activeSelf) Activated(t.gameObject, on);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform t in g.transform.children.ToArray())
                foreach (GameObject c in Subtree(t.gameObject)) yield return c;
        }

        static MethodInfo Find(Type type, string name, object arg)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo[] found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
                methods[key] = found;
            }
            return found.OrderBy(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg) ? 0 : 1)
                .ThenBy(m => arg == null ? m.GetParameters().Length : -m.GetParameters().Length).FirstOrDefault();
        }

        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name, arg);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1 && arg == null)
            {
                Console.WriteLine("Failed to call " + b.GetType().Name + "." + name + ": it takes a parameter");
                return null;
            }
            if (ps.Length == 1)
                args[0] = ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message by name, as Unity does; nothing happens when no method has that name.</summary>
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            if (Call(b, name, arg) is IEnumerator e) StartCoroutine(b, e);
        }

        internal static void Broadcast(string name, object arg = null)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, name, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.wait = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine("Exception in coroutine: " + e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds - 0.0001f;
            else c.resumeAt = Time.time;
            c.wait = y;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if ((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (c.wait is AsyncOperation op && !op.isDone) continue;
                if (c.wait == null && c.resumeAt >= Time.time) continue;
                if (Time.time >= c.resumeAt) Step(c);
            }
            routines.RemoveAll(c => c.done);
        }

        static void ForActive(string message, Func<MonoBehaviour, bool> which = null)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.destroyed || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (which != null ? which(b) : b.started) Send(b, message);
            }
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            frame++;
            // Time advances by exactly deltaTime each frame, whatever real time passed; for
            // example, frame 50 is at 1.0 s with the default 0.02. Unity measures elapsed real
            // time scaled by timeScale.
            Time.time = frame * Time.deltaTime;
            Input.NextFrame();
            List<Action> due = later;
            later = new List<Action>();
            foreach (Action a in due) a();
            ForActive("Start", b => { if (b.started) return false; b.started = true; return true; });
            // FixedUpdate runs exactly once per frame here; Unity runs it as many times as fixed
            // steps fit into the elapsed time, which may be none.
            ForActive("FixedUpdate");
            // Stay messages go out once per frame, after FixedUpdate; Unity sends them once per
            // physics step.
            foreach (Collider[] pair in touching.ToArray())
                if (Live(pair[0]) && Live(pair[1])) Contact(pair[0], pair[1], "Stay");
            ForActive("Update");
            foreach (Pending p in invokes.Where(p => p.due <= Time.time + 0.0001f).ToArray())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed) Call(p.owner, p.method, null);
            }
            RunRoutines(false);
            foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToArray())
                foreach (Component c in g.components.ToArray()) c.Tick();
            ForActive("LateUpdate");
            // OnGUI is called once a frame with a single event, mouseDown when a click is pending
            // and repaint otherwise; Unity calls it several times a frame, with layout and repaint
            // events among them.
            Event.current = new Event { type = click.HasValue ? EventType.mouseDown : EventType.repaint, mousePosition = click ?? new Vector2(-1, -1) };
            ForActive("OnGUI");
            click = null;
            RunRoutines(true);
            Flush();
            if (loading != null && Time.time >= loadingAt)
            {
                AsyncOperation op = loading;
                loading = null;
                Load(loadingLevel);
                op.isDone = true;
            }
            if (pendingLoad >= 0)
            {
                int n = pendingLoad;
                pendingLoad = -1;
                Load(n);
            }
        }

        static void Flush()
        {
            // Neither branch sends OnDestroy; Unity sends it to each awoken behaviour being
            // destroyed, whether alone or along with its GameObject.
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    if (g.activeInHierarchy) g.SetActive(false);
                    foreach (GameObject d in Subtree(g).ToArray())
                    {
                        d.destroyed = true;
                        objects.Remove(d);
                        foreach (Component c in d.components) c.destroyed = true;
                    }
                    if (g.transform.parent_ != null) g.transform.parent_.children.Remove(g.transform);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            touching.RemoveAll(p => p[0].destroyed || p[1].destroyed);
        }

        internal static void LoadLevel(int n) { pendingLoad = n; }

        internal static AsyncOperation LoadLevelAsync(int n)
        {
            loading = new AsyncOperation();
            loadingLevel = n;
            loadingAt = Time.time + LoadSeconds;
            return loading;
        }

        static void Load(int n)
        {
            List<GameObject> survivors = objects.Where(g => g.transform.root.gameObject.keep).ToList();
            foreach (GameObject g in objects.Where(g => g.transform.parent_ == null && !g.keep).ToArray()) Object.Destroy(g);
            Flush();
            Build(Scenes[n]);
            Flush();
            foreach (GameObject g in survivors.Where(g => g.activeInHierarchy))
                g.SendMessage("OnLevelWasLoaded", n);
        }

        static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static bool Ignored(Collider a, Collider b)
        {
            return ignored.Any(p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a))
                || ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer));
        }

        internal static int LayerPair(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }

        static void Contact(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                a.gameObject.SendMessage("OnTrigger" + phase, b);
                b.gameObject.SendMessage("OnTrigger" + phase, a);
            }
            else
            {
                a.gameObject.SendMessage("OnCollision" + phase, new Collision());
                b.gameObject.SendMessage("OnCollision" + phase, new Collision());
            }
        }

        /// <summary>The physics engine reports contact of two objects; false when it does not count.</summary>
        public static bool Touch(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (ca == null || cb == null || !Live(ca) || !Live(cb) || Ignored(ca, cb) || Pair(ca, cb) != null) return false;
            touching.Add(new[] { ca, cb });
            Contact(ca, cb, "Enter");
            return true;
        }

        public static bool Untouch(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            Collider[] pair = Pair(ca, cb);
            if (pair == null) return false;
            touching.Remove(pair);
            Contact(ca, cb, "Exit");
            return true;
        }

        static Collider[] Pair(Collider a, Collider b)
        {
            return touching.FirstOrDefault(p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a));
        }

        /// <summary>A mouse click at a screen point, seen by the next frame's OnGUI.</summary>
        public static void Click(float x, float y) { click = new Vector2(x, y); }
        public static void Press(KeyCode k) { Input.Press(k); }
        public static void Release(KeyCode k) { Input.Release(k); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float resumeAt;
        internal bool done;
    }
    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }
    public class AsyncOperation { internal bool isDone; }
}
