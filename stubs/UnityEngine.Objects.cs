// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, MonoBehaviour,
// Transform and the sphere collider): a plain scene graph for the scripts to run in, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A missing or destroyed object compares to false.</summary>
        public static implicit operator bool(Object target)
        {
            return !ReferenceEquals(target, null) && !target.destroyed;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject owner = target as GameObject ?? ((Component)target).gameObject;
            owner.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject() : this("GameObject")
        {
        }

        /// <summary>Throws before the host has started the engine, as the real types do outside its player.</summary>
        public GameObject(string name)
        {
            if (Player.IsRunning == false)
            {
                throw new InvalidOperationException("GameObject can only be created while the engine runs");
            }
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Player.objects.Add(this);
        }

        /// <summary>Adds the component and calls its Awake.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Player.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>This object first, then its children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return transform.SelfAndBelow().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Player.StartCoroutine(this, routine);
        }
    }

    /// <summary>Position and rotation (Euler angles in degrees, applied z, x, then y) relative to the parent.</summary>
    public class Transform : Component
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null) _parent._children.Remove(this);
                _parent = value;
                if (_parent != null) _parent._children.Add(this);
                position = world;
            }
        }

        internal Transform root { get { return _parent == null ? this : _parent.root; } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.TransformDirection(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformDirection(value - _parent.position); }
        }

        public Vector3 forward
        {
            get { return TransformDirection(new Vector3(0, 0, 1)); }
            set
            {
                Vector3 d = _parent == null ? value : _parent.InverseTransformDirection(value);
                double pitch = Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)), yaw = Math.Atan2(d.x, d.z);
                localEulerAngles = new Vector3((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
            }
        }

        public Vector3 right { get { return TransformDirection(new Vector3(1, 0, 0)); } }
        public Vector3 up { get { return TransformDirection(new Vector3(0, 1, 0)); } }

        public Vector3 TransformDirection(Vector3 direction)
        {
            Vector3 local = Rotate(localEulerAngles, direction);
            return _parent == null ? local : _parent.TransformDirection(local);
        }

        private Vector3 InverseTransformDirection(Vector3 d)
        {
            return new Vector3(Vector3.Dot(d, right), Vector3.Dot(d, up), Vector3.Dot(d, forward));
        }

        private static Vector3 Rotate(Vector3 degrees, Vector3 v)
        {
            double z = degrees.z * Math.PI / 180, x = degrees.x * Math.PI / 180, y = degrees.y * Math.PI / 180;
            v = new Vector3((float)(v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float)(v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
            v = new Vector3(v.x, (float)(v.y * Math.Cos(x) - v.z * Math.Sin(x)), (float)(v.y * Math.Sin(x) + v.z * Math.Cos(x)));
            return new Vector3((float)(v.x * Math.Cos(y) + v.z * Math.Sin(y)), v.y, (float)(-v.x * Math.Sin(y) + v.z * Math.Cos(y)));
        }

        internal IEnumerable<Transform> SelfAndBelow()
        {
            return new[] { this }.Concat(_children.SelectMany(c => c.SelfAndBelow()));
        }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get { return new Bounds { size = new Vector3(2 * radius, 2 * radius, 2 * radius) }; }
        }
    }
}
