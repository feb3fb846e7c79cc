using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;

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
            Except,
        }

        public enum GET_INFORMATION_RESULT
        {
            Ok,
            NotExistFandom,
            Except,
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
            Except,
        }

        public enum JOIN_RESULT
        {
            Joined,
            Requested,
            Except,
        }

        private const int NOT_EXIST_FANDOM = -8001;

        /// <summary>
        /// A member of a fandom.
        /// </summary>
        public class MemberInfo
        {
            private FandomMember Info;

            public MemberInfo(FandomMember info)
            {
                Info = info;
            }

            public string Nickname
            {
                get { return Info.nickname; }
            }
            public bool IsMaster
            {
                get { return Info.isMaster; }
            }
            /// <summary>
            /// False for a player in no fandom.
            /// </summary>
            public bool IsValid
            {
                get { return Info.fandomId != 0; }
            }
        }

        /// <summary>
        /// One fandom.
        /// </summary>
        public class FandomInfo
        {
            private FandomData Info;

            public FandomInfo(FandomData info)
            {
                Info = info;
                Members = info.members.ConvertAll(member => new MemberInfo(member));
            }

            public long ID
            {
                get { return Info.fandomId; }
            }
            public string Name
            {
                get { return Info.name; }
            }
            public short GroupID
            {
                get { return Info.groupId; }
            }
            public List<MemberInfo> Members { get; private set; }

            public MemberInfo Master
            {
                get { return Members.Find(member => member.IsMaster); }
            }
        }

        /// <summary>
        /// The player's membership, as GetMyFandom, Join or Create last took it.
        /// </summary>
        public static MemberInfo MyFandom { get; private set; }

        /// <summary>
        /// The id of the player's fandom; null when none.
        /// </summary>
        public static long? MyFandomId { get; private set; }

        /// <summary>
        /// The fandom that GetInformation last took.
        /// </summary>
        public static FandomInfo Information { get; private set; }

        /// <summary>
        /// The fandoms that the player has asked to join.
        /// </summary>
        public static List<long> JoinQueue { get; private set; } = new List<long>();

        /// <summary>
        /// The group chosen for the fandom list.
        /// </summary>
        public static short SelectGroupID { get; set; }

        /// <summary>
        /// The listed fandoms by id.
        /// </summary>
        public static Dictionary<long, FandomInfo> Map { get; private set; } = new Dictionary<long, FandomInfo>();

        private static void SetMyFandom(FandomMember member)
        {
            MyFandom = new MemberInfo(member);
            MyFandomId = MyFandom.IsValid ? member.fandomId : (long?)null;
        }

        public static void GetMyFandom(Action<GET_MY_FANDOM_RESULT> callback)
        {
            Fandom.getMyFandom((handle, member) =>
            {
                if (!handle.isSucceed)
                {
                    callback(GET_MY_FANDOM_RESULT.Except);
                    return;
                }
                SetMyFandom(member);
                callback(MyFandom.IsValid ? GET_MY_FANDOM_RESULT.Ok : GET_MY_FANDOM_RESULT.EmptyFandom);
            });
        }

        public static void GetInformation(long fandomId, Action<GET_INFORMATION_RESULT, FandomInfo> callback)
        {
            Fandom.getInformation((handle, data) =>
            {
                if (!handle.isSucceed)
                {
                    callback(handle.code == NOT_EXIST_FANDOM ? GET_INFORMATION_RESULT.NotExistFandom : GET_INFORMATION_RESULT.Except, null);
                    return;
                }
                Information = new FandomInfo(data);
                callback(GET_INFORMATION_RESULT.Ok, Information);
            }, fandomId);
        }

        public static void GetMyJoinQueueList(Action<GET_MY_JOIN_QUEUE_LIST_RESULT> callback)
        {
            Fandom.getMyJoinQueueList((handle, list) =>
            {
                if (!handle.isSucceed)
                {
                    callback(GET_MY_JOIN_QUEUE_LIST_RESULT.Except);
                    return;
                }
                JoinQueue = list;
                callback(GET_MY_JOIN_QUEUE_LIST_RESULT.Ok);
            });
        }

        /// <summary>
        /// Takes the fandoms of the group into Map. The server gives the whole list at once, so
        /// it is taken afresh whatever force says; Empty leaves Map as it was.
        /// </summary>
        public static void GetList(bool force, short groupId, Action<GET_LIST_RESULT> callback)
        {
            Fandom.getList((handle, list) =>
            {
                if (!handle.isSucceed)
                {
                    callback(GET_LIST_RESULT.Except);
                    return;
                }
                if (list.Count == 0)
                {
                    callback(GET_LIST_RESULT.Empty);
                    return;
                }
                Map = new Dictionary<long, FandomInfo>();
                foreach (FandomData data in list)
                {
                    Map.Add(data.fandomId, new FandomInfo(data));
                }
                callback(GET_LIST_RESULT.OkEnd);
            }, groupId);
        }

        /// <summary>
        /// Asks to join the fandom: Joined when the player is a member at once, Requested when
        /// the request waits for the fandom's master.
        /// </summary>
        public static void Join(long fandomId, Action<JOIN_RESULT> callback)
        {
            Fandom.join((handle, member) =>
            {
                if (!handle.isSucceed)
                {
                    callback(JOIN_RESULT.Except);
                    return;
                }
                SetMyFandom(member);
                if (MyFandom.IsValid)
                {
                    callback(JOIN_RESULT.Joined);
                    return;
                }
                JoinQueue.Add(fandomId);
                callback(JOIN_RESULT.Requested);
            }, fandomId);
        }

        /// <summary>
        /// Makes a fandom of the group with the player as its master; true when it is made.
        /// </summary>
        public static void Create(short groupId, string name, Action<bool> callback)
        {
            Fandom.create((handle, member) =>
            {
                if (handle.isSucceed)
                {
                    SetMyFandom(member);
                }
                callback(handle.isSucceed);
            }, groupId, name);
        }
    }
}
