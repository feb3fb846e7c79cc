// Stand-in for UnityEngine.Object: the base of engine objects, false as a bool once destroyed.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string name_;

        // Set by Destroy; a destroyed object compares equal to null, as in Unity.
        internal bool destroyed;

        public virtual string name
        {
            get { return name_; }
            set { name_ = value; }
        }

        internal virtual void OnDestroyed()
        {
        }

        public static void Destroy(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            obj.OnDestroyed();
        }

        // A deep copy of the hierarchy belongs to the engine at work.
        public static Object Instantiate(Object original)
        {
            throw new NotImplementedException();
        }

        private static bool IsAlive(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static implicit operator bool(Object obj)
        {
            return IsAlive(obj);
        }

        public static bool operator ==(Object x, Object y)
        {
            // As Unity: a destroyed object equals null; two live or dead objects compare by reference.
            if ((object)y == null)
            {
                return !IsAlive(x);
            }
            if ((object)x == null)
            {
                return !IsAlive(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if ((object)obj == null && other != null)
            {
                return false;
            }
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }
}
