// Stand-in for UnityEngine.GameObject: a named node with an active flag, a Transform and a list of components; in the scene it sends its components their messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every object in the scene without a parent, in creation order.
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;

        // In the scene; a template loaded from Resources is not, and gets no messages.
        internal bool live;

        // Kept across scene loads (DontDestroyOnLoad).
        internal bool kept;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            this.live = live;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (live)
            {
                roots.Add(this);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return activeSelf_; }
        }

        /// <summary>
        /// This property is internal in this stub, whereas Unity exposes activeInHierarchy
        /// publicly.
        /// </summary>
        internal bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return activeSelf_ && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf_ = value;
            Changed(was);
        }

        // Sends Awake/OnEnable or OnDisable down the tree when a change of state or parent made it active or inactive.
        internal void Changed(bool wasActive)
        {
            if (live && !destroyed && wasActive != activeInHierarchy)
            {
                if (wasActive)
                {
                    Sleep();
                }
                else
                {
                    Wake();
                }
            }
        }

        internal void Wake()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && activeInHierarchy)
                {
                    behaviour.Wake();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf_ && activeInHierarchy)
                {
                    child.gameObject.Wake();
                }
            }
        }

        private void Sleep()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.Sleep();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf_)
                {
                    child.gameObject.Sleep();
                }
            }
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

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        // Components of this object and its descendants, skipping inactive objects.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Host.Tree(this, true))
            {
                list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Add(typeof(T));
            MonoBehaviour behaviour = c as MonoBehaviour;
            if (behaviour != null && live && activeInHierarchy)
            {
                behaviour.Wake();
            }
            return c;
        }

        // Attaches a new component without sending it anything.
        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // Calls the method so named on every component of this object.
        internal void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                // Each component gets the message through Messages.Send, which silently skips a
                // component with no matching method, so no error is raised when nothing receives
                // it; Unity's SendMessage with its default options logs an error when no component
                // has a receiver.
                Messages.Send(c, methodName, value);
            }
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

        // Destruction: OnDisable down the tree if it was active, OnDestroy, then out of its parent.
        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (live && activeInHierarchy)
            {
                Sleep();
            }
            Release();
            transform.Detach();
        }

        private void Release()
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is Transform))
                {
                    c.Release();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Release();
            }
            // The transform goes last: OnDestroy may still use it.
            transform.Release();
            destroyed = true;
        }
    }
}
