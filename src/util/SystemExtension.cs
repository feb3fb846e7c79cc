using System.IO;

namespace System
{
    /// <summary>
    /// Helpers on basic types.
    /// </summary>
    public static class SystemExtension
    {
        /// <summary>
        /// The time that stands for "no time".
        /// </summary>
        public static readonly DateTime DateNone = DateTime.MinValue;

        /// <summary>
        /// The prefix number, then the number zero filled so that the whole is width characters,
        /// as order ids are: 12 with width 16 and prefix 1 gives "1000000000000012", and 0 gives
        /// the order base 1000000000000000. prefixFirst false puts the prefix after the number.
        /// </summary>
        public static string ToZeroFilledString(this long value, int width, long prefix, bool prefixFirst = true)
        {
            string head = prefix.ToString();
            string number = value.ToString().PadLeft(width - head.Length, '0');
            return prefixFirst ? head + number : number + head;
        }

        public static Stream ToStream(this byte[] bytes)
        {
            return new MemoryStream(bytes);
        }

        /// <summary>
        /// The URL of the copy of a file that is built into the application: a path in the
        /// persistent data folder maps to the same path in the built-in files.
        /// </summary>
        public static string ToBuiltInUrl(this string path)
        {
            string relative = path.Substring(UnityEngine.Application.persistentDataPath.Length).TrimStart('/');
            return new Uri(Path.Combine(UnityEngine.Application.streamingAssetsPath, relative)).AbsoluteUri;
        }
    }
}
