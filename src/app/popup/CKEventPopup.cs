/*
 * Builds a promotion event popup from its Params. One EventMenu row per menu entry and one
 * EventStep row per step are instantiated from prefabs under MenuList and StepList, and the
 * description, date and state labels are filled once. When countDown is set, the refresh label is
 * shown and rewritten every frame by Update from the time left until refresh; otherwise the label
 * is hidden and never written. Params must be set before OnBuild, since the lists, labels and
 * count down all read ParamBuffer.
 */
using System;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Promotion events ("CKPopupEvent"): one tab per event, the first event's steps and rewards.
    /// A daily event counts down to its refresh time.
    /// </summary>
    public class CKEventPopup : Popup
    {
        public new class Params : Popup.Params
        {
            public EventMenu.Param[] menuDatas;
            public string desc;
            public string date;
            public string state;
            public DateTime refresh;
            public bool countDown;
            public EventStep.Param[] stepDatas;
        }

        public Transform MenuList;
        public UILabel DescLabel;
        public UILabel DateLabel;
        public UILabel StateLabel;
        public UILabel RefreshLabel;
        public Transform StepList;

        private Params P
        {
            get { return (Params)ParamBuffer; }
        }

        protected override void OnBuild()
        {
            for (int i = 0; i < P.menuDatas.Length; i++)
            {
                AddRow<EventMenu>(Define.EventMenuObject, MenuList, i).Refresh(P.menuDatas[i]);
            }
            DescLabel.text = P.desc;
            DateLabel.text = P.date;
            StateLabel.text = P.state;
            RefreshLabel.gameObject.SetActive(P.countDown);
            UpdateCountDown();
            for (int i = 0; i < P.stepDatas.Length; i++)
            {
                AddRow<EventStep>(Define.EventStepObject, StepList, i).Refresh(P.stepDatas[i]);
            }
        }

        /// <summary>
        /// Loads the prefab at path, names the copy by its index and parents it under list, then
        /// returns its component of type T for the caller to refresh with that row's data.
        /// </summary>
        private static T AddRow<T>(string path, Transform list, int i) where T : Component
        {
            GameObject row = (GameObject)Instantiate(Resources.Load<GameObject>(path));
            row.name = i.ToString();
            row.transform.parent = list;
            return row.GetComponent<T>();
        }

        void Update()
        {
            UpdateCountDown();
        }

        // The time left to the refresh, as h:mm:ss.
        private void UpdateCountDown()
        {
            if (P.countDown)
            {
                TimeSpan left = P.refresh - TimeControl.CurrentTime;
                // Once the refresh time has passed, the span is clamped so the label stays at
                // 0:00:00 instead of going negative.
                if (left < TimeSpan.Zero)
                {
                    left = TimeSpan.Zero;
                }
                // Hours are TotalHours truncated, so spans of a day or more keep counting in
                // hours: 1 day 2 h 3 min 4 s shows as 26:03:04.
                RefreshLabel.text = string.Format("{0}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
            }
        }
    }
}
