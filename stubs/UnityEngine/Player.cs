// Stand-in for the Unity engine (no engine here): the player loop. Scenes from Scenes.txt, frames at a fixed
// step, messages, Invoke, destruction at the end of the frame, and the typed commands that stand in for the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        /// <summary>
        /// Every frame advances time by this fixed step, whereas Unity's frame time follows the
        /// real frame rate.
        /// </summary>
        public const float Step = 1f / 30f;

        class Scene
        {
            public string Name;
            public List<string> Components = new List<string>();
            public List<string> Settings = new List<string>();
        }

        class Timer
        {
            public MonoBehaviour Owner;
            public string Method;
            public Action Action;
            public float Due, Repeat;
        }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Component> listed = new List<Component>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static List<Scene> scenes;
        static string pendingScene;
        static bool quitting;

        internal static bool Building;

        /// <summary>The open scene's name and build index.</summary>
        public static string SceneName { get; private set; } = "";
        public static int SceneIndex { get; private set; }

        /// <summary>Raised by the touch command with the touched object, its world point and the screen point.</summary>
        public static event Action<GameObject, Vector3, Vector2> Touched;

        public static bool Quitting { get { return quitting; } }

        /// <summary>Continuations of async work posted back to the game's thread, run in the next frame, as Unity's own
        /// synchronization context does.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();

            public override void Post(SendOrPostCallback d, object state) { posted.Enqueue(() => d(state)); }

            public override SynchronizationContext CreateCopy() { return this; }
        }

        static readonly MainThreadContext mainThread = new MainThreadContext();

        /// <summary>Reads the scene list (Scenes.txt beside the program unless another file is given).</summary>
        public static void Start(string scenesFile = null)
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            scenesFile = scenesFile ?? Path.Combine(AppContext.BaseDirectory, "Scenes.txt");
            scenes = new List<Scene>();
            // Scenes come from this text file rather than from built scene assets. A line "Name:
            // A, B" starts a scene made of those components or Resources prefabs. A following line
            // whose "=" comes before any colon is a field setting for the last scene started.
            foreach (var raw in File.ReadAllLines(scenesFile))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                int colon = line.IndexOf(':'), eq = line.IndexOf('=');
                if (eq > 0 && (colon < 0 || eq < colon))
                    scenes.Last().Settings.Add(line);
                else
                {
                    var scene = new Scene { Name = colon < 0 ? line : line.Substring(0, colon).Trim() };
                    if (colon >= 0)
                        scene.Components.AddRange(line.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
                    scenes.Add(scene);
                }
            }
        }

        /// <summary>Runs the game: the first scene, then a frame after each typed command until quit or the end of input.</summary>
        public static void Run(TextReader input)
        {
            Start();
            LoadScene(scenes[0].Name);
            Frame();
            string line;
            while (!quitting && (line = input.ReadLine()) != null)
                Execute(line);
            Quit();
        }

        /// <summary>Sends OnApplicationQuit to every script and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            foreach (var b in Behaviours())
                Messages.Send(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            quitting = true;
        }

        /// <summary>Destroys every object and forgets all timers, time and input: a fresh player for the next test.</summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
                DestroyNow(go);
            roots.Clear();
            destroyQueue.Clear();
            timers.Clear();
            loads.Clear();
            listed.Clear();
            pendingScene = null;
            quitting = false;
            SceneName = "";
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Reload();
            Resources.Clear();
            PhotonNetwork.Reset();
            MasterAudio.PlaylistsMuted = false;
            MasterAudio.PlaylistMasterVolume = 1f;
            Unibill.Unibiller.Reset();
            GameSparks.Core.GS.Available = false;
        }

        public static void Execute(string line)
        {
            var parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            var args = parts.Skip(1).ToArray();
            switch (parts[0].ToLowerInvariant())
            {
                case string command when Usage.ContainsKey(command) && !Readable(command, args):
                    Console.WriteLine("Expected: " + Usage[command]);
                    break;
                case "quit":
                    quitting = true;
                    return;
                case "wait":
                    RunSeconds(float.Parse(args[0], CultureInfo.InvariantCulture));
                    return;
                case "screen":
                    Console.Write(ScreenDump.Describe());
                    return;
                case "tap":
                    Tap(args[0], args.Skip(1).ToArray());
                    break;
                case "touch":
                    Touch(args[0], args.Length > 2 ? Parse(args[1]) : 0f, args.Length > 2 ? Parse(args[2]) : 0f);
                    break;
                case "key":
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                    break;
                default:
                    Console.WriteLine("Unknown command: " + parts[0]);
                    break;
            }
            Frame();
        }

        static float Parse(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>What each command that takes an argument expects, as the README's command table writes it.</summary>
        static readonly Dictionary<string, string> Usage = new Dictionary<string, string>
        {
            { "wait", "wait S" }, { "tap", "tap Component.Method [args]" }, { "touch", "touch Name [x y]" }, { "key", "key Escape" },
        };

        static bool Readable(string command, string[] args)
        {
            float number;
            KeyCode key;
            switch (command)
            {
                case "wait": return args.Length > 0 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                case "tap": return args.Length > 0 && args[0].IndexOf('.') > 0;
                case "touch": return args.Length > 0 && (args.Length < 3 || float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                    && float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number));
                default: return args.Length > 0 && Enum.TryParse(args[0], true, out key);
            }
        }

        public static void RunSeconds(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f && !quitting; t += Step)
                Frame();
        }

        /// <summary>Calls a method on the active component of that type (or on the active object of that name), as a
        /// button wired in a scene does; a static method of that type is called as another script would.</summary>
        public static object Tap(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            var type = FindType(target.Substring(0, dot));
            var method = target.Substring(dot + 1);
            if (type != null && Messages.FindStatic(type, method).Length > 0)
                return Messages.Call(null, type, method, args);
            var component = type == null
                ? GameObject.Find(target.Substring(0, dot))?.components.FirstOrDefault(c => Messages.Find(c.GetType(), method).Length > 0)
                : Object.FindObjectsOfType(type).FirstOrDefault();
            if (component == null)
            {
                Console.WriteLine("No active " + target.Substring(0, dot));
                return null;
            }
            return Messages.Call((Component)component, component.GetType(), method, args);
        }

        /// <summary>Puts a finger on the active object of that name at its local point (x, y) for one frame.</summary>
        public static void Touch(string name, float x, float y)
        {
            var go = GameObject.Find(name);
            if (go == null)
            {
                Console.WriteLine("No active object " + name);
                return;
            }
            var world = go.transform.TransformPoint(new Vector3(x, y, 0));
            var cam = Camera.main;
            Vector2 screen = cam != null ? cam.WorldToScreenPoint(world) : (Vector2)world;
            Input.Touch(screen);
            Touched?.Invoke(go, world, screen);
            // All three mouse messages arrive in the same frame here, and the object is chosen by
            // name. Unity picks the object under the pointer by raycast, and sends OnMouseUp and
            // OnMouseUpAsButton only when the press is released.
            go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>One frame: Start, Update, posted continuations, Invoke, coroutines, LateUpdate, OnGUI, end of frame,
        /// destruction, scene swap.</summary>
        public static void Frame()
        {
            Time.Advance(Step);
            foreach (var b in Behaviours())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Messages.Send(b, "Start", null);
                }
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled)
                    Messages.Send(b, "Update", null);
            SynchronizationContext.SetSynchronizationContext(mainThread);
            for (int n = mainThread.posted.Count; n > 0 && mainThread.posted.TryDequeue(out var posted); n--)
                posted();
            RunTimers();
            StepCoroutines(false);
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled)
                    Messages.Send(b, "LateUpdate", null);
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled)
                    Messages.Send(b, "OnGUI", null);
            StepCoroutines(true);
            Input.Clear();
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch)
                    DestroyNow(o);
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var b in Behaviours().ToList())
                foreach (var c in b.coroutines.ToList())
                    if (!c.done && c.Ready(endOfFrame))
                        c.Step();
        }

        static void RunTimers()
        {
            foreach (var t in timers.ToList())
            {
                if (t.Due > Time.time + 1e-5f)
                    continue;
                if (t.Owner is not null && t.Owner.destroyed)
                {
                    timers.Remove(t);
                    continue;
                }
                if (t.Repeat > 0)
                    t.Due += t.Repeat;
                else
                    timers.Remove(t);
                if (t.Action != null)
                    t.Action();
                else
                    Messages.Send(t.Owner, t.Method, null);
            }
        }

        internal static void Schedule(float delay, Action action)
        {
            timers.Add(new Timer { Action = action, Due = Time.time + delay });
        }

        internal static void ScheduleInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { Owner = owner, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.Owner == owner && (method == null || t.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return timers.Any(t => t.Owner == owner && t.Method == method);
        }

        /// <summary>Every script on an active object, in scene order.</summary>
        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in AllObjects())
                if (go.activeInHierarchy)
                    list.AddRange(go.components.OfType<MonoBehaviour>().Where(c => !c.destroyed));
            return list;
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.ToArray().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                if (go.destroyed)
                    continue;
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(go.transform.children[i].gameObject);
            }
        }

        /// <summary>The component of that type that a scene listed (the open scene's, or one kept on load).</summary>
        internal static Component RootComponent(Type t)
        {
            listed.RemoveAll(c => c.destroyed);
            return listed.FirstOrDefault(t.IsInstanceOfType) ?? listed.SelectMany(c => c.gameObject.components).FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
                roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject go)
        {
            return go.GetComponentsInChildren(typeof(Transform), true)
                .Select(t => new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy)).ToList();
        }

        internal static void ActiveChanged(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var entry in before)
            {
                var go = entry.Key;
                bool now = go.activeInHierarchy;
                if (now == entry.Value || Building)
                    continue;
                foreach (var c in go.components.ToList())
                {
                    if (now)
                        Wake(c);
                    else if (c is MonoBehaviour b)
                    {
                        if (b.awoken && b.enabled)
                            Messages.Send(b, "OnDisable", null);
                        b.StopAllCoroutines();
                    }
                }
            }
        }

        /// <summary>Awake when first active, then OnEnable when enabled.</summary>
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour)
                    Messages.Send(c, "Awake", null);
            }
            if (c is MonoBehaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
                Messages.Send(b, "OnEnable", null);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o))
                destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed)
                return;
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyComponent(c);
                go.destroyed = true;
                var p = go.transform.parent;
                if (p != null)
                    p.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (o is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, whereas Unity refuses
                // and logs an error, asking for the GameObject to be destroyed instead.
                if (c is Transform)
                    DestroyNow(c.gameObject);
                else
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else
                o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy)
                        Messages.Send(b, "OnDisable", null);
                    Messages.Send(b, "OnDestroy", null);
                }
                b.StopAllCoroutines();
                CancelInvoke(b, null);
            }
            c.destroyed = true;
        }

        /// <summary>Application.LoadLevel: the scene is swapped at the end of the frame.</summary>
        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null)
                loads.Add(op);
        }

        internal static bool HasScene(string name) { return FindScene(name) != null; }

        static Scene FindScene(string name)
        {
            if (scenes == null)
                Start();
            return scenes.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Swaps the open scene now: the objects not kept on load go, the scene's components come
        /// (from the Resources prefab of that name when there is one; a listed name may be a prefab alone).</summary>
        public static void LoadScene(string name)
        {
            var scene = FindScene(name);
            if (scene == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in roots.Where(r => !r.keepOnLoad).ToList())
                DestroyNow(go);
            SceneName = scene.Name;
            SceneIndex = scenes.IndexOf(scene);
            var created = new List<Component>();
            var fromPrefab = new HashSet<Component>();
            // While Building is set, ActiveChanged sends no Awake or OnEnable. The new components
            // are woken only in the loop after the finally block, once the fill and the scene's
            // settings have set their fields. This is much as Unity loads serialized fields before
            // Awake runs.
            Building = true;
            try
            {
                foreach (var typeName in scene.Components)
                {
                    var type = FindType(typeName);
                    if (Resources.Load<GameObject>(typeName) is GameObject prefab)
                    {
                        var copy = Cloner.Clone(prefab, null);
                        copy.name = typeName;
                        var main = type == null ? copy.components[1] : copy.GetComponent(type);
                        fromPrefab.Add(main);
                        created.Add(main);
                        continue;
                    }
                    if (type == null)
                    {
                        Debug.LogError("Scene " + scene.Name + ": no component " + typeName);
                        continue;
                    }
                    var go = new GameObject(type.Name);
                    created.Add(go.AddComponent(type));
                    go.isSceneObject = true;
                }
                // Unity adds no camera to a scene that lacks one. Here a Main Camera is created so
                // that Camera.main and screen points always have one to use.
                if (!created.OfType<Camera>().Any())
                    created.Add(new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent(typeof(Camera)));
                listed.AddRange(created);
                foreach (var c in created.Where(c => !fromPrefab.Contains(c)))
                    Filler.FillComponent(c);
                var all = created.SelectMany(c => c.gameObject.GetComponentsInChildren(typeof(Component), true)).Distinct().ToList();
                foreach (var setting in scene.Settings)
                    Apply(setting, all);
            }
            finally
            {
                Building = false;
            }
            foreach (var go in AllObjects().Where(g => !g.keepOnLoad).ToList())
                foreach (var c in go.components.ToList())
                    if (!c.awoken)
                        Wake(c);
            foreach (var b in Behaviours())
                Messages.Send(b, "OnLevelWasLoaded", SceneIndex);
            foreach (var op in loads)
                op.isDone = true;
            loads.Clear();
        }

        /// <summary>One "Component.field = value" line: sets that serialized field on the first such component
        /// (a GameObject or component field takes the Resources prefab of that name, or null, in place of the
        /// child the fill gave it).</summary>
        internal static void Apply(string setting, IEnumerable<Component> candidates)
        {
            int eq = setting.IndexOf('=');
            var left = setting.Substring(0, eq).Trim();
            var value = setting.Substring(eq + 1).Trim();
            int dot = left.LastIndexOf('.');
            var type = FindType(left.Substring(0, dot));
            var target = candidates.FirstOrDefault(c => type != null && type.IsInstanceOfType(c));
            var field = target?.GetType().GetField(left.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
            {
                Debug.LogError("Cannot set " + left);
                return;
            }
            if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType))
            {
                var placeholder = field.GetValue(target) as Object;
                var placeholderObject = placeholder as GameObject ?? (placeholder as Component)?.gameObject;
                if (placeholderObject != null && placeholderObject.transform.parent == ((Component)target).transform)
                    DestroyNow(placeholderObject);
                var prefab = value == "null" ? null : Resources.Load<GameObject>(value);
                field.SetValue(target, field.FieldType == typeof(GameObject) ? (object)prefab : prefab?.GetComponent(field.FieldType));
            }
            else
                field.SetValue(target, Messages.Convert(value, field.FieldType));
        }

        /// <summary>A type by its name in the game or the stand-ins.</summary>
        public static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var cached))
                return cached;
            Type found = null;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in assemblies.Where(a => !a.IsDynamic))
            {
                Type[] all;
                try { all = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                found = all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => t.Name == name && typeof(Object).IsAssignableFrom(t));
                if (found != null)
                    break;
            }
            if (found != null)
                types[name] = found;
            return found;
        }
    }
}
