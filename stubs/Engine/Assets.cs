// Stand-in for UnityEngine's Resources, TextAsset and Texture: text read from the Resources folder beside the program; art is blank.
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
    }

    public static class Resources
    {
        // A prefab; building one belongs to the engine at work.
        public static Object Load(string path)
        {
            throw new NotImplementedException();
        }

        // A TextAsset is Resources/<path>.<any extension but prefab>, null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset))
            {
                throw new NotImplementedException();
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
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
