/*
 * Popup that opens over an attendance popup for a single day. It shows either that a reward was
 * received or an offer to refill a missed day. OnBuild first hides every optional part in
 * Initialize, then Refresh turns on only the parts the Params' POPTYPE needs, including a preview
 * of the day's rewards. Closing a Received popup fetches the attendance info again, and the parent
 * then plays its receive animation or handles the error. Replenishing closes this popup and hands
 * the stored index back to the parent. Request errors appear as a one-button notice that closes
 * this popup once confirmed.
 */
using System.Text;
using System;

using UnityEngine;

using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;

using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.popup
{
    public class AttendanceAddonPopup : Popup
    {
		/// <summary>
		/// index is the parent's day position, passed to CalculateThisDay, PlayReceiveAnimation and
		/// OnReplenish. attendancePopup must be non-null for the Received close path and for
		/// replenishing.
		/// </summary>
		public class Params : Popup.Params
		{
            public POPTYPE popType = POPTYPE.Received;
			public int index = 0;
			public AttendancePopup attendancePopup = null;
		}

        /// <summary>
        /// Received shows the completion message and check mark. RepleNoItem adds the cost or item
        /// button and the reward preview. RepleOnItem shows only the message and the use and cancel
        /// buttons.
        /// </summary>
        public enum POPTYPE
        {
            Received = 0,
            RepleNoItem,
            RepleOnItem
        }

        private readonly Color bgDefaultColor   = SSColor.Convert(150, 0, 255, 255);
        private readonly Color bgCompleteColor  = SSColor.Convert(232, 6, 128, 255);
        private readonly Color bgMsgColor       = SSColor.Convert(255, 255, 0, 255);
        /// <summary>
        /// The left and right ends are the centre minus and plus two gaps (160 ∓ 204), which are
        /// the outer positions of a full row of five rewards.
        /// </summary>
        private readonly Vector3 posListLeftEnd   = new Vector3(-44f, 4f, -50f);
        private readonly Vector3 posListRightEnd  = new Vector3(364f, 4f, -50f);
        private readonly Vector3 posListCenter    = new Vector3(160f, 4f, -50f);
        private readonly Vector3 scaleSuperIcon  = new Vector3(24f, 24f, 1f);
        private readonly Vector3 scaleDefaultIcon = new Vector3(40f, 32f, 1f);
        private readonly float gapListUnit      = 102f;
        /// <summary>
        /// The number of RewardList slots the reward loop goes through, so RewardList needs at
        /// least five entries.
        /// </summary>
        private const int maxNumReward = 5;

        public UnityEngine.Animation OpeningAnimation;
        public UISprite MsgBoxBG;
        public UILabel MsgBoxLabel;
        public UISprite MsgBoxCheck;
        public UIButtonMessage MsgBoxButton;

        /// <summary>
        /// The indentation follows the object hierarchy: each indented field is a child of the
        /// field above it.
        /// </summary>
        public Transform RewardBox;
            public Transform RewardOneBox;
                public CalendarObject RewardOne;
            public Transform RewardListBox;
                public CalendarObject[] RewardList;

        public UIButtonMessage BtnUseBase;
            public UILabel BtnUseLabel;
            public UISprite BtnUseIcon;
            public UILabel BtnUseNumRemain;
            public UILabel BtnUseCostLabel;
            public UnityEngine.Animation BtnUseAnimation;

        protected override void OnBuild()
        {
            base.OnBuild();
            Initialize();
            // Initialize must run first: Refresh only switches parts on, so anything Initialize
            // does not hide stays in its prefab state.
            Refresh();
        }

        private void Initialize()
        {
            OpeningAnimation.Stop();
            
            MsgBoxCheck.gameObject.SetActive(false);
            
            RewardBox.gameObject.SetActive(false);
                RewardOneBox.gameObject.SetActive(false);
                RewardListBox.gameObject.SetActive(false);

            BtnUseBase.gameObject.SetActive(false);
            BtnCancelBase.gameObject.SetActive(false);
            BtnUseAnimation.gameObject.SetActive(false);
            BtnUseAnimation.Stop();
        }

        //OnClose : 팝업이 닫힐 때 호출
        protected override void OnClose()
        {
            var param = ParamBuffer as Params;

            // Only a Received popup fetches data when it closes; the replenish types leave further
            // work to the parent.
            if(param.popType == POPTYPE.Received)
            {
                AttendanceSystemControl.GetAttendanceInfo((result, receivedList) => {
                    switch(result)
                    {
                        default:
                        {
                            // Every result other than Ok goes to the parent's error handler, not
                            // to this popup's DealWithRequestError.
                            param.attendancePopup.DealWithRequestError(result);
                        }
                        break;

                        case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.Ok:
                        {
                            param.attendancePopup.PlayReceiveAnimation(param.index);
                        }
                        break;
                    }
                });
            }
        }

        private void Refresh()
        {
            var param = ParamBuffer as Params;
			// The opening animation is replayed on every Refresh; Initialize stopped it
			// beforehand.
			OpeningAnimation.ForcePlay(true);
            switch(param.popType)
            {
                case POPTYPE.Received:
                {
				    MsgBoxLabel.gameObject.SetActive(true);
                    MsgBoxBG.color = bgCompleteColor;
                    MsgBoxLabel.text = LocaleControl.GetString (31023001);
                    MsgBoxCheck.gameObject.SetActive(true);
                }
                break;

                case POPTYPE.RepleNoItem:
                {
				    MsgBoxLabel.gameObject.SetActive(true);
                    MsgBoxBG.color = bgDefaultColor;
                    MsgBoxLabel.text = LocaleControl.GetString (31023003);

                    BtnUseBase.gameObject.SetActive(true);
                    BtnCancelBase.gameObject.SetActive(true);
                    // Super users who still hold replenish items see a circle icon with their
                    // remaining count. Everyone else sees the cash icon and ReplenishCost.
                    if(UserControl.IsSuper && AttendanceSystemControl.ReplenishItemCount > 0)
                    {
                        BtnUseIcon.spriteName = "sp_circle";
                        BtnUseIcon.color = bgCompleteColor;
                        BtnUseIcon.transform.localScale = scaleSuperIcon;
                        BtnUseNumRemain.gameObject.SetActive(true);
                        BtnUseNumRemain.text = AttendanceSystemControl.ReplenishItemCount.ToString();
                        BtnUseCostLabel.text = LocaleControl.GetString (31023004);
                    }
                    else
                    {
                        BtnUseIcon.spriteName = "price_cash";
                        BtnUseIcon.color = Color.white;
                        BtnUseIcon.transform.localScale = scaleDefaultIcon;
                        BtnUseNumRemain.gameObject.SetActive(false);
                        BtnUseCostLabel.text = AttendanceSystemControl.ReplenishCost.ToString();
                    }
                    BtnUseLabel.text = LocaleControl.GetString (31024001);
                    BtnCancelLabel.text = LocaleControl.GetString (31024002);

                    // The index is turned into a 1-based day before the reward lookup.
                    InitializeReward(AttendancePopup.CalculateThisDay(param.index));
                    BtnUseAnimation.gameObject.SetActive(true);
                    BtnUseAnimation.ForcePlay(true);
                }
                break;

                case POPTYPE.RepleOnItem:
                {
				    // This type leaves the reward box and the cost icon, count and cost label as
				    // Initialize left them, and sets only the message and button labels.
				    MsgBoxLabel.gameObject.SetActive(true);
					MsgBoxBG.color = bgDefaultColor;
                    MsgBoxLabel.text = LocaleControl.GetString (31023002);

                    BtnUseBase.gameObject.SetActive(true);
                    BtnCancelBase.gameObject.SetActive(true);   
                    BtnUseLabel.text = LocaleControl.GetString (31024001);
                    BtnCancelLabel.text = LocaleControl.GetString (31024002);

                    BtnUseAnimation.gameObject.SetActive(true);
                    BtnUseAnimation.ForcePlay(true);
                }
                break;
            }
        }

        #region Accessors
        /// <summary>
        /// day is 1-based, so day 1 reads DisplayList[0]; day 0 or a day past the list's end cannot
        /// be indexed.
        /// </summary>
        private void InitializeReward(int day)
        {
            var item = AttendanceSystemControl.DisplayList[day-1];
            RewardBox.gameObject.SetActive(true);
            switch(item.Data.HeaderIconType) {
                case IconType.NORMAL:
                case IconType.CARD:
                case IconType.CARD_PACK:
                {
                    // Single-reward icon types show the day's header icon and quantity in one
                    // large slot, labelled with the day number.
                    RewardOneBox.gameObject.SetActive(true);
                        RewardOne.gameObject.SetActive(true);
                        RewardOne.Initialize();
                        var param = new CalendarObject.Params();
                        param.labelDay = day.ToString();
                        param.state = CalendarObject.UnitState.VisibleDayFull;
                        param.mask  = CalendarObject.MaskState.NoneAddon;
                        param.eventType = item.Data.Type;
                        param.item = new PackageItem((short)item.Data.HeaderIconType, item.Data.HeaderIcon, item.Data.HeaderQuantity);
                        param.birthDay = AttendancePopup.DefaultBirthDay;
                        RewardOne.Reset(param);
                }
                break;

                case IconType.GIFT_BOX:
                case IconType.BIRTH_DAY:
                {
                    // This hides the message label that Refresh turned on before calling this
                    // method, so in this layout only the reward row shows.
                    MsgBoxLabel.gameObject.SetActive(false);
				    RewardListBox.gameObject.SetActive(true);
                    int listCount = item.Data.Item.Count;

                    // Only the first listCount slots, at most five, are switched on and placed;
                    // the remaining slots are initialised but not switched on.
                    for(int i = 0 ; i < maxNumReward ; ++i)
                    {
                        RewardList[i].Initialize();
                        if(i < listCount)
                        {
                            RewardList[i].gameObject.SetActive(true);
                            var param = new CalendarObject.Params();
                            param.state = CalendarObject.UnitState.VisibleOnlyRwd;
                            param.mask  = CalendarObject.MaskState.NoneAddon;
                            param.eventType = AttendanceEventType.NONE;
                            param.item = new PackageItem(item.Data.Item[i].IconType, item.Data.Item[i].Icon, item.Data.Item[i].Quantity);
                            param.birthDay = AttendancePopup.DefaultBirthDay;
                            RewardList[i].Reset(param);
                            // The row is centred on x = 160 with 102 between slots. For 3 items
                            // the slots sit at 58, 160 and 262; for 5 items they sit at -44 and
                            // then every 102 up to 364.
                            RewardList[i].transform.localPosition = new Vector3(posListCenter.x - gapListUnit * 0.5f * (listCount -1) + gapListUnit * i, posListCenter.y, posListCenter.z); 
                        }
                    }
                }
                break;
            }
        }
        #endregion

        #region Billing Callback

        private void OnReplenish(GameObject go)
        {
            // The Params are read into a local first; after Close, the parent receives the index
            // through that local.
            var param = ParamBuffer as Params;
            Close();
            param.attendancePopup.OnReplenish(param.index);
        }
        
        #endregion

        #region Event Handler
        private void OnReceivedReward(GameObject go)
        {
            Close ();
        }
        #endregion

        

        #region Error Popup
        /// <summary>
        /// Public so other code can report a failed attendance request. Except uses message index
        /// 0, and any other result, Ok included, shows nothing.
        /// </summary>
        public void DealWithRequestError(AttendanceSystemControl.CHECK_ATTENDANCE_RESULT result)
        {
            switch(result)
            {
                case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.NotEnoughDiamond:   { NoticeErrorResult(31033011, 31034002); }
                break;

                case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.AlreadyTakeReward:  { NoticeErrorResult(31033012, 31034002); }
                break;

                case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.Except:             { NoticeErrorResult(0, 31034002); }
                break;

                default: break;
            }
        }
        private void NoticeErrorResult(int messageIndex, int btnIndex, Action callback = null) {
            var param = new Popup.Params();
            param.icon          = LocaleControl.GetString (31011001);
            param.title         = LocaleControl.GetString (31012001);
            param.message       = LocaleControl.GetString (messageIndex);
            param.btnOkText     = LocaleControl.GetString (btnIndex);

            Popup.Open ("Popup_Notice_1Btn", param, (pop, btn) => {
                // The optional callback runs first, then this addon popup closes, whichever way
                // the notice is dismissed.
                if(callback != null)
                    callback();
                
                Close();
            });
        }
        #endregion
    }
}
