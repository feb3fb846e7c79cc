// Stand-in for UnityEngine's Resources, TextAsset and Texture: views and text read from the Resources folder beside the program; art is blank.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] bytes;

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    // Art is blank: a texture is just its name.
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
        }

        // The image file's bytes; nothing is drawn, so they are only taken.
        public bool LoadImage(byte[] data)
        {
            return data != null;
        }
    }

    public static class Resources
    {
        // A prefab is Resources/<path>.prefab, built as a template: not in the scene, no messages; Instantiate makes live copies.
        public static Object Load(string path)
        {
            return Load<GameObject>(path);
        }

        // A TextAsset is Resources/<path>.<any extension but prefab>, null when there is none; art is a blank placeholder.
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (typeof(T) == typeof(GameObject))
            {
                return File.Exists(full + ".prefab") ? (T)(Object)ViewFile.Read(full + ".prefab")[0] : null;
            }
            if (typeof(T) != typeof(TextAsset))
            {
                T art = (T)Activator.CreateInstance(typeof(T), true);
                art.name = Path.GetFileName(path);
                return art;
            }
            string dir = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, fileName + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == fileName && Path.GetExtension(file) != ".prefab")
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = fileName;
                    return (T)(Object)asset;
                }
            }
            return null;
        }
    }
}
