using System;

namespace com.quaretra.superstar.app.control
{
    public static class SystemControl
    {
        /// <summary>
        /// Ends the application.
        /// </summary>
        public static void Quit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Restarts the client at the title screen.
        /// </summary>
        public static void Reset()
        {
            throw new NotImplementedException();
        }
    }
}
