using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.quaretra.superstar.client.storage
{
    /// <summary>
    /// Store of one asset table: the rows of type V read from its JSON table, keyed by K.
    /// All members are static, one store per row type.
    /// </summary>
    /// <remarks>
    /// The table is Resources/Data/&lt;row type name&gt; (a nested row type is named with its
    /// class, e.g. MusicControl.Data), a JSON array of rows read on first use. A row's "code" is
    /// its key; a table without codes is keyed by position. A missing table is logged and stays
    /// empty and closed.
    /// </remarks>
    public abstract class Storage<K, V>
    {
        private static readonly LinkedList<KeyValuePair<K, V>> list = new LinkedList<KeyValuePair<K, V>>();
        private static readonly Dictionary<K, V> map = new Dictionary<K, V>();

        static Storage()
        {
            Type type = typeof(V);
            string name = "Data/" + (type.IsNested ? type.DeclaringType.Name + "." + type.Name : type.Name);
            TextAsset asset = Resources.Load<TextAsset>(name);
            if (asset == null)
            {
                Debug.LogWarning("Storage: no table " + name);
                return;
            }

            JArray rows = JArray.Parse(asset.text);
            for (int i = 0; i < rows.Count; i++)
            {
                JToken code = rows[i]["code"];
                K key = (code != null) ? code.ToObject<K>() : (K)Convert.ChangeType(i, typeof(K));
                V row = rows[i].ToObject<V>();
                list.AddLast(new KeyValuePair<K, V>(key, row));
                map.Add(key, row);
            }
            IsOpened = true;
        }

        /// <summary>
        /// True once the table is loaded.
        /// </summary>
        public static bool IsOpened { get; private set; }

        public static int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Rows with their keys, in table order.
        /// </summary>
        public static IEnumerable<KeyValuePair<K, V>> KeyValues
        {
            get { return list; }
        }

        public static IEnumerable<V> Values
        {
            get
            {
                foreach (var pair in list)
                {
                    yield return pair.Value;
                }
            }
        }

        /// <summary>
        /// First row of the table in order; null when the table is empty.
        /// </summary>
        public static LinkedListNode<KeyValuePair<K, V>> First
        {
            get { return list.First; }
        }

        /// <summary>
        /// Row of the key, or default(V) when absent.
        /// </summary>
        public static V Find(K key)
        {
            V row;
            return map.TryGetValue(key, out row) ? row : default(V);
        }

        public static bool Contains(K key)
        {
            return map.ContainsKey(key);
        }
    }
}
