using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The promotion events and the coupon entry.
    /// </summary>
    public static class PromotionControl
    {
        public enum GET_STATUS_RESULT
        {
            Ok,
            Except,
        }

        public enum USE_COUPON_RESULT
        {
            Ok,
            Invalid,
            AlreadyUsed,
            Except,
        }

        /// <summary>
        /// One promotion event and the player's progress in it.
        /// </summary>
        public class EventItem
        {
            // The states of RewardStatus().
            public const int REWARD_NOT_REACHED = 0;
            public const int REWARD_READY = 1;
            public const int REWARD_TAKEN = 2;

            public class EventData
            {
                public int Index { get; set; }
                public string TitleDesc { get; set; }
                public DateTime StartTime { get; set; }
                public DateTime EndTime { get; set; }
                /// <summary>
                /// Format of the progress text; {0} is Value.
                /// </summary>
                public string TargetText { get; set; }
            }

            /// <summary>
            /// One step of the event and its reward.
            /// </summary>
            public class StepItem
            {
                public class StepData
                {
                    public string StepDescription { get; set; }
                    public short HeaderIconType { get; set; }
                    public int HeaderQuantity { get; set; }
                    public WWWFile.DownloadPath HeaderIconDownloadPath { get; set; }
                }

                public StepItem(PromotionEventStep raw)
                {
                    Data = new StepData();
                    Data.StepDescription = raw.description;
                    Data.HeaderIconType = raw.iconType;
                    Data.HeaderQuantity = raw.quantity;
                    Data.HeaderIconDownloadPath = new PackageItem(raw.iconType, raw.icon, raw.quantity).IconDownloadPath;
                    Target = raw.target;
                    IsTakeReward = raw.isTakeReward;
                }

                public StepData Data { get; set; }
                public bool IsTakeReward { get; set; }
                /// <summary>
                /// The Value that reaches the step.
                /// </summary>
                public int Target { get; set; }
            }

            public EventItem(PromotionEvent raw)
            {
                Data = new EventData();
                Data.Index = raw.index;
                Data.TitleDesc = raw.titleDesc;
                Data.StartTime = raw.startTime.MsToDateTime();
                Data.EndTime = raw.endTime.MsToDateTime();
                Data.TargetText = raw.targetText;
                Step = raw.steps.ConvertAll(step => new StepItem(step));
                isDailyEvent = raw.isDaily;
                Value = raw.value;
                RefreshTime = raw.refreshTime.MsToDateTime();
            }

            public EventData Data { get; set; }
            public List<StepItem> Step { get; set; }
            public bool isDailyEvent { get; set; }
            public int Value { get; set; }
            /// <summary>
            /// When a daily event starts counting afresh.
            /// </summary>
            public DateTime RefreshTime { get; set; }

            /// <summary>
            /// The event runs now.
            /// </summary>
            public bool isIng
            {
                get { return Data.StartTime <= TimeControl.CurrentTime && TimeControl.CurrentTime < Data.EndTime; }
            }

            /// <summary>
            /// A step is reached and its reward not taken yet.
            /// </summary>
            public bool IsReceipt
            {
                get { return Array.IndexOf(RewardStatus(), REWARD_READY) >= 0; }
            }

            public bool isAllGet
            {
                get { return Step.TrueForAll(step => step.IsTakeReward); }
            }

            /// <summary>
            /// The reward state of each step: REWARD_NOT_REACHED, REWARD_READY or REWARD_TAKEN.
            /// </summary>
            public int[] RewardStatus()
            {
                return Step.ConvertAll(step => step.IsTakeReward ? REWARD_TAKEN : (step.Target <= Value ? REWARD_READY : REWARD_NOT_REACHED)).ToArray();
            }

            /// <summary>
            /// The progress of each step in percent.
            /// </summary>
            public int[] GetProgress()
            {
                return Step.ConvertAll(step => Math.Min(Value, step.Target) * 100 / step.Target).ToArray();
            }
        }

        /// <summary>
        /// An event of EventList runs now.
        /// </summary>
        public static bool IsEvent { get; private set; }

        /// <summary>
        /// 1 when the coupon entry is shown.
        /// </summary>
        public static int IsCouponVisible { get; set; }

        public static List<EventItem> EventList { get; private set; }

        /// <summary>
        /// Uses a coupon; on Ok the list holds what it gives.
        /// </summary>
        public static void UseCoupon(string code, Action<USE_COUPON_RESULT, List<ProvideControl.Data>> callback)
        {
            Promotion.useCoupon((handle, list) =>
            {
                if (handle.isSucceed)
                {
                    callback(USE_COUPON_RESULT.Ok, ProvideControl.CreateList(list));
                    return;
                }
                switch (handle.code)
                {
                    case -1007:
                        callback(USE_COUPON_RESULT.Invalid, null);
                        break;
                    case -1008:
                        callback(USE_COUPON_RESULT.AlreadyUsed, null);
                        break;
                    default:
                        callback(USE_COUPON_RESULT.Except, null);
                        break;
                }
            }, code);
        }

        /// <summary>
        /// Takes the events of the language and the channel into EventList and IsEvent.
        /// </summary>
        public static void GetStatus(short languageCode, int channelIdNumber, Action<GET_STATUS_RESULT> callback)
        {
            Promotion.getStatus((handle, list) =>
            {
                if (!handle.isSucceed)
                {
                    callback(GET_STATUS_RESULT.Except);
                    return;
                }
                EventList = list.ConvertAll(raw => new EventItem(raw));
                IsEvent = EventList.Exists(item => item.isIng);
                callback(GET_STATUS_RESULT.Ok);
            }, languageCode, channelIdNumber);
        }
    }
}
