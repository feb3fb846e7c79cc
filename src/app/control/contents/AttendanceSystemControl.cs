/*
 * Keeps the client-side state for the daily attendance board: it asks the server which days were
 * rewarded, builds one AttendanceItem per day, and sends check-in and replenishment requests whose
 * results come back through a callback. Open must run before any request, because it creates the
 * reward lists that GetAttendanceRewardList fills. The server info stored by OpenList then backs
 * ConsecutiveCount and ReplenishItemCount. Every failed request goes through
 * ResultAttendanceRequest, which turns the server code into a CHECK_ATTENDANCE_RESULT. User
 * preferences remember the last open time and whether today's attendance was done.
 */
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.command;
using static com.quaretra.superstar.client.Client;
using com.quaretra.superstar.app.control.based;

namespace com.quaretra.superstar.app.control.contents
{
using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.account;

public class AttendanceSystemControl {

	/// <summary>
	/// Diamond amount taken off the local total after a replenishment made with no replenish items
	/// left. It is set from outside this class and read in RequestReplenishment.
	/// </summary>
	public static int ReplenishCost { get; set; }
	public static bool IsOpened { get; private set; }
    public static Dictionary<int, AttendanceItem> Map { get; private set; }
    public static FastArray<AttendanceItem> DisplayList { get; private set; }
    
    /// <summary>
    /// Created in Open and refilled on each successful check or replenishment, so it holds only the
    /// rewards from the most recent server response.
    /// </summary>
    private static  List<RecentProvide> attendanceRewardList;
	/// <summary>
	/// Keeps the consecutive-reward part of the last split until the next check or replenishment
	/// replaces it.
	/// </summary>
	private static  List<RecentProvide> consecutiveRewardList;
    /// <summary>
    /// The last server info passed to OpenList. While it is null, ConsecutiveCount and
    /// ReplenishItemCount read as 0.
    /// </summary>
    private static  AttendanceInfo attendanceInfo = null;
	
    /// <summary>
    /// The last open time, stored in user prefs as a Unix millisecond string. When nothing has been
    /// stored, the default "0" makes LastOpenTime read from 0 ms.
    /// </summary>
    static string LastOpenTimeMs {
        get {
            return UserControl.Prefs.GetString("attendance_time", "0");
        } set {
            UserControl.Prefs.SetString("attendance_time", value, false);
        }
    }
    public static DateTime LastOpenTime {
        get { return long.Parse(LastOpenTimeMs).MsToDateTime(); }
        set { LastOpenTimeMs = value.DateTimeToUnixTimeMs().ToString(); 
        }
    }

    /// <summary>
    /// If the stored open date is before today, the stored flag is reset to 0 and OpenedToday is
    /// returned instead. On the same day the stored flag is used. Example: last open yesterday at
    /// 23:00 and now 08:00, so the flag is cleared and the result follows OpenedToday.
    /// </summary>
    public static bool AttendedToday {
        get { 
			if (LastOpenTime.Date < TimeControl.CurrentTime.Date) {
                UserControl.Prefs.SetInt("attendance_today", 0, false);
                return OpenedToday ? true : false;

			}  else {
                return (UserControl.Prefs.GetInt("attendance_today", 0) == 1);
            }
        } set {
            UserControl.Prefs.SetInt("attendance_today", value ? 1 : 0, false);
        }
    }
	public static bool OpenedToday {
        get; set;
    }

    /// <summary>
    /// Close runs first, so a second Open drops the old Map and DisplayList. Each Open creates
    /// fresh reward lists and resets OpenedToday to false.
    /// </summary>
    public static void Open() {
        Close();
        IsOpened = true;

		attendanceRewardList = new List<RecentProvide> (10);
		consecutiveRewardList = new List<RecentProvide> (10);
		OpenedToday = false;
	}

