// Stand-in for the Unity engine's object model: objects, components, behaviours and transforms, as
// plain C# objects in the one loaded scene that Host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the whole hierarchy with its components' fields; references that point inside the
        /// original point to the matching clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, clones);
            Object Map(Object item) => item != null && clones.TryGetValue(item, out Object clone) ? clone : item;
            List<Component> added = clones.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
            foreach (Component component in added)
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if (value is Object[] array)
                        {
                            Object[] items = (Object[])array.Clone();
                            for (int i = 0; i < items.Length; i++)
                            {
                                items[i] = Map(items[i]);
                            }
                            field.SetValue(component, items);
                        }
                        else if (value is Object item)
                        {
                            field.SetValue(component, Map(item));
                        }
                    }
                }
            }
            // Awake runs on every cloned behaviour, inactive objects included, unlike Unity, which
            // waits until the object is active.
            foreach (MonoBehaviour behaviour in added.OfType<MonoBehaviour>())
            {
                Host.Call(behaviour, "Awake");
            }
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> clones)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                // Every field is copied, private ones too, and arrays of non-Object items stay
                // shared with the original, whereas Unity copies only serialized fields and gives
                // the clone arrays of its own.
                Component clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                clones[component] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform, clones);
            }
            return copy;
        }

        /// <summary>Removes the object and its children at the end of the frame, or t seconds later.</summary>
        public static void Destroy(GameObject obj, float t = 0f)
        {
            Host.doomed.Add((obj, Host.time + t));
        }

        /// <summary>
        /// Inactive objects are found too, unlike Unity, which skips them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => Host.Components().OfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => Host.Components().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";

        public readonly Transform transform;

        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only the flag changes: Host still starts and updates the behaviours of inactive objects
        /// and the Find methods still return them, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Call(component, "Awake");
            return component;
        }

        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(o => o.tag == tag);

        internal void Send(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Host.Call(behaviour, message, argument);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Call(this, methodName));

        public void StartCoroutine(IEnumerator routine) => Host.Start(this, routine);
    }

    /// <summary>Position and rotation relative to the parent; no scale.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;

        public Quaternion localRotation = Quaternion.identity;

        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.Inverse() * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.Inverse() * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 forward => rotation * Vector3.forward;

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }
    }
}
