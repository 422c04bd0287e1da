// Stand-in for the Unity engine's objects (UnityEngine), which can't be had here: game objects,
// components, transforms, cloning and destruction, with only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>
        /// Clones the whole game object of original, with its children and components; references
        /// into the cloned tree point at the clones. The clone sits under the original's parent.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Like Unity, this clones the whole game object of a component; but Unity appends
            // "(Clone)" to the name and, with no parent given, places the clone at the scene root,
            // while this stub keeps the name and the original's parent.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            source.CloneTree(source.transform.parent, map);
            foreach (var copy in new List<object>(map.Values))
            {
                if (copy is Component component && !(copy is Transform))
                {
                    Remap(component, map);
                }
            }
            return (T)map[original];
        }

        private static void Remap(Component component, Dictionary<object, object> map)
        {
            for (var type = component.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(component);
                    if (value is IList list && !(value is Array))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (var item in list)
                        {
                            copy.Add(item != null && map.TryGetValue(item, out var mapped) ? mapped : item);
                        }
                        field.SetValue(component, copy);
                    }
                    else if (value != null && map.TryGetValue(value, out var mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a game object and its children from play at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy takes effect at the end of the frame and, given a component, removes
            // only that component; this stub removes at once and throws InvalidCastException for
            // anything but a GameObject.
            var gameObject = (GameObject)obj;
            gameObject.transform.SetParent(null, false);
            gameObject.Kill();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type));
        }

        private Component Attach(Component component)
        {
            component.owner = this;
            component.destroyed = false;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                behaviour.started = false;
                Engine.behaviours.Add(behaviour);
            }
            return component;
        }

        internal void CloneTree(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name);
            copy.active = active;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            for (int i = 1; i < components.Count; i++)
            {
                map[components[i]] = copy.Attach(components[i].Copy());
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CloneTree(copy.transform, map);
            }
        }

        internal void Kill()
        {
            destroyed = true;
            foreach (var component in components)
            {
                component.destroyed = true;
                if (component is Behaviour behaviour)
                {
                    Engine.behaviours.Remove(behaviour);
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Kill();
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;

        public bool isActiveAndEnabled { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// position is the parent's position plus the parent's lossy scale times localPosition;
    /// rotation is not applied to positions.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parent.position, scale = parent.lossyScale;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }
}
