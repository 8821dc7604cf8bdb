// Stand-in for Unity's scene tree (UnityEngine): objects, components and transforms, with only the
// members that the scripts call. Nothing is rendered: a scene is objects in memory that Host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>Copies a GameObject's tree and its components.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject works here; a component original fails, though Unity copies it
            // with its object.
            GameObject copy = Copy(original as GameObject);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }

        static GameObject Copy(GameObject source)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                // A shallow copy: lists, arrays and references into the source tree stay shared,
                // while Unity copies serialized fields and remaps references within the copied
                // tree.
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = (Transform)copy.components[0];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Takes an object out of the scene at once, with its children and coroutines.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            // Removal is immediate and sends no OnDestroy; Unity destroys at the end of the frame
            // and calls OnDestroy.
            foreach (GameObject each in gameObject.Tree().ToList())
            {
                each.destroyed = true;
                each.components.ForEach(c => c.destroyed = true);
                Host.objects.Remove(each);
            }
            gameObject.transform.SetParent(null);
        }

        /// <summary>Keeps a root object and its children when a level loads.</summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        /// <summary>The transform is a RectTransform when that type is named.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type kind = components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform);
            transform = (Transform)AddComponent(kind);
            foreach (Type type in components.Where(t => t != kind))
                AddComponent(type);
            Host.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs, unlike Unity's AddComponent.
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        /// <summary>
        /// Only a flag changes: Unity also sends OnEnable or OnDisable, and deactivating stops the
        /// object's coroutines.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A bare name finds any active object; "A/B" finds B directly under the root A.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            GameObject found = Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == path[0] && (path.Length == 1 || g.transform.parent == null));
            for (int i = 1; found != null && i < path.Length; i++)
                found = found.transform.children.Select(c => c.gameObject).FirstOrDefault(g => g.activeInHierarchy && g.name == path[i]);
            return found;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Calls the named method, private ones too, on each script of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // options is ignored: with RequireReceiver, Unity logs an error when nothing receives
            // the message.
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().ToList())
                Host.Call(script, methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine up to its first yield now, the rest in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, which Unity refuses with an error.
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Host.Step(coroutine);
            if (!coroutine.done)
                Host.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    /// <summary>Position and rotation relative to the parent; no scale.</summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value.normalized : value.normalized;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        /// <summary>Set by the host: there is no layout here.</summary>
        public Rect rect;
    }
}
