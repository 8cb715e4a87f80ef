// Stand-in for the Unity engine (UnityEngine): game objects and the components that the scripts use.
using System;
using System.Collections.Generic;
using NumericVector = System.Numerics.Vector3;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// The engine calls its Awake, Start, Update and trigger methods by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only sets the flag; Unity also sends OnEnable or OnDisable to the object's
            // behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }
    }

    /// <summary>
    /// Position and rotation relative to the parent; Euler angles in degrees, applied Z, then X,
    /// then Y. Scale is always 1.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal Quaternion localRotation = Quaternion.Identity;
        public Vector3 localPosition;

        internal Quaternion rotation => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.Direction(localPosition);
            set => localPosition = parentTransform == null ? value : NumericVector.Transform(value - parentTransform.position, Quaternion.Inverse(parentTransform.rotation));
        }

        public Vector3 forward => Direction(NumericVector.UnitZ);

        public Vector3 right => Direction(NumericVector.UnitX);

        public Vector3 localEulerAngles
        {
            get
            {
                NumericVector front = NumericVector.Transform(NumericVector.UnitZ, localRotation);
                NumericVector side = NumericVector.Transform(NumericVector.UnitX, localRotation);
                NumericVector up = NumericVector.Transform(NumericVector.UnitY, localRotation);
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-front.Y, -1f, 1f))), Degrees(MathF.Atan2(front.X, front.Z)), Degrees(MathF.Atan2(side.Y, up.Y)));
            }
            set => localRotation = FromEuler(value);
        }

        /// <summary>
        /// Setting it keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform = value;
                localRotation = value == null ? worldRotation : Quaternion.Inverse(value.rotation) * worldRotation;
                position = worldPosition;
            }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation *= FromEuler(eulers);
        }

        private Vector3 Direction(Vector3 local) => NumericVector.Transform(local, rotation);

        private static Quaternion FromEuler(Vector3 degrees)
        {
            float toRadians = MathF.PI / 180f;
            return Quaternion.CreateFromYawPitchRoll(degrees.y * toRadians, degrees.x * toRadians, degrees.z * toRadians);
        }

        private static float Degrees(float radians) => (radians * 180f / MathF.PI % 360f + 360f) % 360f;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }

    /// <summary>
    /// Plays nothing; keeps the bools set on it.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Material : Object
    {
        public Material(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Draws nothing; holds the material it would draw with.
    /// </summary>
    public class MeshRenderer : Component
    {
        /// <summary>
        /// A plain field; in Unity, reading Renderer.material returns an instance copy of the
        /// material, named with an "(Instance)" suffix.
        /// </summary>
        public Material material;
    }

    /// <summary>
    /// A box of the given size centred on its object and aligned with the world axes; it counts
    /// only while its object is active.
    /// </summary>
    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider class has no size field; BoxCollider has one, together with a
        /// center offset that this stub lacks.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal bool Overlaps(Collider other)
        {
            Vector3 apart = transform.position - other.transform.position;
            Vector3 reach = 0.5f * (size + other.size);
            return Math.Abs(apart.x) < reach.x && Math.Abs(apart.y) < reach.y && Math.Abs(apart.z) < reach.z;
        }
    }
}
