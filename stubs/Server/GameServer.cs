// Stand-in for the game server and its file host, not the real server: it answers the client
// commands from the accounts it keeps in memory (seeded from Data/) and serves the files of Files/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class GameServer
    {
        /// <summary>
        /// Settings of Data/settings.json.
        /// </summary>
        public class Config
        {
            /// <summary>
            /// Requests of a lower apiVersion are answered -2003 (outdated client).
            /// </summary>
            public int minApiVersion;
        }

        HttpListener listener = new HttpListener();

        /// <summary>
        /// "127.0.0.1:port", the address the address file names.
        /// </summary>
        public string Host { get; private set; }

        public Config Settings { get; private set; }

        /// <summary>
        /// Moves the server's clock from the system time (a test plays on a day of its choosing).
        /// </summary>
        public TimeSpan ClockOffset { get; set; }

        /// <summary>
        /// The server's local time: the game's time and the days of the daily rules.
        /// </summary>
        public DateTime Now
        {
            get { return DateTime.Now + ClockOffset; }
        }

        public Dictionary<long, UserAccount> Accounts { get; private set; } = new Dictionary<long, UserAccount>();

        /// <summary>
        /// The open notice sockets; what the handlers and the console announce.
        /// </summary>
        public Notices Notices { get; private set; } = new Notices();

        /// <summary>
        /// Loads the data files and starts answering on 127.0.0.1:port.
        /// </summary>
        public static GameServer Start(int port)
        {
            var server = new GameServer();
            server.Host = "127.0.0.1:" + port;
            server.Settings = ReadData<Config>("settings");
            // A seeded account is a new one with the fields its row gives.
            foreach (var row in ReadData<JArray>("accounts"))
            {
                var account = UserAccount.Create();
                JsonConvert.PopulateObject(row.ToString(), account);
                server.Accounts.Add(account.userObjectID, account);
            }

            // A wildcard host so that the proxy-form requests of a game run with
            // http_proxy=http://127.0.0.1:port (absolute URL of another host) reach it too.
            server.listener.Prefixes.Add("http://+:" + port + "/");
            server.listener.Start();
            new Thread(server.Serve) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            Notices.Close();
            listener.Close();
        }

        /// <summary>
        /// The file folder/name.json: Data/ holds the stand-in's own data, Tables/ the game's tables.
        /// </summary>
        internal static T ReadData<T>(string name, string folder = "Data")
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, folder, name + ".json")));
        }

        /// <summary>
        /// A local time of the server in Unix milliseconds, as the game reads times.
        /// </summary>
        internal static long Ms(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        // Answers one request at a time, so the handlers need no locks.
        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    // The notice socket stays open after its request.
                    if (context.Request.IsWebSocketRequest && context.Request.Url.AbsolutePath == "/notice" && IPAddress.IsLoopback(context.Request.RemoteEndPoint.Address))
                    {
                        Notices.Accept(context);
                        continue;
                    }
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            // The wildcard prefix listens on every interface; only this machine is answered.
            if (!IPAddress.IsLoopback(request.RemoteEndPoint.Address))
            {
                response.StatusCode = 403;
                return;
            }

            string path = request.Url.AbsolutePath;
            byte[] bytes;
            if (request.HttpMethod == "POST" && path.StartsWith("/api/"))
            {
                JObject body;
                using (var reader = new StreamReader(request.InputStream))
                    body = JObject.Parse(reader.ReadToEnd());
                var answer = Dispatch(path.Substring("/api/".Length), body);
                if (answer == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                response.ContentType = "application/json";
                bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            }
            else if (path.StartsWith("/images/"))
            {
                // Art is blank: any image is there, with no bytes.
                bytes = new byte[0];
            }
            else
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Files", Uri.UnescapeDataString(path.TrimStart('/')));
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }
                bytes = File.ReadAllBytes(file);
                // JSON files name the stand-in's own address as {host}.
                if (file.EndsWith(".json"))
                    bytes = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(bytes).Replace("{host}", Host));
            }
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Runs the command "X/y" with the handler y(Request), a public static method of the class
        /// Server.XCommand, so a command group is a class of its own file. Answers
        /// {"code":0,"result":...} or {"code":negative}; null when there is no such handler.
        /// </summary>
        JObject Dispatch(string name, JObject body)
        {
            var parts = name.Split('/');
            var handler = parts.Length != 2 ? null :
                Type.GetType("Server." + parts[0] + "Command")?.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Static);
            if (handler == null)
                return null;

            var answer = new JObject();
            try
            {
                if ((int?)body["apiVersion"] < Settings.minApiVersion)
                    throw new ApiException(ApiException.OutdatedClient);
                var result = handler.Invoke(null, new object[] { new Request(this, body) });
                answer["code"] = 0;
                answer["result"] = result == null ? null : JToken.FromObject(result);
            }
            catch (TargetInvocationException e) when (e.InnerException is ApiException)
            {
                answer["code"] = ((ApiException)e.InnerException).Code;
            }
            catch (ApiException e)
            {
                answer["code"] = e.Code;
            }
            return answer;
        }
    }
}