    /// <summary>
    /// Returns null before OpenList has built Map, after Close, or for a day with no item. Days are
    /// numbered from 1.
    /// </summary>
    public static AttendanceItem Find(int day) {
        if (true == IsOpened && Map != null) {
            AttendanceItem _item = null;
            if (Map.TryGetValue(day, out _item)) {
                return _item;
            }
        } return null;
    }

    /// <summary>
    /// Only Map and DisplayList are dropped. attendanceInfo and the reward lists stay until the
    /// next Open or OpenList.
    /// </summary>
    public static void Close() {
        if (IsOpened) {
            IsOpened = false;
			Map = null;
            DisplayList = null;
		}
    }
    
    /// <summary>
    /// Does nothing unless Open has run. It builds one item per entry in AttendanceControl.Map,
    /// numbered from 1, so the take-reward array must have at least that many entries. With 28
    /// entries, index 0 becomes day 1 and index 27 becomes day 28.
    /// </summary>
    public static void OpenList(AttendanceInfo info)  {
        if (IsOpened) {
            attendanceInfo = info;
			var _dayArray = attendanceInfo.GetTakeRewardArray();
			int count = AttendanceControl.Map.Count;
			Map = new System.Collections.Generic.Dictionary<int, AttendanceItem>(count);
			DisplayList = new FastArray<AttendanceItem>(count);
			for(int i=0; i<count; i++) {
				var item = new AttendanceItem(i+1, _dayArray[i]);
				Map.Add(i + 1, item);
				DisplayList.Add(item);
			}
		}
    }

	/// <summary>
	/// Without info the getter returns 0 and the setter has no effect.
	/// </summary>
	public static short ConsecutiveCount {
        get { 
			if (attendanceInfo != null)
				return attendanceInfo.consecutiveCount;
			else
				return 0; 
		} set {
			if (attendanceInfo != null)
				attendanceInfo.consecutiveCount = value;
		}
    }
	public static int ReplenishItemCount {
        get { 
			if (attendanceInfo != null)
				return attendanceInfo.replenishmentCount;
			else
				return 0;
		}
	}

	/// <summary>
	/// Sorts the server's rewards by tag: daily rewards go to attendanceRewardList, consecutive
	/// rewards go to consecutiveRewardList, and any other tag is dropped. Only the daily list is
	/// returned; the consecutive list is kept for GetConsecutiveRewardList.
	/// </summary>
	private static List<RecentProvide> GetAttendanceRewardList(List<RecentProvide> list) {
		
		attendanceRewardList.Clear ();
		consecutiveRewardList.Clear ();
		for (int i = 0; i < list.Count; i++) {
			if (list [i].tag == "attendanceReward") {
				attendanceRewardList.Add (list [i]);
			} else if (list [i].tag == "attendanceConsecutiveReward") {
				consecutiveRewardList.Add (list [i]);
			}
		}
		return attendanceRewardList;
	}

	/// <summary>
	/// Reflects the split made by the last successful check or replenishment.
	/// </summary>
	public static List<ProvideControl.Data> GetConsecutiveRewardList() {		
		return ProvideControl.CreateList(consecutiveRewardList);
	}

	public enum CHECK_ATTENDANCE_RESULT {
		Ok = 0,
		Except,
		DifferentTime,	// 서버시간과 차이가 많이 나서 검증실패할때
		InvalidDateTime,	// month, day, hour가 invalid할때
		RequestOnNextday,	// 6시 이후에 출석체크하면 전날 출석체크로 간주되서 실패
		InvalidAttendanceInfo, // attendanceInfo와 현재시간 매핑이 invalid 할때
		NotExistUserInfo,
		NotExistDailyData,
		NotExistConsecutiveData,
		NotExistEventData,
		NotEnoughDiamond,
		AlreadyTakeReward,
	}
	public enum USE_COUPON_RESULT {
		Ok = 0,
		Except,
		AlreadyUsedCoupon,
		NotExistCoupon,
		ExpiredCoupon,
		AlreadyUsedSameCoupon,
	}

