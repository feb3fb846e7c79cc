/*
 * Builds and runs a monthly attendance calendar with a consecutive-attendance gauge above it.
 * OnBuild stamps the open time into the Params buffer, then ResetConsecution and ResetCalendar lay
 * out both panels from AttendanceConsecutiveControl and AttendanceSystemControl data. Clicking
 * today's cell requests attendance; a successful check-in or replenishment hides this popup, shows
 * the rewards through ProvideControl, and reopens it with the addon popup. Update animates the
 * gauge toward destFillAmount and acts when the static NeedToRefreshConsecutive or
 * NeedToRefreshCalendar flags are true. Back and OK stay blocked until BtnOkEnable is true and
 * Params.todayAttendance records a check-in.
 */
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.account;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.popup
{
	public class AttendancePopup : Popup
	{
		/// <summary>
		/// lastOpenTime is the reference date that clicks compare with TimeControl.CurrentTime to
		/// detect a day or month change; todayAttendance is set only by GetMaskStateOnCalendar when
		/// today's cell is rewarded.
		/// </summary>
		public class Params : Popup.Params
		{
			public AttendanceInfo attendanceInfo;
			public DateTime lastOpenTime;
			internal bool todayAttendance;
		}

		/// <summary>
		/// Update indexes ConsecutionObjects up to this count, so that array needs at least five
		/// entries.
		/// </summary>
		private const int maxNumConsecution = 5;
		/// <summary>
		/// Six rows of seven cells (maxNumRow × daysPerWeek); CalendarObjects needs at least this
		/// many entries.
		/// </summary>
		private const int maxNumDaily = 42;
		private const int daysPerWeek = 7;
		private const int maxNumRow = 6;
		public UILabel ConsTitle;
		public UIFilledSprite ConsGauge;
		public UILabel CalendarTitle;
		public UILabel CalendarToday;
		public UILabel CalendarMsgReceipt;
		public Transform CalendarColLineContainer;
		public Transform[] CalendarRowLines;
		public UICache FocusBox;
		public Animation FocusEffect;
		public UICache ReceiveEffectBox;
		public Animation ReceiveEffect;
		public ConsecutionObject[] ConsecutionObjects;
		public CalendarObject[] CalendarObjects;
		private static float bottomPadding = 25f;
		public float fillSpeed = 0.2f;
		/// <summary>
		/// Left and right ends of the gauge track in local x, 802.25 units apart; milestones and
		/// the gauge tip are placed between them.
		/// </summary>
		private readonly Vector3 posConsMin = new Vector3(-434.25f, 0f, 0f);
		private readonly Vector3 posConsMax = new Vector3(368f, 0f, 0f);
		private readonly Vector3 gapDaysCalendar = new Vector3(124f, 97f, 0f);
		private readonly Vector3 posStartCalendar = new Vector3(-373f, 0f, 0f);
		private readonly Vector3 posBtnOK = new Vector3(0f, -767f, -50f);
		private readonly Vector3 scaleCalendarEdge = new Vector3(1f, 583.5f, 1f);
		private readonly Vector3 scaleBgDefault = new Vector3(1098f, 1160f, 1f);
		/// <summary>
		/// True only while OnBuild's first reset runs, so GetMaskStateOnCalendar cannot return
		/// ChangedCons during the initial layout.
		/// </summary>
		private bool firstResetOnOpen = true;
		/// <summary>
		/// Both values come from CheckLastConsecutiveDay; when they differ, the streak has just
		/// reached a milestone exactly.
		/// </summary>
		private int lastConsecutiveDay;
		private int prevConsecutiveDay;
		private float destFillAmount;

		/// <summary>
		/// Stored in a calendar cell's birthDay when its attendance data has no Birthday value.
		/// </summary>
		public static short DefaultBirthDay
		{
			get
			{
				return -1;
			}
		}

		public static bool NeedToRefreshCalendar
		{
			get;
			set;
		}

		public static bool NeedToRefreshConsecutive
		{
			get;
			set;
		}

		protected override void OnBuild()
		{
			// The open time is recorded before reading it back into Params, so the calendar header
			// and day-change checks use this moment.
			AttendanceSystemControl.LastOpenTime = TimeControl.CurrentTime;
			AttendanceSystemControl.OpenedToday = true;
			AttendancePopup.Params @params = (AttendancePopup.Params)base.ParamBuffer;
			@params.lastOpenTime = AttendanceSystemControl.LastOpenTime;
			@params.todayAttendance = false;
			this.firstResetOnOpen = true;
			base.DraggableAreaBottomPadding = AttendancePopup.bottomPadding;
			// Consecution runs first so lastConsecutiveDay and prevConsecutiveDay are set before
			// ResetCalendar computes masks.
			this.ResetConsecution();
			this.ResetCalendar();
			this.firstResetOnOpen = false;
			LoadingIndicator.Complete();
			base.Show();
		}

		private void ResetConsecution()
		{
			this.ConsTitle.text = LocaleControl.GetString(31012002);
			// ConsecutionObjects is indexed in step with DisplayList, so it needs at least
			// DisplayList.Count entries; a null entry leaves its object initialized but unset.
			for (int i = 0; i < AttendanceConsecutiveControl.DisplayList.Count; i++)
			{
				this.ConsecutionObjects[i].Initialize();
				AttendanceConsecutiveControl.Data data = AttendanceConsecutiveControl.DisplayList[i];
				if (data != null)
				{
					ConsecutionObject.Params @params = new ConsecutionObject.Params();
					@params.labelDay = data.Consecutive.ToString();
					@params.state = this.GetStateOnConsecution(data);
					@params.item = data.Item;
					@params.localPos = this.GetPosOnConsecution(i, data);
					this.ConsecutionObjects[i].Reset(@params);
					this.CheckLastConsecutiveDay(data);
				}
			}
			// Not smooth, so the gauge snaps to its target and Update has nothing to animate on
			// open.
			this.FillConsecutiveGauge(false);
		}

		/// <summary>
		/// With refreshState false, only the milestone tracking and the gauge target are
		/// recomputed; the smooth fill lets Update animate the gauge up to the new value.
		/// </summary>
		private void RefreshConsection(bool refreshState)
		{
			for (int i = 0; i < AttendanceConsecutiveControl.DisplayList.Count; i++)
			{
				AttendanceConsecutiveControl.Data data = AttendanceConsecutiveControl.DisplayList[i];
				if (data != null)
				{
					if (refreshState)
					{
						ConsecutionObject.Params @params = new ConsecutionObject.Params();
						@params.state = this.GetStateOnConsecution(data);
						this.ConsecutionObjects[i].Refresh(@params);
					}
					this.CheckLastConsecutiveDay(data);
				}
			}
			this.FillConsecutiveGauge(true);
			if (refreshState)
			{
				// Clearing the flag here stops Update from running the consecutive-reward flow
				// again on the next frame.
				AttendancePopup.NeedToRefreshConsecutive = false;
			}
		}

		private void ResetCalendar()
		{
			AttendancePopup.NeedToRefreshCalendar = false;
			AttendancePopup.Params @params = (AttendancePopup.Params)base.ParamBuffer;
			this.CalendarTitle.text = LocaleControl.GetString(31012003);
			// The header shows the stored open date, not the current time, so it stays fixed until
			// a day or month change is acknowledged.
			this.CalendarToday.text = string.Format(LocaleControl.GetString(31013001), @params.lastOpenTime.Month, @params.lastOpenTime.Day);
			this.CalendarMsgReceipt.text = LocaleControl.GetString(31013002);
			this.FocusBox.gameObject.SetActive(false);
			this.FocusEffect.Stop();
			this.ReceiveEffectBox.gameObject.SetActive(false);
			this.ReceiveEffect.Stop();
			int numWeeks = this.CheckNumWeeks();
			// Enables rows 0 through numWeeks, so numWeeks + 1 row lines (the borders of numWeeks
			// rows). CalendarRowLines must therefore hold 7 entries.
			for (int i = 0; i < 7; i++)
			{
				if (i <= numWeeks)
				{
					this.CalendarRowLines[i].gameObject.SetActive(true);
				}
				else
				{
					this.CalendarRowLines[i].gameObject.SetActive(false);
				}
			}
			// Each of the 42 cells starts Disabled/NonePast; only cells that map to a real day of
			// the month are filled in. For a month starting Wednesday, cells 3 through 33 hold
			// days 1 to 31.
			for (int j = 0; j < AttendancePopup.maxNumDaily; j++)
			{
				this.CalendarObjects[j].Initialize();
				CalendarObject.Params params2 = new CalendarObject.Params();
				params2.state = CalendarObject.UnitState.Disable;
				params2.mask = CalendarObject.MaskState.NonePast;
				if (this.IsVisibleDay(j))
				{
					AttendanceSystemControl.AttendanceItem attendanceItem = AttendanceSystemControl.Find(AttendancePopup.CalculateThisDay(j));
					params2.state = CalendarObject.UnitState.VisibleDayHalf;
					params2.labelDay = AttendancePopup.CalculateThisDay(j).ToString();
					params2.mask = this.GetMaskStateOnCalendar(j);
					if (attendanceItem != null)
					{
						PackageItem item = new PackageItem((short)attendanceItem.Data.HeaderIconType, attendanceItem.Data.HeaderIcon, attendanceItem.Data.HeaderQuantity);
						params2.item = item;
						params2.eventType = attendanceItem.Data.Type;
						// A missing Birthday becomes the -1 sentinel so the cell always gets a
						// value.
						params2.birthDay = ((!attendanceItem.Data.Birthday.HasValue) ? AttendancePopup.DefaultBirthDay : attendanceItem.Data.Birthday.Value);
					}
					// The focus box is moved onto today's cell only when today has not been
					// rewarded yet.
					if (params2.mask == CalendarObject.MaskState.FocusToday)
					{
						this.FocusBox.transform.localPosition = this.CalendarObjects[j].transform.localPosition;
						this.FocusBox.gameObject.SetActive(true);
						this.FocusEffect.Play();
					}
				}
				this.CalendarObjects[j].Reset(params2);
			}
			// Both calls shrink the layout by one row height for each row below six.
			this.InitScaleCalendarLine();
			this.InitButtonOkPosition();
		}

		/// <summary>
		/// Updates only the mask of each visible cell; items and labels from ResetCalendar stay.
		/// Cells are visited in order, so the last CheckDaily/ChangedCons or FocusToday cell
		/// decides whether the focus box is shown.
		/// </summary>
		public void RefreshCalendar()
		{
			AttendancePopup.NeedToRefreshCalendar = false;
			for (int i = 0; i < AttendancePopup.maxNumDaily; i++)
			{
				CalendarObject.Params @params = new CalendarObject.Params();
				// The row check limits the refresh to cells in the rows shown this month, in
				// addition to the day range check.
				if (this.IsVisibleSlot(i) && this.IsVisibleDay(i))
				{
					@params.mask = this.GetMaskStateOnCalendar(i);
					this.CalendarObjects[i].Refresh(@params);
					switch (@params.mask)
					{
					case CalendarObject.MaskState.CheckDaily:
					case CalendarObject.MaskState.ChangedCons:
						this.FocusBox.gameObject.SetActive(false);
						this.FocusEffect.Stop();
						break;
					case CalendarObject.MaskState.FocusToday:
						this.FocusBox.transform.localPosition = this.CalendarObjects[i].transform.localPosition;
						this.FocusBox.gameObject.SetActive(true);
						this.FocusEffect.Play();
						break;
					}
				}
			}
		}

		private void OnReceiveDaily(GameObject go)
		{
			SoundFx.Play(AssetControl.SOUND_SELECT);
			// Short-circuit: a month change, which changes the day too, is reported before a day
			// change. Either one hides this popup and drops the click.
			if (this.NoticeMonthChanged() || this.NoticeDayChanged())
			{
				return;
			}
			AttendancePopup.Params @params = (AttendancePopup.Params)base.ParamBuffer;
			// The cell's parent GameObject must be named with its slot index as an integer;
			// int.Parse throws on any other name.
			int index = int.Parse(go.transform.parent.name);
			// Only the cell for the stored open day sends a check-in; any other day opens the
			// addon popup with RepleNoItem.
			if (AttendancePopup.CalculateThisDay(index) == @params.lastOpenTime.Day)
			{
				base.Hide();
				LoadingIndicator.Active();
				AttendanceSystemControl.CheckAttendance(delegate(AttendanceSystemControl.CHECK_ATTENDANCE_RESULT result, List<ProvideControl.Data> list)
				{
					LoadingIndicator.Complete();
					if (result != AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.Ok)
					{
						this.DealWithRequestError(result);
					}
					else
					{
						// OK and cell touches stay off after a success; Update turns them back on
						// once the refresh flags are handled.
						this.BtnOkEnable = false;
						this.SetCalendarTouchState(false);
						ProvideControl.Clear();
						ProvideControl.AddRewards(list, string.Empty);
						string icon = LocaleControl.GetString(31011001);
						string title = LocaleControl.GetString(31042001);
						string btnOkText = LocaleControl.GetString(31014001);
						ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, icon, title, btnOkText, null));
						ProvideControl.Open(delegate
						{
							this.Show();
							this.PopAttendanceAddon(index, AttendanceAddonPopup.POPTYPE.Received);
						}, string.Empty);
					}
				});
			}
			else
			{
				this.PopAttendanceAddon(index, AttendanceAddonPopup.POPTYPE.RepleNoItem);
			}
		}

		/// <summary>
		/// Same request flow as the daily check-in, but it asks for the day that the given cell
		/// index maps to.
		/// </summary>
		public void OnReplenish(int index)
		{
			base.Hide();
			LoadingIndicator.Active();
			AttendanceSystemControl.RequestReplenishment(AttendancePopup.CalculateThisDay(index), delegate(AttendanceSystemControl.CHECK_ATTENDANCE_RESULT result, List<ProvideControl.Data> list)
			{
				LoadingIndicator.Complete();
				if (result != AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.Ok)
				{
					this.DealWithRequestError(result);
				}
				else
				{
					this.BtnOkEnable = false;
					this.SetCalendarTouchState(false);
					ProvideControl.Clear();
					ProvideControl.AddRewards(list, string.Empty);
					string icon = LocaleControl.GetString(31011001);
					string title = LocaleControl.GetString(31042001);
					string btnOkText = LocaleControl.GetString(31014001);
					ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, icon, title, btnOkText, null));
					ProvideControl.Open(delegate
					{
						this.Show();
						this.PopAttendanceAddon(index, AttendanceAddonPopup.POPTYPE.Received);
					}, string.Empty);
				}
			});
		}

		public void SetCalendarTouchState(bool flag)
		{
			for (int i = 0; i < this.CalendarObjects.Length; i++)
			{
				this.CalendarObjects[i].ButtonReceive.enabled = flag;
				this.CalendarObjects[i].ButtonReceiveColor.enabled = flag;
			}
		}

		/// <summary>
		/// Shows the receive effect over the chosen cell; Update waits for ReceiveEffect to stop
		/// before it refreshes the calendar.
		/// </summary>
		public void PlayReceiveAnimation(int index)
		{
			base.Show();
			this.BtnOkEnable = false;
			this.SetCalendarTouchState(false);
			if (this.FocusEffect.isPlaying)
			{
				this.FocusEffect.Stop();
			}
			this.ReceiveEffectBox.transform.localPosition = this.CalendarObjects[index].transform.localPosition;
			this.ReceiveEffectBox.gameObject.SetActive(true);
			this.ReceiveEffect.ForcePlay(false);
			this.CalendarObjects[index].PlayCheckEffect();
		}

		/// <summary>
		/// The gauge rises by fillSpeed per second until it passes the target, then snaps to it on
		/// the next frame; a lower target snaps at once. At 0.2 per second, going from 0 to 0.5
		/// takes about 2.5 seconds.
		/// </summary>
		public void Update()
		{
			if (this.ConsGauge.fillAmount != this.destFillAmount)
			{
				if (this.ConsGauge.fillAmount < this.destFillAmount)
				{
					this.ConsGauge.fillAmount += this.fillSpeed * Time.deltaTime;
				}
				else
				{
					this.ConsGauge.fillAmount = this.destFillAmount;
				}
				// The gauge tip's x position, assuming fillAmount 1 spans the gauge's x scale from
				// posConsMin; every Checked milestone at or left of the tip plays its check effect
				// on each frame while the gauge moves.
				float tipX = this.posConsMin.x + this.ConsGauge.fillAmount * this.ConsGauge.transform.localScale.x;
				for (int i = 0; i < AttendancePopup.maxNumConsecution; i++)
				{
					if (this.ConsecutionObjects[i].UnitState == ConsecutionObject.UNIT_STATE.Checked && this.ConsecutionObjects[i].transform.localPosition.x <= tipX)
					{
						this.ConsecutionObjects[i].PlayCheckEffect();
					}
				}
			}
			// Hides the popup, refreshes milestone states (which clears the flag), shows the
			// consecutive rewards, and re-enables OK and touches when that reward window closes.
			if (AttendancePopup.NeedToRefreshConsecutive)
			{
				base.Hide();
				this.RefreshConsection(true);
				ProvideControl.Clear();
				ProvideControl.AddRewards(AttendanceSystemControl.GetConsecutiveRewardList(), string.Empty);
				string icon = LocaleControl.GetString(31011001);
				string title = LocaleControl.GetString(31042001);
				string btnOkText = LocaleControl.GetString(31014001);
				ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, icon, title, btnOkText, null));
				ProvideControl.Open(delegate
				{
					this.BtnOkEnable = true;
					this.SetCalendarTouchState(true);
					this.Show();
				}, string.Empty);
			}
			// Waits until the receive animation ends. If consecutive rewards are pending, input
			// stays off because the consecutive flow re-enables it later.
			if (AttendancePopup.NeedToRefreshCalendar && !this.ReceiveEffect.isPlaying)
			{
				if (AttendanceSystemControl.GetConsecutiveRewardList().Count == 0)
				{
					this.BtnOkEnable = true;
					this.SetCalendarTouchState(true);
				}
				this.RefreshConsection(false);
				this.RefreshCalendar();
			}
		}

		/// <summary>
		/// Allows the click only when OK is enabled and, while this popup has focus, today's
		/// attendance is recorded; otherwise NoticeDoNotAttend shows its notice as a side effect.
		/// </summary>
		protected override bool OnClickOverride(GameObject go)
		{
			return this.BtnOkEnable && (!(Popup.Focused == this) || !this.NoticeDoNotAttend());
		}

		public override void OnBack()
		{
			if (!this.BtnOkEnable)
			{
				return;
			}
			if (Popup.Focused == this && this.NoticeDoNotAttend())
			{
				return;
			}
			this.Close();
		}

		/// <summary>
		/// Passes this popup and the slot index to the addon popup; this popup is shown again
		/// whenever the addon closes.
		/// </summary>
		private void PopAttendanceAddon(int index, AttendanceAddonPopup.POPTYPE popType)
		{
			AttendanceAddonPopup.Params @params = new AttendanceAddonPopup.Params();
			@params.index = index;
			@params.popType = popType;
			@params.attendancePopup = this;
			Popup.Open("Popup_AttendanceAddon", @params, delegate(Popup pop, Popup.Result btn)
			{
				this.Show();
			});
		}

		/// <summary>
		/// Diamond shortage and an already-claimed reward show a notice and then reshow this popup;
		/// any other result opens a system notice whose close calls SystemControl.Reset.
		/// </summary>
		public void DealWithRequestError(AttendanceSystemControl.CHECK_ATTENDANCE_RESULT result)
		{
			switch (result)
			{
			case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.NotEnoughDiamond:
				this.NoticeErrorResult(31033011, 31034002, null);
				return;
			case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.AlreadyTakeReward:
				this.NoticeErrorResult(31033012, 31034002, null);
				return;
			}
			Popup.Params @params = new Popup.Params();
			@params.icon = LocaleControl.GetString(31051001);
			@params.title = LocaleControl.GetString(31052001);
			@params.message = LocaleControl.GetString(31053001);
			@params.btnOkText = LocaleControl.GetString(31054001);
			Popup.Open("Popup_Notice_1Btn", @params, delegate
			{
				SystemControl.Reset();
			});
		}

		/// <summary>
		/// The optional callback runs before this popup is shown again.
		/// </summary>
		private void NoticeErrorResult(int messageIndex, int btnIndex, Action callback = null)
		{
			Popup.Params @params = new Popup.Params();
			@params.icon = LocaleControl.GetString(31011001);
			@params.title = LocaleControl.GetString(31012001);
			@params.message = LocaleControl.GetString(messageIndex);
			@params.btnOkText = LocaleControl.GetString(btnIndex);
			Popup.Open("Popup_Notice_1Btn", @params, delegate
			{
				if (callback != null)
				{
					callback();
				}
				this.Show();
			});
		}

		/// <summary>
		/// Compares only the month. On OK, both panels are rebuilt from the current time; if the
		/// notice closes any other way, nothing here reshows this popup.
		/// </summary>
		private bool NoticeMonthChanged()
		{
			if (((AttendancePopup.Params)base.ParamBuffer).lastOpenTime.Month != TimeControl.CurrentTime.Month)
			{
				base.Hide();
				Popup.Params @params = new Popup.Params();
				@params.icon = base.IconName;
				@params.title = base.TitleText;
				@params.message = LocaleControl.GetString(31033001);
				@params.btnOkText = LocaleControl.GetString(31034001);
				Popup.Open("Popup_Notice_1Btn", @params, delegate(Popup pop, Popup.Result btn)
				{
					if (btn.isOk)
					{
						LoadingIndicator.Active();
						AttendancePopup.Params params2 = (AttendancePopup.Params)base.ParamBuffer;
						params2.lastOpenTime = TimeControl.CurrentTime;
						params2.todayAttendance = false;
						this.ResetConsecution();
						this.ResetCalendar();
						LoadingIndicator.Complete();
						this.Show();
					}
				});
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike the month case, only lastOpenTime and the calendar masks are updated; the
		/// consecutive panel and todayAttendance stay as they were.
		/// </summary>
		private bool NoticeDayChanged()
		{
			if (((AttendancePopup.Params)base.ParamBuffer).lastOpenTime.Day != TimeControl.CurrentTime.Day)
			{
				base.Hide();
				Popup.Params @params = new Popup.Params();
				@params.icon = base.IconName;
				@params.title = base.TitleText;
				@params.message = LocaleControl.GetString(31033002);
				@params.btnOkText = LocaleControl.GetString(31034001);
				Popup.Open("Popup_Notice_1Btn", @params, delegate(Popup pop, Popup.Result btn)
				{
					if (btn.isOk)
					{
						LoadingIndicator.Active();
						((AttendancePopup.Params)base.ParamBuffer).lastOpenTime = TimeControl.CurrentTime;
						this.RefreshCalendar();
						LoadingIndicator.Complete();
						this.Show();
					}
				});
				return true;
			}
			return false;
		}

		private bool NoticeDoNotAttend()
		{
			if (!((AttendancePopup.Params)base.ParamBuffer).todayAttendance)
			{
				base.Hide();
				Popup.Params @params = new Popup.Params();
				@params.icon = base.IconName;
				@params.title = base.TitleText;
				@params.message = LocaleControl.GetString(31033003);
				@params.btnOkText = LocaleControl.GetString(31034001);
				Popup.Open("Popup_Notice_1Btn", @params, delegate
				{
					this.Show();
				});
				return true;
			}
			return false;
		}

		/// <summary>
		/// A milestone counts as reached once the streak is at least its day count: with
		/// ConsecutiveCount 7, milestones 3 and 7 are Checked and 10 stays Normal.
		/// </summary>
		private ConsecutionObject.UNIT_STATE GetStateOnConsecution(AttendanceConsecutiveControl.Data data)
		{
			if (AttendanceSystemControl.ConsecutiveCount >= data.Consecutive)
			{
				return ConsecutionObject.UNIT_STATE.Checked;
			}
			return ConsecutionObject.UNIT_STATE.Normal;
		}

		/// <summary>
		/// Milestones sit in proportion to their day count across the track, while the last list
		/// entry is pinned to the right end. In a 31-day month dayWidth is about 25.88, so
		/// milestone 10 sits near x = -175.45.
		/// </summary>
		private Vector3 GetPosOnConsecution(int index, AttendanceConsecutiveControl.Data data)
		{
			float dayWidth = (this.posConsMax.x - this.posConsMin.x) / this.CheckDaysOfMonth();
			if (index == AttendanceConsecutiveControl.DisplayList.Count - 1)
			{
				return this.posConsMax;
			}
			return new Vector3(this.posConsMin.x + dayWidth * data.Consecutive, this.posConsMin.y, this.posConsMin.z);
		}

		/// <summary>
		/// AttendanceSystemControl.DisplayList is indexed by day - 1, so it needs one entry per day
		/// of the month. When today's cell is found rewarded, this also marks today's attendance in
		/// Params and in AttendanceSystemControl.
		/// </summary>
		private CalendarObject.MaskState GetMaskStateOnCalendar(int index)
		{
			int day = AttendancePopup.CalculateThisDay(index);
			if (AttendanceSystemControl.DisplayList[day - 1].IsTakeReward)
			{
				if (day == TimeControl.CurrentTime.Day)
				{
					((AttendancePopup.Params)base.ParamBuffer).todayAttendance = true;
					AttendanceSystemControl.AttendedToday = true;
				}
				// A rewarded cell shows ChangedCons instead of CheckDaily when the streak has just
				// reached a milestone, except during the first layout.
				if (this.prevConsecutiveDay != this.lastConsecutiveDay && !this.firstResetOnOpen)
				{
					return CalendarObject.MaskState.ChangedCons;
				}
				return CalendarObject.MaskState.CheckDaily;
			}
			else
			{
				if (day == TimeControl.CurrentTime.Day)
				{
					return CalendarObject.MaskState.FocusToday;
				}
				if (day > TimeControl.CurrentTime.Day)
				{
					return CalendarObject.MaskState.NoneFuture;
				}
				return CalendarObject.MaskState.NonePast;
			}
		}

		/// <summary>
		/// Called for each milestone in list order. With a streak of 7 and milestones 3, 7, 10: 3
		/// sets both fields to 3, 7 sets only last to 7, and 10 changes nothing, leaving last 7 and
		/// prev 3.
		/// </summary>
		private void CheckLastConsecutiveDay(AttendanceConsecutiveControl.Data data)
		{
			if (data.Consecutive < AttendanceSystemControl.ConsecutiveCount)
			{
				this.lastConsecutiveDay = data.Consecutive;
				this.prevConsecutiveDay = this.lastConsecutiveDay;
			}
			else if (data.Consecutive == AttendanceSystemControl.ConsecutiveCount)
			{
				this.lastConsecutiveDay = data.Consecutive;
			}
		}

		/// <summary>
		/// The target fill is the streak length in day widths divided by the gauge's x scale,
		/// capped at 1 once the streak covers the month. If the scale equals the 802.25 track
		/// length, a streak of 6 in a 30-day month gives 0.2.
		/// </summary>
		private void FillConsecutiveGauge(bool smooth = false)
		{
			float dayWidth = (this.posConsMax.x - this.posConsMin.x) / this.CheckDaysOfMonth();
			if (this.CheckDaysOfMonth() <= AttendanceSystemControl.ConsecutiveCount)
			{
				this.destFillAmount = 1f;
			}
			else
			{
				this.destFillAmount = dayWidth * AttendanceSystemControl.ConsecutiveCount / this.ConsGauge.transform.localScale.x;
			}
			this.ConsGauge.fillAmount = ((!smooth) ? this.destFillAmount : this.ConsGauge.fillAmount);
		}

		/// <summary>
		/// Shifts a cell index by the month's first weekday: when the month starts Friday (5),
		/// index 5 gives day 1 and index 0 gives -4, which IsVisibleDay rejects.
		/// </summary>
		public static int CalculateThisDay(int index)
		{
			return index - (int)AttendancePopup.CheckFirstDayOfWeek() + 1;
		}

		/// <summary>
		/// Inverse of CalculateThisDay: day 1 maps to the column of the month's first weekday.
		/// </summary>
		private int CalculateIndexFromDay(int day)
		{
			return day + (int)AttendancePopup.CheckFirstDayOfWeek() - 1;
		}

		/// <summary>
		/// True when the cell's row is among those shown; with five rows, indices 0 to 34 pass.
		/// </summary>
		private bool IsVisibleSlot(int index)
		{
			return index / AttendancePopup.daysPerWeek < this.CheckNumWeeks();
		}

		/// <summary>
		/// True for cells from the first weekday's column up to the last day of the month.
		/// </summary>
		private bool IsVisibleDay(int index)
		{
			DayOfWeek dayOfWeek = AttendancePopup.CheckFirstDayOfWeek();
			return index >= (int)dayOfWeek && index - (int)dayOfWeek < this.CheckDaysOfMonth();
		}

		/// <summary>
		/// Uses the current time, not lastOpenTime, so the layout follows the real month even
		/// before a change is acknowledged.
		/// </summary>
		private int CheckDaysOfMonth()
		{
			DateTime currentTime = TimeControl.CurrentTime;
			return DateTime.DaysInMonth(currentTime.Year, currentTime.Month);
		}

		/// <summary>
		/// Counts the calendar rows for the current month. firstSunday is 1 + (7 - first weekday),
		/// wrapped into 1..7. For a 31-day month starting Wednesday: firstSunday = 5,
		/// (31 - 5) / 7 + 2 = 5 rows. For a 30-day month starting Sunday: firstSunday = 1,
		/// (30 - 1) / 7 + 1 = 5 rows.
		/// </summary>
		private int CheckNumWeeks()
		{
			DateTime currentTime = TimeControl.CurrentTime;
			int daysOfMonth = this.CheckDaysOfMonth();
			int firstSunday = 1 + (AttendancePopup.daysPerWeek - (int)currentTime.AddDays(1 - currentTime.Day).DayOfWeek);
			if (firstSunday > AttendancePopup.daysPerWeek)
			{
				firstSunday -= AttendancePopup.daysPerWeek;
			}
			return (daysOfMonth - firstSunday) / AttendancePopup.daysPerWeek + ((AttendancePopup.CheckFirstDayOfWeek() != DayOfWeek.Sunday) ? 2 : 1);
		}

		/// <summary>
		/// Sunday is 0, so calendar column 0 is Sunday and the first day of the month sits in the
		/// column of its weekday.
		/// </summary>
		public static DayOfWeek CheckFirstDayOfWeek()
		{
			DateTime currentTime = TimeControl.CurrentTime;
			return currentTime.AddDays(1 - currentTime.Day).DayOfWeek;
		}

		/// <summary>
		/// Shortens the column lines by one row gap (97) per missing row: five rows give a y scale
		/// of 486.5.
		/// </summary>
		private void InitScaleCalendarLine()
		{
			this.CalendarColLineContainer.transform.localScale = new Vector3(this.scaleCalendarEdge.x, this.scaleCalendarEdge.y - (AttendancePopup.maxNumRow - this.CheckNumWeeks()) * this.gapDaysCalendar.y, this.scaleCalendarEdge.z);
		}

		/// <summary>
		/// Raises the OK button and shortens the background by 97 per missing row; with five rows
		/// the button's y is -670 and the background height is 1063.
		/// </summary>
		private void InitButtonOkPosition()
		{
			this.BtnOkBase.transform.localPosition = new Vector3(this.posBtnOK.x, this.posBtnOK.y + (AttendancePopup.maxNumRow - this.CheckNumWeeks()) * this.gapDaysCalendar.y, this.posBtnOK.z);
			this.BtnOkBase.gameObject.SetActive(true);
			this.Bg.transform.localScale = new Vector3(this.scaleBgDefault.x, this.scaleBgDefault.y - (AttendancePopup.maxNumRow - this.CheckNumWeeks()) * this.gapDaysCalendar.y, this.scaleBgDefault.z);
		}
	}
}
