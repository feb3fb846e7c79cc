using System;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The player's post box.
    /// </summary>
    public static class MessageControl
    {
        public enum GET_MESSAGE_LIST_RESULT
        {
            Ok,
            Complete,
        }

        /// <summary>
        /// New messages arrived since the post box was last opened.
        /// </summary>
        public static bool IsNewMark { get; set; }

        /// <summary>
        /// A new "inventory full" message waits to be shown.
        /// </summary>
        public static bool IsNewInventoryFullMessage { get; set; }

        public static void GetMessageList(bool force, Action<GET_MESSAGE_LIST_RESULT> callback)
        {
            throw new NotImplementedException();
        }

        public static void UpdateDisplayList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Remembers on the device which messages have been seen.
        /// </summary>
        public static void MessageListSaveForClient()
        {
            throw new NotImplementedException();
        }
    }
}
