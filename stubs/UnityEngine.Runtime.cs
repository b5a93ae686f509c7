// Stand-in for the engine's runtime (UnityEngine): the frame loop of fixed 0.02 s steps, messages
// found by reflection, coroutines, box physics, time, screen, touch input, immediate-mode GUI,
// PlayerPrefs in a text file, and Application. Each outward effect prints one line,
// "<game time> <what>", to standard output. Engine is what the host drives it with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static bool Quitting;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frame, pendingLevel = -1;
        internal static float levelStart;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static Action<int> buildLevel;

        public static IEnumerable<GameObject> Objects => objects;
        public static void Print(string what) => Console.WriteLine($"{Time.time:0.00} {what}");

        // Starts at level 0, which buildLevel builds as it builds every level that is loaded.
        public static void Start(Action<int> buildLevel, string prefsFile)
        {
            Engine.buildLevel = buildLevel;
            frame = 0;
            Quitting = false;
            Physics.Reset();
            Input.Reset();
            PlayerPrefs.Load(prefsFile);
            Random.seed = 0;
            Load(0);
        }

        // A prefab stays out of the level: it gets no messages and is found by nothing but its fields.
        public static void Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (var child in go.transform.children) Prefab(child.gameObject);
        }

        static void Load(int level)
        {
            foreach (var go in objects.ToArray()) Kill(go);
            coroutines.Clear();
            destroys.Clear();
            levelStart = Time.time;
            buildLevel(level);
            foreach (var behaviour in Behaviours()) Awake(behaviour);
        }

        public static void Frame()
        {
            frame++;
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            foreach (var co in coroutines.ToArray())
            {
                if (!co.owner || !co.owner.gameObject.active) co.done = true;
                else if (co.waitFor != null ? co.waitFor.done : Time.time >= co.resumeAt - 1e-4f) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            GUI.Begin(false);
            Send("OnGUI");
            GUI.Begin(true);
            Send("OnGUI");
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.due - 1e-4f) continue;
                destroys.Remove(d);
                Kill(d.obj);
            }
            if (pendingLevel >= 0)
            {
                var level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
            Input.Next();
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            // Sorting by creation id gives a fixed call order between scripts, which Unity does
            // not promise without script execution order settings.
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Invoke(behaviour, "Awake");
        }

        internal static void Wake(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray()) Awake(behaviour);
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        // Start comes before an enabled behaviour's first FixedUpdate, Update or OnGUI.
        static void Send(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (!behaviour || !behaviour.enabled || !behaviour.gameObject.active) continue;
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Invoke(behaviour, "Start");
                }
                if (behaviour && behaviour.enabled && behaviour.gameObject.active) Invoke(behaviour, message);
            }
        }

        // Calls a message by name; one that returns IEnumerator runs as a coroutine.
        internal static void Invoke(MonoBehaviour behaviour, string message, object argument = null)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out var method))
                methods[(type, message)] = method =
                    type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                var result = method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine) StartCoroutine(behaviour, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e) => Console.Error.WriteLine($"{Time.time:0.00} exception {e}");

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                co.done = !co.routine.MoveNext();
            }
            catch (Exception e)
            {
                co.done = true;
                Report(e);
            }
            if (co.done) return;
            co.waitFor = co.routine.Current as Coroutine;
            co.resumeAt = Time.time + (co.routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
        }

        internal static void DestroyLater(Object obj, float t) => destroys.Add((obj, Time.time + t));

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the behaviours removed here, unlike Unity,
        /// which calls both when an object is destroyed.
        /// </summary>
        static void Kill(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
                go.transform.parent = null;
                objects.Remove(go);
                foreach (var component in go.components) component.destroyed = true;
            }
            else if (obj is Component component) component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        // Copies an object with its children and components; references inside the copy point into it.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value is Object o && map.TryGetValue(o, out var inCopy)) field.SetValue(component, inCopy);
                        else if (value is Object[] array)
                        {
                            var mapped = (Object[])array.Clone();
                            for (var i = 0; i < mapped.Length; i++)
                                if (!(mapped[i] is null) && map.TryGetValue(mapped[i], out var element)) mapped[i] = element;
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            go.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                if (component is Transform) continue;
                var copy = component.Clone();
                go.Add(copy);
                map[component] = copy;
            }
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, map).transform.parent = go.transform;
            return go;
        }

        static void Send(Collider collider, string message, object argument)
        {
            var targets = collider.gameObject.components.ToList();
            var body = collider.attachedRigidbody;
            if (body && body.gameObject != collider.gameObject) targets.AddRange(body.gameObject.components);
            foreach (var behaviour in targets.OfType<MonoBehaviour>()) Invoke(behaviour, message, argument);
        }

        internal static void Touch(Collider a, Collider b, bool trigger)
        {
            var message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
            Send(a, message, trigger ? b : (object)new Collision(b.gameObject));
            Send(b, message, trigger ? a : (object)new Collision(a.gameObject));
        }
    }

    public static class Physics
    {
        static bool[,] ignored = new bool[32, 32];
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            ignored = new bool[32, 32];
            touching.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored[layer1, layer2] = ignored[layer2, layer1] = true;

        static List<Collider> Colliders() =>
            Engine.objects.Where(o => o.active).SelectMany(o => o.components).OfType<Collider>().ToList();

        // The nearest collider on the mask that the ray enters within the distance, triggers included.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            var found = false;
            foreach (var collider in Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                Vector3 min = collider.Min, max = collider.Max;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (var axis = 0; axis < 3; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    if (Math.Abs(d) < 1e-7f)
                    {
                        if (o < min[axis] || o > max[axis]) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far || near < 0 || near > distance) continue;
                distance = near;
                found = true;
                hitInfo = new RaycastHit { collider = collider, distance = near, point = ray.origin + ray.direction * near };
            }
            return found;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            for (var axis = 0; axis < 3; axis++)
                if (amax[axis] <= bmin[axis] || bmax[axis] <= amin[axis]) return false;
            return true;
        }

        // Moves each non-kinematic body by its velocity, then sends the messages of new overlaps.
        internal static void Step()
        {
            foreach (var go in Engine.objects.ToArray())
            {
                var body = go.rigidbody;
                if (go.active && body && !body.isKinematic) body.position += body.velocity * Time.deltaTime;
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            // Only Enter messages are produced here: overlapping boxes are not pushed apart,
            // velocities are not changed, and no Stay or Exit message follows while a pair keeps
            // or stops touching, whereas Unity resolves the contact and sends OnCollisionStay/Exit
            // and OnTriggerStay/Exit.
            foreach (var a in colliders)
            {
                var body = a.attachedRigidbody;
                if (!body) continue;
                foreach (var b in colliders)
                {
                    if (ReferenceEquals(a, b) || b.attachedRigidbody == body) continue;
                    var trigger = b.isTrigger;
                    var collide = !body.isKinematic && !a.isTrigger && !b.isTrigger &&
                                  !ignored[a.gameObject.layer, b.gameObject.layer];
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    if ((!trigger && !collide) || now.Contains(pair) || !Overlap(a, b)) continue;
                    now.Add(pair);
                    if (!touching.Contains(pair)) Engine.Touch(a, b, trigger);
                }
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frame * 0.02f;
        public static float timeSinceLevelLoad => time - Engine.levelStart;
    }

    public static class Screen
    {
        public static int width => 480;
        public static int height => 800;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // One finger, id 0. A phase lasts one frame: Began and Moved turn Stationary, Ended lifts it.
    public static class Input
    {
        public static Vector3 acceleration;
        static Touch touch;
        static bool down, escape;

        public static int touchCount => down ? 1 : 0;
        public static Touch GetTouch(int index) => touch;
        public static bool GetKey(KeyCode key) => key == KeyCode.Escape && escape;

        public static void Press(KeyCode key) => escape = true;

        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            down = true;
            touch = new Touch { phase = phase, position = position };
        }

        internal static void Reset()
        {
            acceleration = Vector3.zero;
            down = escape = false;
        }

        internal static void Next()
        {
            escape = false;
            if (touch.phase == TouchPhase.Ended) down = false;
            touch.phase = TouchPhase.Stationary;
        }
    }

    public enum EventType { Layout, Repaint }

    // The event that OnGUI runs for: Layout in the input pass, Repaint in the repaint pass.
    public class Event
    {
        public static Event current = new Event();
        public EventType type;
    }

    // OnGUI runs twice a frame, as in the engine: an input pass, in which a button is pressed in the
    // frame in which the finger lifts inside the rect that it went down in, then a repaint pass,
    // whose draws are kept. GUI y runs down from the top.
    public static class GUI
    {
        public static GUISkin skin;
        static Vector2 downAt;
        static List<string> drawing = new List<string>();
        public static IReadOnlyList<string> LastFrame { get; private set; } = new List<string>();

        static Vector2 InGui(Vector2 p) => new Vector2(p.x, Screen.height - p.y);

        internal static void Begin(bool repaintPass)
        {
            Event.current.type = repaintPass ? EventType.Repaint : EventType.Layout;
            drawing = new List<string>();
            if (repaintPass) LastFrame = drawing;
            if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) downAt = InGui(Input.GetTouch(0).position);
        }

        public static bool Button(Rect position, Texture image) => Pressed(position, "button " + position + " " + image.name);
        public static bool Button(Rect position, string text) => Pressed(position, "button " + position + " \"" + text + "\"");
        public static void Box(Rect position, Texture image) => drawing.Add("box " + position + " " + image.name);
        public static void DrawTexture(Rect position, Texture image) => drawing.Add("texture " + position + " " + image.name);

        static bool Pressed(Rect position, string draw)
        {
            drawing.Add(draw);
            return Event.current.type != EventType.Repaint && Input.touchCount == 1 &&
                   Input.GetTouch(0).phase == TouchPhase.Ended && downAt.Inside(position) &&
                   InGui(Input.GetTouch(0).position).Inside(position);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        internal static void Load(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('=');
                if (parts.Length == 2) values[parts[0]] = int.Parse(parts[1]);
            }
        }

        public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // The whole table is rewritten to the file on every SetInt, while Unity keeps changes
            // in memory until PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always false here, as in a built player; Unity gives true while running inside the
        /// editor.
        /// </summary>
        public static bool isEditor => false;

        public static void LoadLevel(int index)
        {
            Engine.Print("level " + index);
            Engine.pendingLevel = index;
        }

        public static void OpenURL(string url) => Engine.Print("url " + url);

        public static void Quit()
        {
            Engine.Print("quit");
            // Only the Quitting flag is set and frames go on as long as Frame is called, whereas
            // Unity ends the player application.
            Engine.Quitting = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Both methods have empty bodies here; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
