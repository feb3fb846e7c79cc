using System;

namespace com.quaretra.superstar.app.control
{
    public static class MakeFileUrl
    {
        /// <summary>
        /// The loadable URL of an asset file.
        /// </summary>
        public static string Rebuild(string file)
        {
            throw new NotImplementedException();
        }
    }
}
