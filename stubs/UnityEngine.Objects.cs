// Stand-in for the engine's objects and components (UnityEngine): GameObject, the Transform
// hierarchy, behaviours, rigidbodies, box colliders, renderers, text, GUI textures, animations, audio
// and the camera, with the members that the scripts call and those the host builds levels with.
// Nothing is drawn: what a renderer, a clip or a sound is left to is its name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        public string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (bool)a || (bool)b ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here: passing a component fails the cast and throws,
            // whereas Unity clones that component's whole GameObject and returns the copied
            // component.
            var copy = Engine.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.DestroyLater(obj, t);

        internal Object Copy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }

    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class GUISkin : Object { }
    public class Material : Object { public Texture mainTexture; }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool active { get; set; } = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (var child in transform.children) child.gameObject.SetActiveRecursively(state);
        }

        /// <summary>
        /// Adding a MonoBehaviour here does not call its Awake, because the engine wakes behaviours
        /// only when a level loads or an object is instantiated; Unity calls Awake during
        /// AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.active && o.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Animation animation => gameObject.animation;
        public AudioSource audio => gameObject.GetComponent<AudioSource>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        // Looks at the object itself first, then its children depth first.
        public Component GetComponentInChildren(Type type)
        {
            // Inactive objects are searched here too, whereas Unity's GetComponentInChildren(Type)
            // returns only components of active game objects.
            var found = gameObject.GetComponent(type);
            foreach (var child in transform.children)
            {
                if (found) break;
                found = child.GetComponentInChildren(type);
            }
            return found;
        }

        internal virtual Component Clone() => (Component)Copy();
    }

    public class Behaviour : Component { public bool enabled { get; set; } = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine_Auto(routine);

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public sealed class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                // The child keeps its local position, rotation and scale, so its world placement
                // moves with the new parent; Unity's parent setter instead keeps the world
                // placement and recomputes the local values.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.sqrMagnitude > 0) rotation = Quaternion.LookRotation(direction);
        }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity's Transform.Find also takes a
        /// slash-separated path through deeper descendants.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    }

    public sealed class Rigidbody : Component
    {
        /// <summary>
        /// There is no gravity, mass or drag: the physics step only adds velocity times the step
        /// time to the position, unlike Unity, which applies gravity to a body by default.
        /// </summary>
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MovePosition(Vector3 position) => this.position = position;
        public void MoveRotation(Quaternion rotation) => this.rotation = rotation;
    }

    // A box aligned to the world axes: its centre and size are scaled and moved with the object, its
    // rotation is ignored.
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t; t = t.parent)
                    if (t.gameObject.rigidbody) return t.gameObject.rigidbody;
                return null;
            }
        }

        internal Vector3 Min => transform.TransformPoint(center) - Extent;
        internal Vector3 Max => transform.TransformPoint(center) + Extent;
        Vector3 Extent
        {
            get
            {
                var s = Vector3.Scale(size, transform.lossyScale) / 2;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.material = new Material { mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class SkinnedMeshRenderer : Renderer { }
    public sealed class TextMesh : Component { public string text; }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
    }

    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Print("sound " + clip.name);
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0 }

    public sealed class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public float length;
    }

    // Plays one clip at a time; a clip that plays once ends after its length and hands on to the
    // next queued one.
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly List<AnimationState> queue = new List<AnimationState>();
        AnimationState current;
        float startTime;

        /// <summary>
        /// A name with no clip throws KeyNotFoundException here, and so do Play and PlayQueued;
        /// Unity's indexer gives null for it and its Play returns false.
        /// </summary>
        public AnimationState this[string name] => states[name];
        public void AddClip(string name, float length) => states[name] = new AnimationState { name = name, length = length };

        public string clip
        {
            get
            {
                Advance();
                return current?.name;
            }
        }

        void Advance()
        {
            while (true)
            {
                if (current == null)
                {
                    if (queue.Count == 0) return;
                    startTime = Time.time;
                }
                else if ((current.wrapMode == WrapMode.Default || current.wrapMode == WrapMode.Once) &&
                         Time.time - startTime >= current.length - 1e-4f)
                {
                    startTime += current.length;
                }
                else return;
                current = queue.Count > 0 ? queue[0] : null;
                if (queue.Count > 0) queue.RemoveAt(0);
            }
        }

        public bool Play(string name)
        {
            queue.Clear();
            current = states[name];
            startTime = Time.time;
            return true;
        }

        public AnimationState PlayQueued(string name, QueueMode mode)
        {
            Advance();
            if (current == null) Play(name);
            else queue.Add(states[name]);
            return states[name];
        }

        public void Stop()
        {
            queue.Clear();
            current = null;
        }

        public void Stop(string name)
        {
            Advance();
            if (current?.name == name) current = null;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                var go = GameObject.FindWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        // The direction in the camera's own axes through a screen point, at depth 1.
        Vector3 Local(float x, float y)
        {
            var tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3((x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height,
                (y / Screen.height * 2 - 1) * tan, 1);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * Local(position.x, position.y));
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Local(position.x, position.y) * position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var unit = Local(Screen.width, Screen.height);
            return new Vector3((local.x / local.z / unit.x + 1) * Screen.width / 2,
                (local.y / local.z / unit.y + 1) * Screen.height / 2, local.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) { gameObject = other; }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitFor;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class ExecuteInEditMode : Attribute { }
}
