/*
 * Shows MessageControl.DisplayList as rows under MessageList and keeps their time-left labels
 * current. OnBuild sets the fixed texts from Params and calls Refresh, which rebuilds every row.
 * Update reformats the times every frame. A receive button passes its message to
 * MessageControl.Receive with Refresh as the callback, so the list is rebuilt afterwards. Each row
 * is named by its index, and that name ties the row to the same index of DisplayList in UpdateTime
 * and OnReceive.
 */
using System;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// The post box ("Popup_Message_List"): one row per message of MessageControl.DisplayList,
    /// with its item, its time left and a receive button.
    /// </summary>
    public class MessageListPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public string emptyText;
            public string notifyText;
            public string receiptText;
            public string daysText;
            public string hoursText;
            public string minutesText;
            public string secondsText;
            public string expiredText;
        }

        private const string ROW = "Prefabs/Popup_Message_List/MessageObject";

        public Transform MessageList;
        // Shown when there is no message.
        public UILabel EmptyLabel;
        public UILabel NotifyLabel;

        private Params P
        {
            get { return (Params)ParamBuffer; }
        }

        protected override void OnBuild()
        {
            EmptyLabel.text = P.emptyText;
            NotifyLabel.text = P.notifyText;
            Refresh();
        }

        private void Refresh()
        {
            // Old rows are detached from MessageList before Destroy. Destroy only takes effect at
            // the end of the frame, so without detaching, childCount and GetChild would still
            // count the old rows next to the new ones. The loop runs backwards so removing a child
            // does not shift the ones still to visit.
            for (int i = MessageList.childCount - 1; 0 <= i; i--)
            {
                GameObject old = MessageList.GetChild(i).gameObject;
                old.transform.parent = null;
                Destroy(old);
            }
            for (int i = 0; i < MessageControl.DisplayList.Count; i++)
            {
                MessageControl.Data data = MessageControl.DisplayList[i];
                GameObject row = (GameObject)Instantiate(Resources.Load<GameObject>(ROW));
                row.name = i.ToString();
                row.transform.parent = MessageList;
                Row(row, "Title").text = data.Title;
                // The item sprite's name is the item type's name in lower case.
                row.transform.FindChild("Item").GetComponent<UISprite>().spriteName = data.ItemType.ToString().ToLower();
                Row(row, "Quantity").text = data.Quantity.ToCommaSeparatedString();
                Row(row, "BtnReceive/Label").text = P.receiptText;
                row.transform.FindChild("BtnReceive").GetComponent<UIButtonMessage>().target = gameObject;
            }
            EmptyLabel.gameObject.SetActive(MessageControl.DisplayList.Count == 0);
            UpdateTime();
        }

        private static UILabel Row(GameObject row, string path)
        {
            return row.transform.FindChild(path).GetComponent<UILabel>();
        }

        void Update()
        {
            UpdateTime();
        }

        /// <summary>
        /// The time left of each message in its largest unit, e.g. "3 days".
        /// </summary>
        private void UpdateTime()
        {
            DateTime now = TimeControl.CurrentTime;
            // Both counts bound the loop. If DisplayList changes length before Refresh runs again,
            // only the rows that exist in both are updated.
            for (int i = 0; i < MessageList.childCount && i < MessageControl.DisplayList.Count; i++)
            {
                TimeSpan left = MessageControl.DisplayList[i].ExpireTime - now;
                string text;
                // Only the largest whole unit is shown, truncated. For example, 26 hours left has
                // TotalDays about 1.08 and shows Days = 1. Ninety seconds has TotalMinutes 1.5 and
                // shows Minutes = 1. Anything at or past ExpireTime shows expiredText.
                if (1 <= left.TotalDays)
                {
                    text = left.Days + " " + P.daysText;
                }
                else if (1 <= left.TotalHours)
                {
                    text = left.Hours + " " + P.hoursText;
                }
                else if (1 <= left.TotalMinutes)
                {
                    text = left.Minutes + " " + P.minutesText;
                }
                else if (0 < left.TotalSeconds)
                {
                    text = left.Seconds + " " + P.secondsText;
                }
                else
                {
                    text = P.expiredText;
                }
                Row(MessageList.GetChild(i).gameObject, "Time").text = text;
            }
        }

        // Button message of a row's receive button.
        private void OnReceive(GameObject go)
        {
            // The button's parent is the row, and the row's name is its index in DisplayList.
            MessageControl.Receive(MessageControl.DisplayList[int.Parse(go.transform.parent.name)], Refresh);
        }
    }
}
