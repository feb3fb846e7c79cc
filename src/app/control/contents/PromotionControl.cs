using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.command;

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

                public StepData Data { get; set; }
                public bool IsTakeReward { get; set; }
            }

            public EventData Data { get; set; }
            public List<StepItem> Step { get; set; }
            public bool isIng { get; set; }
            public bool IsReceipt { get; set; }
            public bool isAllGet { get; set; }
            public bool isDailyEvent { get; set; }
            public int Value { get; set; }
            public DateTime RefreshTime { get; set; }

            /// <summary>
            /// The reward state of each step.
            /// </summary>
            public int[] RewardStatus()
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// The progress of each step.
            /// </summary>
            public int[] GetProgress()
            {
                throw new NotImplementedException();
            }
        }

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

        public static void GetStatus(short languageCode, int channelIdNumber, Action<GET_STATUS_RESULT> callback)
        {
            throw new NotImplementedException();
        }
    }
}
