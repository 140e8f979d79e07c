// A plain stand-in for the Unity engine, which these machines lack: bodies, colliders, cameras,
// renderers, UI text and scenes. Bodies move by their velocity and colliders meet as boxes; there are
// no contacts and nothing is drawn.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, drag;
        public bool useGravity = true, isKinematic;
        internal bool asleep;
        /// <summary>Acceleration gathered for the next physics step.</summary>
        internal Vector3 pushes;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            asleep = false;
            if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.VelocityChange) velocity += force;
            else pushes += mode == ForceMode.Force ? force / mass : force;
        }

        /// <summary>Stops the body until the next force.</summary>
        public void Sleep()
        {
            asleep = true;
            velocity = pushes = Vector3.zero;
        }

        internal void Step(float dt)
        {
            if (useGravity) pushes += new Vector3(0, -9.81f, 0);
            velocity = (velocity + pushes * dt) / (1 + drag * dt);
            pushes = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class PhysicMaterial
    {
        public float dynamicFriction = 0.6f;
    }

    /// <summary>An axis-aligned box of size, centred at its transform.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public PhysicMaterial material = new PhysicMaterial();

        /// <summary>The body that moves this collider: on its object or the nearest parent.</summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Vector3 c = transform.position, h = size / 2;
            return new Vector3(Math.Clamp(position.x, c.x - h.x, c.x + h.x), Math.Clamp(position.y, c.y - h.y, c.y + h.y),
                Math.Clamp(position.z, c.z - h.z, c.z + h.z));
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public int cullingMask = -1;
    }

    public struct LayerMask
    {
        /// <summary>Unity's built-in layers, then the game's user layer 8.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "IceGlow" };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    /// <summary>Unity's log, kept apart from the program's own output: on stderr.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;

        public static void Quit() => isPlaying = false;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: every object not kept by DontDestroyOnLoad goes.</summary>
        public static void LoadScene(string sceneName) => Host.loading = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.scene };
    }
}
