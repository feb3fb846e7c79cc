// Stand-in game server: the Fandom commands. The fandoms are those of Data/fandoms.json and those
// that accounts have made; an account is a member of the fandom its fandomId names.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public static class FandomCommand
    {
        /// <summary>
        /// A fandom of an artist group (the game's GroupControl code).
        /// </summary>
        public class Fandom
        {
            public long fandomId;
            public string name;
            public short groupId;
            /// <summary>
            /// A join is taken at once; otherwise it waits for the master.
            /// </summary>
            public bool autoJoin;
            /// <summary>
            /// The members that are no account here, by nickname; the first is the master.
            /// </summary>
            public List<string> members = new List<string>();
        }

        /// <summary>
        /// A member as the game sees it; fandomId 0 for an account in no fandom.
        /// </summary>
        public class Member
        {
            public long fandomId;
            public string nickname;
            public bool isMaster;
        }

        const int NotExistFandom = -8001;

        static readonly List<Fandom> Seeded = GameServer.ReadData<List<Fandom>>("fandoms");

        static IEnumerable<Fandom> All(GameServer server)
        {
            return Seeded.Concat(server.Accounts.Values.Where(a => a.madeFandom != null).Select(a => a.madeFandom));
        }

        static Fandom Find(Request request, long fandomId)
        {
            var fandom = All(request.Server).FirstOrDefault(f => f.fandomId == fandomId);
            if (fandom == null)
                throw new ApiException(NotExistFandom);
            return fandom;
        }

        static Member MemberOf(UserAccount a)
        {
            return new Member { fandomId = a.fandomId, nickname = a.nickname, isMaster = a.madeFandom != null && a.madeFandom.fandomId == a.fandomId };
        }

        /// <summary>
        /// The fandom with its members: those of its row, then the accounts in it.
        /// </summary>
        static object Info(GameServer server, Fandom f)
        {
            var members = f.members.Select((nickname, i) => new Member { fandomId = f.fandomId, nickname = nickname, isMaster = i == 0 })
                .Concat(server.Accounts.Values.Where(a => a.fandomId == f.fandomId).Select(MemberOf)).ToList();
            return new { f.fandomId, f.name, f.groupId, members };
        }

        public static object getMyFandom(Request request)
        {
            return MemberOf(request.Account);
        }

        public static object getInformation(Request request)
        {
            return Info(request.Server, Find(request, request.Param<long>("fandomId")));
        }

        public static object getMyJoinQueueList(Request request)
        {
            return request.Account.fandomJoinRequests;
        }

        public static object getList(Request request)
        {
            short groupId = request.Param<short>("groupId");
            return All(request.Server).Where(f => f.groupId == groupId).Select(f => Info(request.Server, f)).ToList();
        }

        /// <summary>
        /// Makes the account a member of a fandom that takes joins at once, else puts the request
        /// in the queue; answers the membership.
        /// </summary>
        public static object join(Request request)
        {
            var a = request.Account;
            var fandom = Find(request, request.Param<long>("fandomId"));
            if (fandom.autoJoin)
                a.fandomId = fandom.fandomId;
            else if (!a.fandomJoinRequests.Contains(fandom.fandomId))
                a.fandomJoinRequests.Add(fandom.fandomId);
            return MemberOf(a);
        }

        /// <summary>
        /// Makes a fandom of the group, named by the account, with the account as its master (a
        /// made fandom takes joins at once and has the account's id); answers the membership.
        /// </summary>
        public static object create(Request request)
        {
            var a = request.Account;
            a.madeFandom = new Fandom { fandomId = a.userObjectID, name = request.Param<string>("name"), groupId = request.Param<short>("groupId"), autoJoin = true };
            a.fandomId = a.madeFandom.fandomId;
            return MemberOf(a);
        }
    }
}
