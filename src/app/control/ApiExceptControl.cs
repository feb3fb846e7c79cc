using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// Common handling of failed API calls.
    /// </summary>
    public static class ApiExceptControl
    {
        /// <summary>
        /// Error codes already reported, which are not reported again.
        /// </summary>
        public static List<int> SendErrorDuplicated { get; private set; } = new List<int>();

        /// <summary>
        /// A new session reports every error again.
        /// </summary>
        public static void Open()
        {
            SendErrorDuplicated.Clear();
        }

        public static void Close()
        {
            SendErrorDuplicated.Clear();
        }

        public static void Except(int code = 0)
        {
            throw new NotImplementedException();
        }
    }
}
