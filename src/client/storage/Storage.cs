using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.client.storage
{
    /// <summary>
    /// Store of one asset table: the rows of type V read from its JSON table, keyed by K.
    /// All members are static, one store per row type.
    /// </summary>
    public abstract class Storage<K, V>
    {
        /// <summary>
        /// True once the table is loaded.
        /// </summary>
        public static bool IsOpened
        {
            get { throw new NotImplementedException(); }
        }

        public static int Count
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Rows with their keys, in table order.
        /// </summary>
        public static IEnumerable<KeyValuePair<K, V>> KeyValues
        {
            get { throw new NotImplementedException(); }
        }

        public static IEnumerable<V> Values
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// First row of the table in order; null when the table is empty.
        /// </summary>
        public static LinkedListNode<KeyValuePair<K, V>> First
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Row of the key, or default(V) when absent.
        /// </summary>
        public static V Find(K key)
        {
            throw new NotImplementedException();
        }

        public static bool Contains(K key)
        {
            throw new NotImplementedException();
        }
    }
}
