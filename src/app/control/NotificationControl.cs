/*
 * Receives push messages over a WebSocket at the notification address that NetworkControl
 * resolved, and turns them into localized display strings. Open creates the two queues, Connect
 * creates the socket and a polling coroutine, and the UI takes messages with Dequeue. Each new
 * message raises VIEW_EVENT.Notification. The poller reconnects after a socket error, and
 * Disconnect and Close release the socket; all state is static and shared.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control
{
    public class NotificationControl
    {
        private const string CLASSNAME = "NotificationControl";

        /// <summary>
        /// A new socket replaces this one on each Connect.
        /// </summary>
        private static WebSocket Socket;
        /// <summary>
        /// Announcements wait here and are always handed out before anything in NormalQueue.
        /// </summary>
        private static Queue<string> NoticeQueue;
        private static Queue<string> NormalQueue;

        private static Coroutine Co_ = null;
        public static bool IsOpened { get; private set; }
        public static float ScrollSpeed { get; set; }
        public static int PositionInterval { get; set; }
        /// <summary>
        /// This is the number of seconds to wait before retrying after a connection exception.
        /// onUpdate reads it once at start, so a change applies to the next connection.
        /// </summary>
        public static float ReConnectTime { get; set; }
        public static bool IsConnected
        {
            get
            {
                // 예외처리
                if (Socket != null) {
                    return Socket.IsConnected;
                }
                return false;
            }
        }
        public static bool IsQueueEmpty
        {
            get
            {
                // Null queues, before Open or after Close, count as empty.
                if ((NoticeQueue != null) && (0 < NoticeQueue.Count))
                {
                    return false;
                }
                if ((NormalQueue != null) && (0 < NormalQueue.Count))
                {
                    return false;
                }
                return true;
            }
        }

        public static void Open() 
        {
            // Close runs first, so reopening drops the old socket and any queued messages.
            Close();
            IsOpened = true;
            NoticeQueue = new Queue<string>();
            NormalQueue = new Queue<string>();
        }

        public static bool Connect()
        {
            // Connect needs Open to have run and a non-empty notification address. Otherwise it
            // returns false and changes nothing.
            if (IsOpened)
            {
                if (!string.IsNullOrEmpty(NetworkControl.NotificationServerAddr))
                {
                    Socket = new WebSocket(new System.Uri(NetworkControl.NotificationServerAddr));
                    // The queues are cleared so messages from an earlier connection do not mix
                    // with the new one.
                    NoticeQueue.Clear();
                    NormalQueue.Clear();
                    CoroutineTaskManager.AddTask(Socket.Connect());
                    Co_ = CoroutineTaskManager.AddTask(onUpdate(new CancellableSignal()));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first loop waits frame by frame until the socket connects or reports an error. The
        /// second loop reads at most one message per frame until the connection drops or errors.
        /// After that the socket is closed, and only an error starts a new Connect, which creates a
        /// fresh socket and poller. A clean close is not retried.
        /// </summary>
        private static IEnumerator onUpdate(CancellableSignal signal)
        {
            WaitForEndOfFrame wfef = new WaitForEndOfFrame();
            WaitForSeconds wfs = new WaitForSeconds(NotificationControl.ReConnectTime);
            if (IsOpened)
            { 
                bool isError = false;
                while(!IsConnected) {
                    if(!string.IsNullOrEmpty(Socket.error)) {
                        // Only this exact error text gets the ReConnectTime delay. Any other
                        // connection error reconnects straight away.
                        if(Socket.error == "An exception has occurred while connecting.") {
                           yield return wfs;
                        }
                        isError = true;
                        break;
                    }
                    yield return wfef;
                }

                while (IsConnected)
                {
                    // RecvString is null when no message is pending, and that frame is simply
                    // skipped.
                    string recv = Socket.RecvString();
                    if (recv != null) {
                        Enqueue(recv);   
                    }
                    if (!string.IsNullOrEmpty(Socket.error)) {
                        isError = true;
                        break;
                    }
                    yield return wfef;
                }
                // Disconnect runs before Connect, so the old socket is closed before the new one
                // is created.
                Disconnect();
                if(isError) {
                    Connect();
                }
            }
        }

        /// <summary>
        /// Wire form is {"type": n, "params": [...]}. The meaning of each params position depends
        /// on type, as Enqueue reads it.
        /// </summary>
        public class Data
        {
            [JsonProperty("type")]
            public int type;
            [JsonProperty("params")]
            public object[] paramz;
        }
        /// <summary>
        /// data.type is matched against these values 0 to 3 in order, and any other value falls
        /// into Enqueue's default case and is dropped.
        /// </summary>
        public enum TYPE
        {
            Notice,     // 공지사항
            Intensify,  // 인상 성공
            Upgrade,    // 승급 성공
            Acquire,    // 첫 카드 획득
        }

        /// <summary>
        /// For Notice, params[0] is a language code and params[1] the text, and the message is kept
        /// only when the code matches LocaleControl.LanguageCode. For the card events, langType is
        /// reused to hold the card code from params[1] and params[2] is a CardGrade. Unknown cards
        /// are skipped. The solo or group template is then filled with params[0], the group name,
        /// the artist, the grade name and, except for Upgrade, params[3].
        /// </summary>
        private static void Enqueue(string text)
        {
            string msg;
            Data data = JsonConvert.DeserializeObject<Data>(text);
            short langType = 0;
            short gradeType = 0;
            CardControl.Data card = null;
            switch ((TYPE)data.type)
            {
                case TYPE.Notice:
                    langType = System.Convert.ToInt16(data.paramz[0]);
                    if (LocaleControl.LanguageCode == langType)
                    {
                        msg = string.Format("{0}", data.paramz[1]);
                        NoticeQueue.Enqueue(msg);
                        ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Notification);
                    }
                    break;
                case TYPE.Intensify:
                    langType = System.Convert.ToInt16(data.paramz[1]);
                    gradeType = System.Convert.ToInt16(data.paramz[2]);
                    card = CardControl.Find(langType);
                    if (card != null)
                    {
                        string notification = null;
                        if (IsSoloArtist(card))
                        {
                            notification = LocaleControl.GetString(33013003);
                        }
                        else {
                            notification = LocaleControl.GetString(33013001);
                        }

                        string artist = GetArtistName(card.Artist);
                        // ToString gives the CardGrade member name; a number with no matching
                        // member prints as digits.
                        CardGrade gt = (CardGrade)gradeType;
                        msg = string.Format(notification, data.paramz[0], card.GroupName, artist, gt.ToString(), data.paramz[3]);
                        NormalQueue.Enqueue(msg);
                        ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Notification);
                    }
                    break;
                case TYPE.Upgrade:
                    langType = System.Convert.ToInt16(data.paramz[1]);
                    gradeType = System.Convert.ToInt16(data.paramz[2]);
                    card = CardControl.Find(langType);
                    if (card != null)
                    {
                        string notification = null;
                        if (IsSoloArtist(card))
                        {
                            notification = LocaleControl.GetString(33013004);
                        }
                        else
                        {
                            notification = LocaleControl.GetString(33013002);
                        }
                        
                        string artist = GetArtistName(card.Artist);
                        CardGrade gt = (CardGrade)gradeType;
                        // Upgrade passes one argument fewer than the other card events, since no
                        // params[3] is used.
                        msg = string.Format(notification, data.paramz[0], card.GroupName, artist, gt.ToString());
                        NormalQueue.Enqueue(msg);
                        ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Notification);
                    }
                    break;
                case TYPE.Acquire:
                    langType = System.Convert.ToInt16(data.paramz[1]);
                    gradeType = System.Convert.ToInt16(data.paramz[2]);
                    card = CardControl.Find(langType);
                    if (card != null)
                    {
                        string notification = null;
                        if (IsSoloArtist(card))
                        {
                            notification = LocaleControl.GetString(33013006);
                        }
                        else
                        {
                            notification = LocaleControl.GetString(33013005);
                        }

                        string artist = GetArtistName(card.Artist);
                        CardGrade gt = (CardGrade)gradeType;
                        msg = string.Format(notification, data.paramz[0], card.GroupName, artist, gt.ToString(), data.paramz[3]);
                        NormalQueue.Enqueue(msg);
                        ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Notification);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Solo means the card's group has MemberCount 3 and a positive SummaryCount. MemberCount 3
        /// with SummaryCount 0 therefore uses the group template.
        /// </summary>
        private static bool IsSoloArtist(CardControl.Data card)
        {
            GroupControl.Data group = GroupControl.Find(card.GroupCode);
            if ((group.MemberCount == 3) && (0 < group.SummaryCount))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends a space and the localized position name for VOCAL, DANCE or RHYTHM. A null or
        /// any other position returns the artist name alone.
        /// </summary>
        private static string GetArtistName(ArtistControl.Data artist)
        {
            StringBuilder sb = new StringBuilder(artist.Name);
            if (artist.Position != null)
            {
                switch (artist.Position)
                {
                    case PositionType.VOCAL:
                        sb.Append(" ").Append(LocaleControl.GetString(51003001));
                        break;
                    case PositionType.DANCE:
                        sb.Append(" ").Append(LocaleControl.GetString(51003002));
                        break;
                    case PositionType.RHYTHM:
                        sb.Append(" ").Append(LocaleControl.GetString(51003003));
                        break;
                }
            }
            return sb.ToString();
        }

        public static string Dequeue()
        {
            // While disconnected this returns an empty string, and queued messages stay for a
            // later call.
            if (IsConnected)
            {
                if ((NoticeQueue != null) && 0 < NoticeQueue.Count) {
                    return NoticeQueue.Dequeue();
                }
                // priority
                if ((NormalQueue != null) && 0 < NormalQueue.Count) {
                    return NormalQueue.Dequeue();
                }
            }
            return string.Empty;
        }

        public static void Disconnect() 
        {
            // Co_ is not cleared here; the next Connect overwrites it.
            if(Co_ != null) {
                CoroutineTaskManager.RemoveTask(Co_);
            }
            // A socket that failed or was closed by the server is closed too, so a reconnect
            // leaves none behind.
            if (Socket != null) {
                Socket.Close();
                Socket = null;
            }
        }

        public static void Close() 
        {
            // After Close, IsOpened is false, so Connect returns false until Open runs again.
            if (IsOpened) 
            {
                Disconnect();
                IsOpened = false;
                Socket = null;
                NoticeQueue = null;
                NormalQueue = null;
            }
        }
    }
}
