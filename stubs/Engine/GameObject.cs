// Stand-in for UnityEngine.GameObject: a named node with an active flag, a Transform and a list of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live object without a parent, in creation order.
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        private bool activeSelf_ = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            roots.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return activeSelf_; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf_ && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            activeSelf_ = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        // Components of this object and its descendants, skipping inactive objects.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            if (activeInHierarchy)
            {
                Collect(this, list);
            }
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeSelf_)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Finds an active object by name, or by a path of names ("A/B/C"; a leading "/" starts at a root).
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string path = fromRoot ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject root in roots)
            {
                GameObject found = FindIn(root, first, rest, !fromRoot);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string first, string rest, bool deep)
        {
            if (!go.activeSelf_)
            {
                return null;
            }
            if (go.name == first)
            {
                if (rest == null)
                {
                    return go;
                }
                Transform t = go.transform.FindPath(rest);
                if ((object)t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            if (deep)
            {
                foreach (Transform child in go.transform.children)
                {
                    GameObject found = FindIn(child.gameObject, first, rest, true);
                    if ((object)found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        internal override void OnDestroyed()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            transform.Detach();
            roots.Remove(this);
        }
    }
}
