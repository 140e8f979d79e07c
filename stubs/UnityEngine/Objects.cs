// A plain stand-in for the Unity engine, which these machines lack: game objects, their components and
// the lifecycle that Unity gives scripts. No rendering; the frame itself is run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        /// <summary>A copy of the original game object, its components and children, under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied here, and Destroy below likewise takes only a
            // GameObject. Unity's Instantiate also takes a component and returns its copy, and
            // Unity's Destroy removes a single component, where these casts throw.
            var copy = ((GameObject)(Object)original).Copy(parent);
            copy.Wake();
            return (T)(Object)copy;
        }

        /// <summary>Destroys the game object at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroying.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string name, tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            active = value;
            Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as Behaviour)?.Sync();
            return component;
        }

        /// <summary>
        /// Names are matched whole, whereas Unity also reads a slash-separated path here.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        /// <summary>Lets each script here and below catch up with a change of activity.</summary>
        internal void Wake()
        {
            foreach (var behaviour in components.OfType<Behaviour>().ToList()) behaviour.Sync();
            foreach (var child in transform.children.ToList()) child.gameObject.Wake();
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, active = active };
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.local = transform.local;
            // MemberwiseClone keeps every reference as it was, so a copied script still points at
            // the original's objects. Unity's Instantiate remaps references inside the copied
            // hierarchy.
            foreach (var component in components.Skip(1)) copy.components.Add(component.CopyTo(copy));
            foreach (var child in transform.children.ToList()) child.gameObject.Copy(copy.transform);
            return copy;
        }

        /// <summary>
        /// No OnDestroy is sent here, unlike in Unity.
        /// </summary>
        internal void Remove()
        {
            destroyed = true;
            Host.objects.Remove(this);
            foreach (var child in transform.children) child.gameObject.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, on;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Sync();
            }
        }

        internal bool running => started && isEnabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Awake once when its object is first active within a frame, then OnEnable on each change of
        /// enabled or activity to on.
        /// </summary>
        internal void Sync()
        {
            bool active = gameObject.activeInHierarchy;
            if (!awoken)
            {
                // Outside a frame, AddComponent and SetActive leave Awake and OnEnable for the
                // next Frame, whereas Unity runs them at once on an active object.
                if (!active || !Host.inFrame) return;
                awoken = true;
                Host.Call(this, "Awake");
            }
            bool was = on;
            on = active && isEnabled;
            // No OnDisable is ever sent when a script turns off, unlike in Unity.
            if (on && !was) Host.Call(this, "OnEnable");
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Behaviour)base.CopyTo(owner);
            copy.awoken = copy.started = copy.on = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now, and on from there in later frames.</summary>
        public void StartCoroutine(IEnumerator routine) => Host.Resume(new Host.Routine { owner = this, steps = routine });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Position and rotation through the parent; localScale is kept, not applied.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal N.Quaternion local = N.Quaternion.Identity;
        public Vector3 localPosition, localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var (p, r) = (position, world);
                Attach(value);
                (position, world) = (p, r);
            }
        }

        internal void Attach(Transform parent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
        }

        N.Quaternion world
        {
            get => parent == null ? local : parent.world * local;
            set => local = parent == null ? value : N.Quaternion.Inverse(parent.world) * value;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Quaternion.Turn(parent.world, localPosition);
            set => localPosition = parent == null ? value : Quaternion.Turn(N.Quaternion.Inverse(parent.world), value - parent.position);
        }

        public Quaternion rotation
        {
            get => new Quaternion { q = world };
            set => world = value.q;
        }

        public Vector3 forward
        {
            get => Quaternion.Turn(world, Vector3.forward);
            set => world = Quaternion.LookRotation(value, Vector3.up);
        }

        public Vector3 up => Quaternion.Turn(world, Vector3.up);
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        /// <summary>Euler angles in local space.</summary>
        public void Rotate(Vector3 eulers) => local *= Quaternion.Euler(eulers.x, eulers.y, eulers.z).q;

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.World) world = Quaternion.AngleAxis(angle, axis) * world;
            else local *= Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => world = Quaternion.LookRotation(worldPosition - position, worldUp);
    }
}
