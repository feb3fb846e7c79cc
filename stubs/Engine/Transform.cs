// Stand-in for UnityEngine.Transform: local position, rotation and scale, and the parent/children links.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parent_;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; } = Vector3.zero;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parent_; }
            set
            {
                if (ReferenceEquals(parent_, value))
                {
                    return;
                }
                bool was = gameObject.activeInHierarchy;
                Detach();
                Attach(value);
                gameObject.Changed(was);
            }
        }

        // Links this transform under the parent (or among the roots when null) without sending anything.
        internal void Attach(Transform parent)
        {
            parent_ = parent;
            if ((object)parent == null)
            {
                if (gameObject.live)
                {
                    GameObject.roots.Add(gameObject);
                }
            }
            else
            {
                parent.children.Add(this);
            }
        }

        // Takes this transform out of its parent's children (or the roots) without adding it elsewhere.
        internal void Detach()
        {
            if ((object)parent_ != null)
            {
                parent_.children.Remove(this);
                parent_ = null;
            }
            else
            {
                GameObject.roots.Remove(gameObject);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Unity 4's name for finding a descendant by a path of child names ("A/B"), active or not.
        public Transform FindChild(string name)
        {
            return FindPath(name);
        }

        internal Transform FindPath(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }
    }
}
