using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// Fandoms: the player's membership, the fandom information and the fandom list.
    /// </summary>
    public static class FandomControl
    {
        public enum GET_MY_FANDOM_RESULT
        {
            Ok,
            EmptyFandom,
            I_Was_Kicked_Out,
        }

        public enum GET_INFORMATION_RESULT
        {
            Ok,
            NotExistFandom,
        }

        public enum GET_MY_JOIN_QUEUE_LIST_RESULT
        {
            Ok,
            Except,
        }

        public enum GET_LIST_RESULT
        {
            Ok,
            OkEnd,
            Empty,
        }

        /// <summary>
        /// The player's membership of a fandom.
        /// </summary>
        public class MemberInfo
        {
            public bool IsValid { get; set; }
        }

        /// <summary>
        /// One fandom.
        /// </summary>
        public class FandomInfo
        {
        }

        public static MemberInfo MyFandom { get; private set; }

        /// <summary>
        /// The id of the player's fandom; null when none.
        /// </summary>
        public static long? MyFandomId { get; private set; }

        /// <summary>
        /// The group chosen for the fandom list.
        /// </summary>
        public static short SelectGroupID { get; set; }

        /// <summary>
        /// The listed fandoms by id.
        /// </summary>
        public static Dictionary<long, FandomInfo> Map { get; private set; } = new Dictionary<long, FandomInfo>();

        public static void GetMyFandom(Action<GET_MY_FANDOM_RESULT> callback)
        {
            throw new NotImplementedException();
        }

        public static void GetInformation(long fandomId, Action<GET_INFORMATION_RESULT, FandomInfo> callback)
        {
            throw new NotImplementedException();
        }

        public static void GetMyJoinQueueList(Action<GET_MY_JOIN_QUEUE_LIST_RESULT> callback)
        {
            throw new NotImplementedException();
        }

        public static void GetList(bool force, short groupId, Action<GET_LIST_RESULT> callback)
        {
            throw new NotImplementedException();
        }
    }
}
