// Stand-in for the Unity engine (UnityEngine): objects, game objects with their components and the
// transform hierarchy. The engine is not rebuilt; these keep their state in memory and PlayerLoop
// (UnityEngine.PlayerLoop.cs) sends the per-frame messages to the live behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        private string _name = "";
        internal bool _destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return _name;
        }

        internal virtual void SetName(string value)
        {
            _name = value;
        }

        /// <summary>
        /// Destroys at once: a destroyed object compares equal to null from then on.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy only marks the object and removes it after the current Update loop.
            // This stub destroys at once, so the object already equals null on the next line.
            if (obj != null)
            {
                obj.DestroyObject();
            }
        }

        internal virtual void DestroyObject()
        {
            _destroyed = true;
        }

        // As in Unity, a destroyed object is equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return _destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Unity writes the type with its namespace, as in "Main Camera (UnityEngine.Camera)".
            // This stub writes the bare type name.
            return name + " (" + GetType().Name + ")";
        }
    }

    public class GameObject : Object
    {
        // Every live game object, in creation order.
        internal static readonly List<GameObject> s_live = new List<GameObject>();

        internal readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.gameObject = this;
            _components.Add(_transform);
            s_live.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && (_transform.parent is null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the components a [RequireComponent] names first, then the component; a behaviour
        /// gets Awake at once when the object is active, as in Unity.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }

            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            // Unity's serializer never leaves a serialized event null.
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (typeof(UnityEvent).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            _components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                PlayerLoop.Awake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (component is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The first live active object with this name; a name with '/' is a path of names down
        /// the hierarchy ("Arena_4/ArenaImage"), a leading '/' starts it at a root.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = (rooted ? name.Substring(1) : name).Split('/');
            foreach (GameObject gameObject in s_live)
            {
                if (gameObject.activeInHierarchy && MatchesPath(gameObject.transform, parts, rooted))
                {
                    return gameObject;
                }
            }
            return null;
        }

        private static bool MatchesPath(Transform transform, string[] parts, bool rooted)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (transform is null || transform.name != parts[i])
                {
                    return false;
                }
                transform = transform.parent;
            }
            return !rooted || transform is null;
        }

        internal override void DestroyObject()
        {
            if (_destroyed)
            {
                return;
            }
            foreach (Transform child in _transform.ChildList.ToArray())
            {
                child.gameObject.DestroyObject();
            }
            for (int i = _components.Count - 1; i >= 0; i--)
            {
                if (_components[i] is MonoBehaviour behaviour)
                {
                    PlayerLoop.Destroyed(behaviour);
                }
                _components[i]._destroyed = true;
            }
            _transform.Detach();
            s_live.Remove(this);
            _destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject is null ? null : gameObject.transform; }
        }

        internal override string GetName()
        {
            return gameObject is null ? base.GetName() : gameObject.name;
        }

        internal override void SetName(string value)
        {
            if (gameObject is null)
            {
                base.SetName(value);
            }
            else
            {
                gameObject.name = value;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal override void DestroyObject()
        {
            if (_destroyed)
            {
                return;
            }
            if (this is MonoBehaviour behaviour)
            {
                PlayerLoop.Destroyed(behaviour);
            }
            if (gameObject is not null)
            {
                gameObject._components.Remove(this);
            }
            _destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject is not null && !gameObject._destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// Place in the hierarchy: world position = parent's world position + parent's world rotation
    /// * localPosition; world rotation = parent's world rotation * localRotation (no scale).
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;

        internal Transform()
        {
        }

        internal List<Transform> ChildList
        {
            get { return _children; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        /// <summary>
        /// Moves under newParent (null: a root). worldPositionStays keeps the world position and
        /// rotation, otherwise the local ones are kept.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Detach();
            _parent = newParent;
            if (newParent is not null)
            {
                newParent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            if (gameObject.activeInHierarchy)
            {
                PlayerLoop.AwakeHierarchy(gameObject);
            }
        }

        internal void Detach()
        {
            if (_parent is not null)
            {
                _parent._children.Remove(this);
                _parent = null;
            }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 position
        {
            get { return _parent is null ? _localPosition : _parent.position + _parent.rotation * _localPosition; }
            set { _localPosition = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= _children.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            }
            return _children[index];
        }

        /// <summary>
        /// The direct child with this name, or null; "a/b" walks down a path of children.
        /// </summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        // Older name of Find, still used by src.
        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        internal override void DestroyObject()
        {
            Debug.LogError("Destroying the transform component is not allowed.");
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera that is rendering now: the host sets it while it renders, as
        /// PlayerLoop.DrawGizmos does while it draws.
        /// </summary>
        public static Camera current { get; set; }

        // Bit n set: the camera renders layer n. Everything by default.
        public int cullingMask { get; set; } = -1;
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name)
        {
            _name = name;
        }

        public bool IsName(string name)
        {
            // Here only the plain state name matches. Unity's IsName also accepts the name with
            // its layer in front, such as "Base Layer.Idle".
            return _name != null && _name == name;
        }
    }

    public class Animator : Behaviour
    {
        // The current state of the base layer (layer 0), the only layer the stand-in has.
        private string _state;

        /// <summary>
        /// Makes stateName the current state of the base layer.
        /// </summary>
        public void Play(string stateName)
        {
            // In this stub the state changes at once. In Unity, GetCurrentAnimatorStateInfo
            // reports the new state only after the Animator's next update.
            _state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(layerIndex == 0 ? _state : null);
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch { get; set; } = 1.0f;

        // Seconds into the clip; advances by deltaTime * pitch on each frame it plays.
        public float time { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Sets the flag only and leaves time as it is, so Play after Pause continues from
            // there. Unity's Play on a paused source starts the clip from the beginning, unlike
            // UnPause.
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
