using System;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Runs game links (ss://...) and opens web links (http, https).
    /// </summary>
    public static class UriExecuteControl
    {
        /// <summary>
        /// Outcome of OpenUri. No caller reads a value yet.
        /// </summary>
        public enum URI_RESULT
        {
        }

        public static void OpenUri(Uri uri, Action<URI_RESULT> callback)
        {
            throw new NotImplementedException();
        }
    }
}
