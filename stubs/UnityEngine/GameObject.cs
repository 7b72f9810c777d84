// Stand-in for the Unity engine (not Unity itself): GameObject with components, tags, layers and
// active state, found by name or path among the objects of the loaded scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// False for prefab templates read by Resources.Load: they are never run or found.
        /// </summary>
        internal bool inScene;

        /// <summary>
        /// Any string is kept here, while Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        internal GameObject(string name, bool register, bool rect = false)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            AttachComponent(transform);
            if (register)
            {
                PlayerLoop.Register(this);
            }
        }

        internal void ReplaceTransform(Transform rect)
        {
            components[0] = rect;
            rect.TakePlaceOf(transform);
            rect.gameObject = this;
            transform = rect;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (inScene && wasActive != activeInHierarchy)
            {
                PlayerLoop.ActiveChanged(this, value);
            }
        }

        internal Component MakeComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            return c;
        }

        void AttachComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Any component type is added, even a second Transform, which Unity refuses with an error
        /// and a null result.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = MakeComponent(type);
            if (inScene)
            {
                PlayerLoop.ComponentAdded(c);
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The object's components in the order they were added (the host reads them).
        /// </summary>
        public Component[] GetComponents()
        {
            return components.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>
        /// The object's own components and those of its children that are active themselves; the
        /// object asked is searched whether it is active or not.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list)
        {
            foreach (Component c in go.components)
            {
                if (c is T found && !c.destroyed)
                {
                    list.Add(found);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child.gameObject, list);
                }
            }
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

        /// <summary>
        /// An active object by name, or by a path of names ("Canvas/Panel"), which starts at a
        /// scene root when it starts with '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (go.activeInHierarchy && go.name == parts[parts.Length - 1] && MatchesPath(go.transform, parts))
                {
                    return go;
                }
            }
            return null;
        }

        static bool MatchesPath(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
            }
            return parts[0].Length > 0 || t == null;
        }

        /// <summary>
        /// An undefined tag gives an empty array here, while Unity throws for a tag the project
        /// does not define.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
    }
}
