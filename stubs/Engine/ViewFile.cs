// Stand-in for Unity's scene and prefab files: the view-file reader. A view file is JSON, one object per node:
// { "name", "active": false, "count": N, "components": [ { "type", field: value, ... } ], "children": [ ... ] }.
// Fields the file leaves unset are bound by name to the nearest descendant, as the views expect.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Turns a JSON view file into a detached tree of GameObjects in two passes for each root node.
    /// The first pass, Build, creates the objects and their components recursively and collects
    /// each component together with its JSON entry. Only once the whole tree exists are those
    /// entries applied as field or property values, because an object reference is a path resolved
    /// from the root and may point to any node in the tree. The pairs of component and member name
    /// set in that step are then handed to Bind, so that its name-based filling skips them and
    /// never overwrites a value the file gave.
    /// </summary>
    internal static class ViewFile
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Builds the roots of the file (one node, or an array of them) outside the scene.
        internal static List<GameObject> Read(string file)
        {
            List<GameObject> roots = new List<GameObject>();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement top = doc.RootElement;
                List<JsonElement> nodes = new List<JsonElement>();
                if (top.ValueKind == JsonValueKind.Array)
                {
                    nodes.AddRange(top.EnumerateArray());
                }
                else
                {
                    nodes.Add(top);
                }
                foreach (JsonElement node in nodes)
                {
                    List<KeyValuePair<Component, JsonElement>> settings = new List<KeyValuePair<Component, JsonElement>>();
                    GameObject root = Build(node, null, settings);
                    HashSet<(Component, string)> set = new HashSet<(Component, string)>();
                    foreach (KeyValuePair<Component, JsonElement> setting in settings)
                    {
                        foreach (JsonProperty p in setting.Value.EnumerateObject())
                        {
                            if (p.Name != "type")
                            {
                                Set(setting.Key, p.Name, p.Value, root);
                                set.Add((setting.Key, p.Name));
                            }
                        }
                    }
                    Bind(root, set);
                    roots.Add(root);
                }
            }
            return roots;
        }

        // Builds the node (or its "count" copies named 0..N-1) under the parent; returns the last one built.
        private static GameObject Build(JsonElement node, Transform parent, List<KeyValuePair<Component, JsonElement>> settings)
        {
            JsonElement value;
            int count = node.TryGetProperty("count", out value) ? value.GetInt32() : -1;
            GameObject go = null;
            for (int i = 0; i < (count < 0 ? 1 : count); i++)
            {
                go = new GameObject(count >= 0 ? i.ToString() : node.TryGetProperty("name", out value) ? value.GetString() : "GameObject", false);
                go.activeSelf_ = !node.TryGetProperty("active", out value) || value.GetBoolean();
                go.transform.Attach(parent);
                if (node.TryGetProperty("components", out value))
                {
                    foreach (JsonElement component in value.EnumerateArray())
                    {
                        Type type = FindType(component.GetProperty("type").GetString());
                        settings.Add(new KeyValuePair<Component, JsonElement>(type == typeof(Transform) ? go.transform : go.Add(type), component));
                    }
                }
                if (node.TryGetProperty("children", out value))
                {
                    foreach (JsonElement child in value.EnumerateArray())
                    {
                        Build(child, go.transform, settings);
                    }
                }
            }
            return go;
        }

        // A full type name from any loaded assembly; engine types by their short name.
        private static Type FindType(string name)
        {
            Type type = typeof(Object).Assembly.GetType("UnityEngine." + name);
            if (type != null)
            {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name);
                if (type != null && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            throw new InvalidDataException("View file names an unknown component type: " + name);
        }

        private static void Set(Component component, string name, JsonElement value, GameObject root)
        {
            for (Type t = component.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Members);
                if (field != null)
                {
                    field.SetValue(component, Value(value, field.FieldType, root));
                    return;
                }
                PropertyInfo property = t.GetProperty(name, Members);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(component, Value(value, property.PropertyType, root));
                    return;
                }
            }
            throw new InvalidDataException("View file sets an unknown member: " + component.GetType().Name + "." + name);
        }

        // Numbers, strings, booleans, enums by name, vectors as [x, y, z], and objects by their path from the root ("" is the root).
        private static object Value(JsonElement value, Type type, GameObject root)
        {
            if (type == typeof(Vector3))
            {
                return new Vector3(value[0].GetSingle(), value[1].GetSingle(), value[2].GetSingle());
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                string path = value.GetString();
                Transform t = path == "" ? root.transform : root.transform.FindPath(path);
                if ((object)t == null)
                {
                    throw new InvalidDataException("View file names a missing object: " + path);
                }
                return Of(t.gameObject, type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.GetString());
            }
            if (type == typeof(string))
            {
                return value.GetString();
            }
            if (type == typeof(bool))
            {
                return value.GetBoolean();
            }
            return Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
        }

        private static object Of(GameObject go, Type type)
        {
            return type == typeof(GameObject) ? go : go.GetComponent(type);
        }

        private static bool IsObject(Type type)
        {
            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
        }

        // A [Serializable] class of the game (a field group of the inspector, e.g. one tab of a popup).
        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type);
        }

        // One element of such a list: its fields bound by name below its node.
        private static object BindSerializable(GameObject go, Type type)
        {
            object item = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                field.SetValue(item, Nearest(go, field.Name, field.FieldType));
            }
            return item;
        }

        // Binds every public field of the game's components that the file left unset to the nearest descendant
        // so named: its component of the field's type, or the object, or a [Serializable] group with its fields
        // bound below it; an array or list to that descendant's children (a list of [Serializable] groups gets one
        // group per child, its fields bound below that child).
        private static void Bind(GameObject go, HashSet<(Component, string)> set)
        {
            foreach (Component c in go.components)
            {
                for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsInitOnly && !set.Contains((c, field.Name)))
                        {
                            // Unity leaves a public reference field that the scene did not assign
                            // as null. Filling it here is this reader's own rule: a breadth-first
                            // search of the descendants, with names matched ignoring case, and the
                            // field stays untouched when nothing matches.
                            object value = Nearest(go, field.Name, field.FieldType);
                            if (value != null)
                            {
                                field.SetValue(c, value);
                            }
                        }
                    }
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Bind(child.gameObject, set);
            }
        }

        private static object Nearest(GameObject go, string name, Type type)
        {
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            Type element = type.IsArray ? type.GetElementType() : list ? type.GetGenericArguments()[0] : null;
            if (!IsObject(element ?? type) && !IsSerializableClass(element ?? type))
            {
                return null;
            }
            Queue<Transform> queue = new Queue<Transform>(go.transform.children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (string.Equals(t.gameObject.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    if (element == null)
                    {
                        object value = IsObject(type) ? Of(t.gameObject, type) : BindSerializable(t.gameObject, type);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                    else
                    {
                        IList items = new List<object>();
                        foreach (Transform child in t.children)
                        {
                            object item = IsObject(element) ? Of(child.gameObject, element) : BindSerializable(child.gameObject, element);
                            if (item != null)
                            {
                                items.Add(item);
                            }
                        }
                        IList result = list ? (IList)Activator.CreateInstance(type) : Array.CreateInstance(element, items.Count);
                        for (int i = 0; i < items.Count; i++)
                        {
                            if (list)
                            {
                                result.Add(items[i]);
                            }
                            else
                            {
                                result[i] = items[i];
                            }
                        }
                        return result;
                    }
                }
                foreach (Transform child in t.children)
                {
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
