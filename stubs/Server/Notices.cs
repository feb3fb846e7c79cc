// Stand-in game server: the notice socket (ws://<host>/notice). Each notice goes to every open socket as
// {"type", "params"}: 0 notice [language, text], 1 intensify and 3 acquire [nickname, card, grade, extra],
// 2 upgrade [nickname, card, grade].
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Notices
    {
        // The lowest card grade (CardGrade A) that the ticker announces.
        const int AnnouncedGrade = 2;

        readonly List<WebSocket> sockets = new List<WebSocket>();

        /// <summary>
        /// Takes the socket of an upgrade request and keeps it until the client closes it.
        /// </summary>
        public void Accept(HttpListenerContext context)
        {
            var socket = context.AcceptWebSocketAsync(null).Result.WebSocket;
            lock (sockets)
                sockets.Add(socket);
            Task.Run(() => Listen(socket));
        }

        // The client sends nothing but its close.
        async Task Listen(WebSocket socket)
        {
            var buffer = new byte[256];
            try
            {
                while ((await socket.ReceiveAsync(buffer, CancellationToken.None)).MessageType != WebSocketMessageType.Close)
                {
                }
                lock (sockets)
                    sockets.Remove(socket);
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            }
            catch (Exception)
            {
                lock (sockets)
                    sockets.Remove(socket);
            }
            socket.Dispose();
        }

        /// <summary>
        /// A notice in the language of that code (LocaleControl.LanguageCode in the game).
        /// </summary>
        public void Notice(short language, string text)
        {
            Push(0, language, text);
        }

        /// <summary>
        /// A card an account got from a card pack: announced when it is of grade A or S (2, 3), with
        /// the card's theme name as the extra value.
        /// </summary>
        public void Acquire(UserAccount account, int card)
        {
            var row = Missions.FindRow("CardControl.Data", "code", card);
            int grade = (int)row["grade"];
            if (grade < AnnouncedGrade)
                return;
            var theme = Missions.FindRow("ThemeData", "code", (int)row["themeCode"]);
            var locale = GameServer.ReadData<JObject>("locale", "Tables");
            Push(3, account.nickname, card, grade, (string)locale[(string)theme["localeName"]]);
        }

        /// <summary>
        /// A card of that grade powered up to the level; announced from grade A up.
        /// </summary>
        public void Intensify(UserAccount account, int card, int grade, int level)
        {
            if (grade >= AnnouncedGrade)
                Push(1, account.nickname, card, grade, level);
        }

        /// <summary>
        /// A card upgraded to the grade; announced from grade A up.
        /// </summary>
        public void Upgrade(UserAccount account, int card, int grade)
        {
            if (grade >= AnnouncedGrade)
                Push(2, account.nickname, card, grade);
        }

        void Push(int type, params object[] values)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new Dictionary<string, object> { { "type", type }, { "params", values } }));
            lock (sockets)
            {
                foreach (var socket in sockets)
                {
                    try
                    {
                        socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                    }
                    catch (Exception)
                    {
                        // A broken socket is dropped by its Listen; the others still get the notice.
                    }
                }
            }
        }

        /// <summary>
        /// Drops every socket at once, as a server that goes away does.
        /// </summary>
        public void Close()
        {
            lock (sockets)
                foreach (var socket in sockets)
                    socket.Abort();
        }
    }
}