    /// 출석정보 요청
    public static void GetAttendanceInfo(Action<CHECK_ATTENDANCE_RESULT, List<ProvideControl.Data>> callback) {
        // OpenList runs before success is checked, so the board is rebuilt from whatever info is
        // returned. On success the callback gets Ok with no reward list.
        Attendance.getAttendanceInfo(delegate (NetworkHandler handle, AttendanceInfo info) {
            OpenList(info);
            if(handle.isSucceed) {
                if(callback != null) callback(CHECK_ATTENDANCE_RESULT.Ok, null);
            } else {
                ResultAttendanceRequest(handle, callback);
            }
        }, TimeControl.CurrentTime.Month, TimeControl.CurrentDayOfMonth);
    }
    
    /// 출석체크
    public static void CheckAttendance(Action<CHECK_ATTENDANCE_RESULT, List<ProvideControl.Data>> callback) {
		// On success only the daily rewards reach the callback. The consecutive ones wait in
		// consecutiveRewardList.
		Attendance.checkAttendance (delegate(NetworkHandler handle, List<RecentProvide> list) {
			if (handle.isSucceed) {
				List<ProvideControl.Data> result = ProvideControl.CreateList(GetAttendanceRewardList (list));
				if (callback != null)
					callback (CHECK_ATTENDANCE_RESULT.Ok, result);
			} else {
				ResultAttendanceRequest (handle, callback);
			}
		}, TimeControl.CurrentTime.Month, TimeControl.CurrentDayOfMonth);
	}

	public static void RequestReplenishment(int selectedDay, Action<CHECK_ATTENDANCE_RESULT, List<ProvideControl.Data>> callback) {
		Attendance.requestReplenishment(delegate(NetworkHandler handle, List<RecentProvide> list) {
			if (handle.isSucceed) {
				List<ProvideControl.Data> result = ProvideControl.CreateList(GetAttendanceRewardList (list));
				if (callback != null) {
					callback (CHECK_ATTENDANCE_RESULT.Ok, result);

					// With no replenish items left (count 0 or below), ReplenishCost is subtracted
					// from the local diamond total after the callback runs, and
					// EventConsumeDiamond observers are told the amount.
					if (attendanceInfo.replenishmentCount <= 0) {
						UserControl.Diamond -= ReplenishCost;

						// The observers of EventConsumeDiamond are told the amount that was spent.
						ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeDiamond, ReplenishCost);
					}
				}
			} else {
				ResultAttendanceRequest (handle, callback);
			}
		}, VersionControl.VersionString, 
		LoginControl.ChannelId, LoginControl.ChannelIdNumber, 
		TimeControl.CurrentTime.Month, TimeControl.CurrentDayOfMonth, selectedDay);
	}

	/// <summary>
	/// Maps server codes -12008 and -6001 to NotEnoughDiamond, -12009 to AlreadyTakeReward, and any
	/// other code to Except. The reward list passed on is always null.
	/// </summary>
	public static void ResultAttendanceRequest(NetworkHandler handle, Action<CHECK_ATTENDANCE_RESULT, List<ProvideControl.Data>> callback) {
		switch (handle.code) {
		case -12008:
		case -6001:
			if (callback != null)
				callback(CHECK_ATTENDANCE_RESULT.NotEnoughDiamond, null);
			break;
		case -12009:
			if (callback != null)
				callback(CHECK_ATTENDANCE_RESULT.AlreadyTakeReward, null);
			break;
		default:
			if (callback != null)
				callback (CHECK_ATTENDANCE_RESULT.Except, null);
			break;
		}
	}

    /// <summary>
    /// One cell of the board: the static day data looked up in AttendanceControl, plus whether its
    /// reward has been taken.
    /// </summary>
    public class AttendanceItem {
		public AttendanceItem(int day, bool isTakeReward) {
            IsTakeReward = isTakeReward;
            Data = AttendanceControl.Find((short)day);
        }
        
        public AttendanceControl.Data Data { get; private set; } 
        public bool IsTakeReward { get; set; }
    }
}
}
