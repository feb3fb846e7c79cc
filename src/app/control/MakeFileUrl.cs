using System.IO;
using UnityEngine;

namespace com.quaretra.superstar.app.control
{
    public static class MakeFileUrl
    {
        /// <summary>
        /// The loadable URL of an asset file: its downloaded copy in the persistent data folder.
        /// </summary>
        public static string Rebuild(string file)
        {
            return "file://" + Path.Combine(Application.persistentDataPath, file);
        }
    }
}
