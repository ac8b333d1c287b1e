// Stand-in for the Unity engine: camera, physics, input, audio, rendering and the navigation agent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The screen is fixed at 1920 by 1080 and every camera projects orthographically, where
        /// Unity uses the real screen size and a perspective camera by default.
        /// </summary>
        const float Width = 1920, Height = 1080;

        public float orthographicSize = 5;

        /// <summary>
        /// Takes the first enabled camera of any tag, where Unity's Camera.main takes the first
        /// enabled one tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        // Orthographic: a world unit is Height / 2 / orthographicSize pixels, seen along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float pixels = Height / 2 / orthographicSize;
            return new Vector3(Width / 2 + local.x * pixels, Height / 2 + local.y * pixels, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new(position.x / Width, position.y / Height, position.z);

        public Ray ScreenPointToRay(Vector3 position)
        {
            float units = orthographicSize / (Height / 2);
            var offset = new Vector3((position.x - Width / 2) * units, (position.y - Height / 2) * units, 0);
            return new Ray { origin = transform.position + transform.rotation * offset, direction = transform.forward };
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    /// <summary>An axis-aligned box of size around its object.</summary>
    public class Collider : Component
    {
        /// <summary>
        /// Unity's Collider is abstract and has no size; here every collider acts as a box, like
        /// BoxCollider, and ignores rotation.
        /// </summary>
        public Vector3 size = new(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>The nearest active collider that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                var centre = c.transform.position;
                float enter = 0, leave = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float low = centre[i] - c.size[i] / 2, high = centre[i] + c.size[i] / 2, o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < low || o > high) leave = -1;
                        continue;
                    }
                    float a = (low - o) / d, b = (high - o) / d;
                    enter = Math.Max(enter, Math.Min(a, b));
                    leave = Math.Min(leave, Math.Max(a, b));
                }
                if (enter <= leave && enter < nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * enter };
                }
            }
            return hitInfo.collider is not null;
        }
    }

    /// <summary>
    /// Only R is defined, where Unity's KeyCode names every key.
    /// </summary>
    public enum KeyCode { R }

    /// <summary>The host holds or releases buttons and keys and sets axes; Down and Up are the changes since the last frame.</summary>
    public static class Input
    {
        static HashSet<object> held = new(), before = new();
        static readonly Dictionary<string, float> axes = new();

        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetMouseButtonDown(int button) => held.Contains(button) && !before.Contains(button);
        public static bool GetMouseButtonUp(int button) => !held.Contains(button) && before.Contains(button);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        /// <summary>For the host: a mouse button (int) or a KeyCode held down or released.</summary>
        public static void Hold(object control, bool down)
        {
            if (down) held.Add(control);
            else held.Remove(control);
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame() => before = new HashSet<object>(held);

        internal static void Reset()
        {
            held.Clear();
            before.Clear();
            axes.Clear();
            mousePosition = default;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            foreach (var b in Object.FindObjectsOfType<Behaviour>()) Engine.Call(b, "OnApplicationQuit");
            Engine.QuitCalled = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AudioClip : Object { }

    /// <summary>The speaker's stand-in: each sound is a line naming the clip, pitch and volume.</summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;

        public void PlayOneShot(AudioClip clip) => Console.WriteLine(FormattableString.Invariant($"sound {clip.name} pitch {pitch} volume {volume}"));
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        [NonSerialized] readonly Dictionary<string, int> integers = new();

        public void SetInteger(string name, int value) => integers[name] = value;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class MeshRenderer : Behaviour
    {
        public Material[] materials = Array.Empty<Material>();
    }

    public class Canvas : Behaviour { }

    public class CanvasRenderer : Component
    {
        public float alpha = 1;

        public void SetAlpha(float value) => alpha = value;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object on the ground plane toward destination at speed, and stops on it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        public Vector3 velocity;

        public void SetDestination(Vector3 target) => destination = target;

        void Update()
        {
            var position = transform.position;
            var way = new Vector3(destination.x - position.x, 0, destination.z - position.z);
            float step = speed * Time.deltaTime, distance = way.magnitude;
            // Goes straight at constant speed, with no path finding, acceleration or stopping
            // distance, unlike Unity's agent, which follows the baked NavMesh.
            var move = distance > step ? way * (step / distance) : way;
            transform.position = position + move;
            velocity = Time.deltaTime > 0 ? move * (1 / Time.deltaTime) : new Vector3();
        }
    }
}
