// Stand-in for the Unity engine (UnityEngine): its frame loop, input, physics and scene loading, with
// the host's side that a start or a test drives in place of the engine's player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using NumericVector = System.Numerics.Vector3;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: the scene's objects and the frame step.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Empties the scene and clears input, cursor and the scene name.
        /// </summary>
        public static void Reset()
        {
            Unload();
            Input.held.Clear();
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            SceneManager.activeSceneName = "";
        }

        /// <summary>
        /// Awake of each behaviour on an active object that has not had it, disabled ones too, then
        /// Start of each enabled one that has not had it.
        /// </summary>
        public static void Wake()
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }

        /// <summary>
        /// One frame: Wake, enter and exit messages where a trigger and a solid collider start or stop
        /// overlapping, then Update of each enabled behaviour on an active object.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            Wake();

            List<Collider> colliders = Active<Collider>();
            HashSet<(Collider, Collider)> current = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].isTrigger != colliders[j].isTrigger && colliders[i].Overlaps(colliders[j]))
                    {
                        current.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in current.Except(touching).ToList())
            {
                SendTrigger(a, b, "OnTriggerEnter");
            }
            foreach ((Collider a, Collider b) in touching.Except(current).ToList())
            {
                SendTrigger(a, b, "OnTriggerExit");
            }
            touching = current;

            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            Input.EndFrame();
        }

        internal static void Unload()
        {
            objects.Clear();
            touching.Clear();
        }

        /// <summary>
        /// The components of type T on active objects.
        /// </summary>
        internal static List<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        private static void SendTrigger(Collider a, Collider b, string message)
        {
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                if (self.gameObject.activeInHierarchy)
                {
                    foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>())
                    {
                        Call(behaviour, message, other);
                    }
                }
            }
        }

        private static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        A, D, S, W, LeftShift, Mouse0, Mouse1
    }

    public static class Input
    {
        /// <summary>
        /// Host side: the keys and mouse buttons (Mouse0 is the left) held this frame.
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }
    }

    public enum CursorLockMode
    {
        None, Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = NumericVector.Normalize(direction);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>
        /// Hits the nearest collider on a layer in layerMask that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider collider in Engine.Active<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                NumericVector centre = collider.transform.position - ray.origin;
                NumericVector half = 0.5f * collider.size;
                NumericVector near = (centre - half) / ray.direction;
                NumericVector far = (centre + half) / ray.direction;
                NumericVector first = NumericVector.Min(near, far);
                NumericVector last = NumericVector.Max(near, far);
                float enter = Mathf.Max(first.X, first.Y, first.Z);
                float exit = Math.Min(last.X, Math.Min(last.Y, last.Z));
                if (enter <= exit && exit >= 0 && enter <= nearest)
                {
                    nearest = Math.Max(enter, 0);
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Host side: the active scene's name.
        /// </summary>
        public static string activeSceneName = "";

        /// <summary>
        /// Makes the named scene active and unloads the current scene's objects; this frame's updates
        /// still run. There are no scene files, so a loaded scene is empty.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            activeSceneName = sceneName;
            Engine.Unload();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds the namespace that OfferingBowl names.
    /// </summary>
    internal static class Placeholder
    {
    }
}
