// Stands in for the Unity engine: objects, their components and the hierarchy of their transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;

        /// <summary>
        /// Only null is false here; Unity also treats a destroyed object as false, but here a
        /// destroyed object stays true.
        /// </summary>
        public static implicit operator bool(Object obj) => obj is not null;

        // Copies an object with its children and components; references inside the copy point at the copy.
        public static GameObject Instantiate(GameObject original) {
            var copies = new Dictionary<Object, Object>();
            foreach (var part in original.Tree()) {
                foreach (var obj in part.components.Prepend<Object>(part)) {
                    copies[obj] = (Object)obj.MemberwiseClone();
                }
            }
            foreach (var copy in copies.Values) {
                for (var type = copy.GetType(); type != null; type = type.BaseType) {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (field.GetValue(copy) is Object reference && copies.TryGetValue(reference, out var replacement)) {
                            field.SetValue(copy, replacement);
                        }
                    }
                }
                if (copy is GameObject gameObject) {
                    gameObject.components = gameObject.components.Select(component => (Component)copies[component]).ToList();
                    World.objects.Add(gameObject);
                }
                if (copy is MonoBehaviour behaviour) {
                    behaviour.awake = behaviour.started = false;
                }
            }
            var root = (GameObject)copies[original];
            root.name += "(Clone)";
            root.transform.parent = null;
            root.transform.localPosition = original.transform.position;
            return root;
        }

        // Removes an object and its children at the end of the frame.
        public static void Destroy(Object obj) => World.doomed.Add((GameObject)obj);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine) {
            var coroutine = new Coroutine { owner = this, steps = routine };
            World.routines.Add(coroutine);
            coroutine.Next();
        }

        public void StopAllCoroutines() => World.routines.RemoveAll(coroutine => coroutine.owner == this);

        // Calls the message of that name if the script has one, private or not.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class GameObject : Object {
        public readonly Transform transform;
        public string tag;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new();

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            World.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awake waits for the next World.Step here, while Unity calls it inside AddComponent when
        /// the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject FindGameObjectWithTag(string tag) => World.objects.Find(obj => obj.tag == tag && obj.activeInHierarchy);

        // This object and all below it.
        internal List<GameObject> Tree() => World.objects.Where(obj => obj.transform.parent == transform).SelectMany(child => child.Tree()).Prepend(this).ToList();

        internal void Send(string message, object arg) {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) {
                behaviour.Send(message, arg);
            }
        }
    }

    public class Transform : Component {
        public Transform parent;
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;

        public Vector3 position {
            // Position adds parent offsets only; Unity also applies the parents' rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }
}
