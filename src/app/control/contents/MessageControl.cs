using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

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
            Except,
        }

        public class Data
        {
            private MessageInfo Info;

            public Data(MessageInfo info)
            {
                Info = info;
            }

            public long ObjectID
            {
                get { return Info.objectID; }
            }
            public string Title
            {
                get { return Info.title; }
            }
            public ItemCategory ItemType
            {
                get { return Info.item; }
            }
            public int Quantity
            {
                get { return Info.quantity; }
            }
            public DateTime ExpireTime
            {
                get { return Info.expireAt.MsToDateTime(); }
            }
        }

        /// <summary>
        /// The messages the server holds for the player.
        /// </summary>
        private static List<Data> List = new List<Data>();

        /// <summary>
        /// The messages shown: those not expired.
        /// </summary>
        public static List<Data> DisplayList { get; private set; } = new List<Data>();

        /// <summary>
        /// New messages arrived since the post box was last opened.
        /// </summary>
        public static bool IsNewMark { get; set; }

        /// <summary>
        /// A new "inventory full" message waits to be shown.
        /// </summary>
        public static bool IsNewInventoryFullMessage { get; set; }

        /// <summary>
        /// Takes the list from the server (every caller forces it); IsNewMark tells whether it
        /// holds a message the device has not seen. On a failure the list stays as it was.
        /// </summary>
        public static void GetMessageList(bool force, Action<GET_MESSAGE_LIST_RESULT> callback)
        {
            Message.getList((handle, list) =>
            {
                if (!handle.isSucceed)
                {
                    callback(GET_MESSAGE_LIST_RESULT.Except);
                    return;
                }
                List = list.ConvertAll(info => new Data(info));
                List<string> seen = new List<string>(UserControl.Prefs.GetString("message_seen", "").Split(','));
                IsNewMark = List.Exists(data => !seen.Contains(data.ObjectID.ToString()));
                callback(GET_MESSAGE_LIST_RESULT.Ok);
            });
        }

        public static void UpdateDisplayList()
        {
            DateTime now = TimeControl.CurrentTime;
            DisplayList = List.FindAll(data => now < data.ExpireTime);
        }

        /// <summary>
        /// Remembers on the device which messages have been seen.
        /// </summary>
        public static void MessageListSaveForClient()
        {
            UserControl.Prefs.SetString("message_seen", string.Join(",", List.ConvertAll(data => data.ObjectID.ToString())), true);
        }

        /// <summary>
        /// Receives the message: the server gives its item, which the reward popups show and add
        /// to the wallet; done runs once they are closed, or at once on a failure.
        /// </summary>
        public static void Receive(Data data, Action done)
        {
            LoadingIndicator.Active();
            Message.receive((handle, provides) =>
            {
                LoadingIndicator.Complete();
                if (!handle.isSucceed)
                {
                    done();
                    return;
                }
                List.Remove(data);
                UpdateDisplayList();

                ProvideControl.Clear();
                ProvideControl.AddRewards(ProvideControl.CreateList(provides));
                ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, LocaleControl.GetString(70401001), LocaleControl.GetString(70402001), LocaleControl.GetString(100304001)));
                ProvideControl.Open(done);
            }, data.ObjectID);
        }
    }
}
