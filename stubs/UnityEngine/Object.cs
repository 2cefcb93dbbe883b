// Stand-in for the Unity engine (not Unity itself): objects, components and behaviours as the game's scripts use them.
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
        internal bool destroyed;

        public static implicit operator bool(Object obj) => !(obj is null || obj.destroyed);
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Copies the GameObject with its components' fields; the copy is active, as a prefab's instance is.
        public static T Instantiate<T>(T original) where T : Object
        {
            var from = original as GameObject ?? (original as Component).gameObject;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform.position = from.transform.position;
            copy.transform.localScale = from.transform.localScale;
            // Children are not copied, and fields referring to the original's components still
            // point there. Unity copies the hierarchy, remaps such references and keeps the
            // original's active state.
            foreach (var component in from.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.SetActive(true);
            return original is GameObject ? copy as T : copy.components[from.components.IndexOf(original as Component)] as T;
        }

        public static void Destroy(Object obj)
        {
            // Destruction is immediate here; Unity waits until the end of the current frame.
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components.ToArray())
                    Destroy(component);
                Engine.objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                Engine.routines.RemoveAll(r => r.owner == component);
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                    behaviour.Call("OnDestroy");
            }
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.keep = true;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity.
            activeSelf = value;
            if (!value)
                Engine.routines.RemoveAll(r => r.owner.gameObject == this);
            else if (!Engine.loading)
                Wake();
        }

        internal void Wake()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (!Engine.loading)
                Wake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            // A null parent throws here and the old parent keeps this child; Unity accepts null to
            // unparent.
            this.parent = parent;
            parent.children.Add(this);
        }

        /// <summary>
        /// Only direct children match, by exact name; Unity's Transform.Find also follows paths
        /// such as a/b.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public IEnumerator GetEnumerator() => children.GetEnumerator();

        public T[] GetComponentsInChildren<T>() => !gameObject.activeInHierarchy ? new T[0]
            : gameObject.components.OfType<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal void Call(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

        internal void Wake()
        {
            if (awoken || !gameObject.activeInHierarchy)
                return;
            awoken = true;
            Call("Awake");
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
