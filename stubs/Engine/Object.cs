// Stand-in for UnityEngine.Object: the base of engine objects, false as a bool once destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string name_;

        // Set when a Destroy takes effect; a destroyed object compares equal to null, as in Unity.
        internal bool destroyed;

        public virtual string name
        {
            get { return name_; }
            set { name_ = value; }
        }

        // Removes the object at the end of the frame, as Unity does.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !Host.destroying.Contains(obj))
            {
                Host.destroying.Add(obj);
            }
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        // A copy of the object's whole hierarchy in the scene, named "<name>(Clone)"; references inside it point
        // at the copies. The copy gets Awake and OnEnable if active; for a component, its copy is returned.
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component)
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, copies);
                }
            }
            copy.name = source.name + "(Clone)";
            Host.Place(copy);
            return copies[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.activeSelf_ = source.activeSelf_;
            copy.transform.Attach(parent);
            copies[source] = copy;
            foreach (Component c in source.components)
            {
                copies[c] = c is Transform ? copy.transform : copy.Add(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        // The stand-ins' own components are plain data and copy whole; the game's copy their serialized (public) fields.
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            Transform t = source as Transform;
            if (t != null)
            {
                copy.transform.localPosition = t.localPosition;
                copy.transform.localRotation = t.localRotation;
                copy.transform.localScale = t.localScale;
                return;
            }
            Behaviour behaviour = source as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)copy).enabled_ = behaviour.enabled_;
            }
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((engine || f.IsPublic) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(source), copies));
                    }
                }
            }
        }

        // An object of the copied hierarchy becomes its copy; arrays, lists and [Serializable] groups are copied
        // element by element.
        private static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            Object obj = value as Object;
            Object copy;
            if ((object)obj != null && copies.TryGetValue(obj, out copy))
            {
                return copy;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), copies), i);
                }
                return result;
            }
            if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    result.Add(CopyValue(item, copies));
                }
                return result;
            }
            if (value != null && ViewFile.IsSerializableClass(value.GetType()))
            {
                object result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    f.SetValue(result, CopyValue(f.GetValue(value), copies));
                }
                return result;
            }
            return value;
        }

        // Keeps the object through scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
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
