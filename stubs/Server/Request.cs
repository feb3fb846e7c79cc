// Stand-in game server: one client command as its handler sees it.
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// The body the client posts is {"apiVersion", "assetVersion", "userObjectID", "accessToken",
    /// "params": {name: value}}.
    /// </summary>
    public class Request
    {
        JObject body;

        public Request(GameServer server, JObject body)
        {
            Server = server;
            this.body = body;
        }

        public GameServer Server { get; private set; }

        public T Param<T>(string name)
        {
            var value = body["params"]?[name];
            return value == null ? default(T) : value.ToObject<T>();
        }

        /// <summary>
        /// The account of the session; -2001 when userObjectID and accessToken name none.
        /// </summary>
        public UserAccount Account
        {
            get
            {
                UserAccount account;
                string token = (string)body["accessToken"];
                if (!Server.Accounts.TryGetValue((long?)body["userObjectID"] ?? 0, out account) || token == null || account.accessToken != token)
                    throw new ApiException(ApiException.InvalidToken);
                return account;
            }
        }
    }
}
