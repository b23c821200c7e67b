// Stand-in for the Unity engine: objects, components, scripts and transforms. No rendering.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // The object, with its children, leaves the scene at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            Engine.destroying.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, whereas Unity applies it to the copy.
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            return copy;
        }

        // False for null or destroyed, as `if (comp)` reads it.
        public static implicit operator bool(Object obj)
        {
            GameObject owner = obj is Component component ? component.gameObject : obj as GameObject;
            return owner != null && !owner.destroyed;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Calls the script's own message method by name, private or not, where it declares one.
        internal void Call(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        // Joins the current scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent on an active object. This stub calls no message
            // here; Awake comes from LoadScene or Copy.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            // Unity sends OnEnable or OnDisable to the scripts here. This stub only sets the flag.
            activeSelf = value;
        }

        internal void Send(string message, Collider2D other)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                script.Call(message, other);
            }
        }

        // Copies the object, its children and their components into the scene, then wakes its scripts.
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (var component in components)
            {
                var clone = component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            foreach (var script in copy.components.OfType<MonoBehaviour>())
            {
                script.Call("Awake");
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        // The offset from the parent, kept as the parent moves.
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            // The world position is the parent's position plus the offset. The parent's scale and
            // rotation are ignored, whereas Unity applies both.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Unity keeps the world position when parent is assigned. This stub keeps
                // localPosition and never removes the child from its old parent's list.
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(float x, float y, float z)
        {
            eulerAngles = eulerAngles + new Vector3(x, y, z);
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }
}
