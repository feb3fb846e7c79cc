/*
 * Tracks the player's daily missions on the client, keeping one static set of state. Open builds
 * an ID map and a display list and subscribes a handler to each view event, and Close undoes all
 * of it. GetMissionStatus fetches status rows from the server, and OpenList rebuilds both
 * collections from them, sorted by table index. Each event handler raises or sets Value on the
 * missions of one type and then calls CheckNewMark. CheckNewMark compares cleared missions against
 * the IDs that CompleteMissionListSaveForClient saved in user prefs. Open must run before
 * OpenList, or the server rows are ignored.
 */
using System;
using System.Collections.Generic;

using static com.quaretra.superstar.client.Client;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

using com.quaretra.superstar.app.control.based;

namespace com.quaretra.superstar.app.control.contents {

	public class MissionControl {

		// Interface

		public static bool IsOpened
		{
			get;
			private set;
		}

		// Control

		public static void Open() {
			// Close runs first so that calling Open twice does not register every handler a second
			// time. Close does nothing when the class is not opened.
			Close();

			IsOpened = true;

			// The capacity of 5 only pre-sizes the collections. OpenList can add any number of
			// rows.
			Map = new Dictionary<short, Data>(5);
			DisplayList = new FastArray<Data>(5);

			// Every Regist here has a matching Unregist in Close that uses the same delegate. A
			// new event must be added in both places, or a handler keeps firing after Close.
			ObserverMap.Regist((int)Define.VIEW_EVENT.EventConsumeRhythmPoint, OnUpdateConsumeRhythmPoint);
			ObserverMap.Regist((int)Define.VIEW_EVENT.EventConsumeDiamond, OnUpdateConsumeDiamond);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetCardInNormal, OnUpdateGetCardInNormal);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetCardInPremium, OnUpdateGetCardInPremium);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetCardS, OnUpdateGetCardS);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetCardA, OnUpdateGetCardA);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetCardB, OnUpdateGetCardB);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetCardC, OnUpdateGetCardC);
			ObserverMap.Regist((int)Define.VIEW_EVENT.GetFandomPoint, OnUpdateGetFandomPoint);
			ObserverMap.Regist((int)Define.VIEW_EVENT.FandomDonateDiamond, OnUpdateFandomDonateDiamond);
			ObserverMap.Regist((int)Define.VIEW_EVENT.FandomCheerFlower, OnUpdateFandomCheerFlower);
			ObserverMap.Regist((int)Define.VIEW_EVENT.FandomCheerLetter, OnUpdateFandomCheerLetter);
			ObserverMap.Regist((int)Define.VIEW_EVENT.FandomCheerHeart, OnUpdateFandomCheerHeart);
			ObserverMap.Regist((int)Define.VIEW_EVENT.MusicClear, OnUpdateMusicClear);
			ObserverMap.Regist((int)Define.VIEW_EVENT.MusicEasyClear, OnUpdateMusicEasyClear);
			ObserverMap.Regist((int)Define.VIEW_EVENT.MusicNormalClear, OnUpdateMusicNormalClear);
			ObserverMap.Regist((int)Define.VIEW_EVENT.MusicHardClear, OnUpdateMusicHardClear);
			ObserverMap.Regist((int)Define.VIEW_EVENT.TakeScore, OnUpdateTakeScore);
			ObserverMap.Regist((int)Define.VIEW_EVENT.TryCardIntensify, OnUpdateTryCardIntensify);
			ObserverMap.Regist((int)Define.VIEW_EVENT.TryCardUpgrade, OnUpdateTryCardUpgrade);
			ObserverMap.Regist((int)Define.VIEW_EVENT.BuyItem, OnUpdateBuyItem);
			ObserverMap.Regist((int)Define.VIEW_EVENT.FandomCheer, OnUpdateFandomCheer);
			ObserverMap.Regist((int)Define.VIEW_EVENT.DailyLeagueScore, OnUpdateDailyLeagueScore);
		}

		/// <summary>
		/// Returns null both when the class is closed and when the ID has no entry, so callers
		/// cannot tell those cases apart.
		/// </summary>
		public static Data Find(short id) {
			if (IsOpened) {
				Data result = null;
				if (Map.TryGetValue(id, out result)) {
					return result;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns a new list in display order. It returns null when closed, but an empty list when
		/// open with no matching type, so the handlers below check for both.
		/// </summary>
		public static List<Data> Find(MissionDailyType type) {
			if (IsOpened) {
				List<Data> result = new List<Data>();

				for (int ix = 0; ix < DisplayList.Count; ix++) {
					Data data = DisplayList[ix];
					if (data != null && data.Type == type) {
						result.Add(data);
					}
				}

				return result;
			}

			return null;
		}

		/// <summary>
		/// Map and DisplayList become null here. CheckNewMark and CompleteMissionListSaveForClient
		/// iterate Map without checking IsOpened, so they need the class to be open.
		/// </summary>
		public static void Close() {
			if (IsOpened) {
				IsOpened = false;

				Map = null;
				DisplayList = null;
				ObserverMap.Unregist((int)Define.VIEW_EVENT.EventConsumeRhythmPoint, OnUpdateConsumeRhythmPoint);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.EventConsumeDiamond, OnUpdateConsumeDiamond);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetCardInNormal, OnUpdateGetCardInNormal);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetCardInPremium, OnUpdateGetCardInPremium);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetCardS, OnUpdateGetCardS);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetCardA, OnUpdateGetCardA);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetCardB, OnUpdateGetCardB);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetCardC, OnUpdateGetCardC);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.GetFandomPoint, OnUpdateGetFandomPoint);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.FandomDonateDiamond, OnUpdateFandomDonateDiamond);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.FandomCheerFlower, OnUpdateFandomCheerFlower);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.FandomCheerLetter, OnUpdateFandomCheerLetter);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.FandomCheerHeart, OnUpdateFandomCheerHeart);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.MusicClear, OnUpdateMusicClear);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.MusicEasyClear, OnUpdateMusicEasyClear);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.MusicNormalClear, OnUpdateMusicNormalClear);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.MusicHardClear, OnUpdateMusicHardClear);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.TakeScore, OnUpdateTakeScore);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.TryCardIntensify, OnUpdateTryCardIntensify);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.TryCardUpgrade, OnUpdateTryCardUpgrade);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.BuyItem, OnUpdateBuyItem);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.FandomCheer, OnUpdateFandomCheer);
				ObserverMap.Unregist((int)Define.VIEW_EVENT.DailyLeagueScore, OnUpdateDailyLeagueScore);
			}
		}

		/// <summary>
		/// Keyed by MissionID and holds the same Data objects as DisplayList, so a change made
		/// through either collection shows in both.
		/// </summary>
		public static Dictionary<short, Data> Map
		{
			get;
			private set;
		} // PASSIVE

		public static FastArray<Data> DisplayList
		{
			get;
			private set;
		} // PASSIVE

		/// <summary>
		/// CheckNewMark recomputes this from scratch, and any caller can also set it directly.
		/// </summary>
		public static bool IsNewMark
		{
			get;
			set;
		}

		// Control For Server

		public static void OpenList(MissionDaliyStatus[] list) {
			// When the class is not opened, the server list is dropped entirely. When open, both
			// collections are rebuilt from nothing on every call.
			if (IsOpened) {
				Map.Clear();
				DisplayList.Clear();

				foreach (MissionDaliyStatus row in list) {
					Data data = new Data(row);

					// Dictionary.Add throws on a repeated MissionID, which would leave Map and
					// DisplayList only partly filled and unsorted.
					Map.Add(data.MissionID, data);
					DisplayList.Add(data);
				}

				// Sorts in ascending table order. For example, Index 3 against Index 1 returns 1,
				// so the mission with Index 3 comes after the one with Index 1.
				DisplayList.Sort((l, r) => {
					return l.Index > r.Index ? 1 : l.Index < r.Index ? -1 : 0;
				});

				// currentTime is today's date at midnight. If the last confirm was yesterday at
				// 18:00, midnight today is later, so the saved complete list is wiped. If it was
				// today at 09:00, midnight is not later, so the list is kept.
				System.DateTime lastTime = LastConfirmTime;
				System.DateTime currentTime = TimeControl.CurrentTime.Date;

				if (currentTime > lastTime) {
					DeleteCompleteMissionList();
				}
			}
		}

		/// <summary>
		/// The flag is reset at the start and set only by one of the two early checks below.
		/// </summary>
		public static void CheckNewMark() {
			IsNewMark = false;

			// For these user kinds, the mark shows whenever the last confirm time falls before
			// today, and cleared missions are not checked at all.
			if (UserControl.IsSpecial || UserControl.IsSuper) {
				System.DateTime lastTime = LastConfirmTime;
				System.DateTime currentTime = TimeControl.CurrentTime.Date;

				if (currentTime > lastTime) {
					IsNewMark = true;
					return;
				}
			}

			// Rebuilds the saved IDs from prefs entries mission_0 to mission_{count-1}. An entry
			// that is missing or does not parse as a short is skipped.
			int count = CompleteMissionCount;
			List<short> completeList = new List<short>();

			for (int ix = 0; ix < count; ix++) {
				short value;
				if (short.TryParse(GetCompleteMissionID(ix), out value)) {
					completeList.Add(value);
				}
			}

			// The mark is raised only by a mission in the Clear state whose ID was not saved.
			// InProgress missions and rewarded (Complete) missions never raise it.
			foreach (Data data in Map.Values) {
				bool containValue = completeList.Contains(data.MissionID);
				if (containValue) {
					continue;
				}

				if (data.State == STATE.Clear) {
					IsNewMark = true;
					break;
				}
			}
		}

		/// <summary>
		/// Saves every mission that is not InProgress under consecutive indices. For example,
		/// missions in the states Clear, InProgress and Complete are written to mission_0 and
		/// mission_1, and the count becomes 2. Older entries beyond the new count stay in prefs,
		/// but reads stop at the count.
		/// </summary>
		public static void CompleteMissionListSaveForClient() {
			int count = 0;

			foreach (Data data in Map.Values) {
				if (data.State != STATE.InProgress) {
					SetCompleteMissionID(count++, data.MissionID);
				}
			}

			CompleteMissionCount = count;
		}

		// Complete Mission

		private static int CompleteMissionCount {
			// Bounds every read and delete of the mission_N entries. It is 0 when nothing has been
			// stored.
			get {
				return UserControl.Prefs.GetInt("mission_count", 0);
			}
			set {
				UserControl.Prefs.SetInt("mission_count", value, false);
			}
		}

		private static string GetCompleteMissionID(int index) {
			return UserControl.Prefs.GetString(string.Format("mission_{0}", index), null);
		}

		private static void SetCompleteMissionID(int index, short key) {
			UserControl.Prefs.SetString(string.Format("mission_{0}", index), key.ToString(), false);
		}

		private static void DeleteCompleteMissionID(int index) {
			UserControl.Prefs.DeleteKey(string.Format("mission_{0}", index));
		}

		/// <summary>
		/// Stored as the string form of Unix milliseconds. The default "0" gives the time for 0 ms.
		/// </summary>
		private static string LastConfirmTimeMsString {
			get {
				return UserControl.Prefs.GetString("mission_lastTime", "0");
			}
			set {
				UserControl.Prefs.SetString("mission_lastTime", value, false);
			}
		}

		/// <summary>
		/// The getter uses long.Parse, which throws a FormatException if the stored string is not a
		/// number. The setter writes the same millisecond form back.
		/// </summary>
		public static DateTime LastConfirmTime {
			get {
				return long.Parse(LastConfirmTimeMsString).MsToDateTime();
			}
			set {
				LastConfirmTimeMsString = value.DateTimeToUnixTimeMs().ToString();
			}
		}

	    /// <summary>
	    /// Deletes the entries below the stored count, then resets the count to 0 so CheckNewMark
	    /// sees an empty list.
	    /// </summary>
	    private static void DeleteCompleteMissionList() {
			int count = CompleteMissionCount;

			for (int ix = 0; ix < count; ix++) {
				DeleteCompleteMissionID(ix);
			}

			CompleteMissionCount = 0;
		}

		#region Update

		#region Archive

		/// <summary>
		/// This handler and the other adding handlers unbox action as an int and add it to every
		/// mission of their type. An action that is not a boxed int throws an InvalidCastException
		/// here.
		/// </summary>
		private static void OnUpdateConsumeRhythmPoint(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.CONSUME_RHYTHM_POINT);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateConsumeDiamond(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.CONSUME_DIAMOND);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		/// <summary>
		/// Counting handlers like this one ignore action and add exactly 1 for each event.
		/// </summary>
		private static void OnUpdateMusicClear(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.MUSIC_CLEAR);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		private static void OnUpdateMusicEasyClear(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.MUSIC_EASY_CLEAR);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		private static void OnUpdateMusicNormalClear(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.MUSIC_NORMAL_CLEAR);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		private static void OnUpdateMusicHardClear(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.MUSIC_HARD_CLEAR);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		/// <summary>
		/// Unlike the other handlers, this overwrites Value, so the latest score replaces the
		/// previous one instead of adding to it.
		/// </summary>
		private static void OnUpdateTakeScore(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.TAKE_SCORE);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value = (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateGetCardInNormal(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.BUY_CARD_NORMAL);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateGetCardInPremium(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.BUY_CARD_PREMIUM);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateTryCardIntensify(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.TRY_CARD_INTENSIFY);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateGetCardS(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.GET_CARD_TARGET_GRADE_S);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateGetCardA(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.GET_CARD_TARGET_GRADE_A);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateGetCardB(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.GET_CARD_TARGET_GRADE_B);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateGetCardC(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.GET_CARD_TARGET_GRADE_C);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}
		#endregion

		#region Fandom

		private static void OnUpdateFandomDonateDiamond(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.DONATE_DIAMOND);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateFandomCheerFlower(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.CHEER_FLOWER);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		private static void OnUpdateFandomCheerLetter(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.CHEER_FAN_LETTER);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		private static void OnUpdateFandomCheerHeart(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.CHEER_HEART);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		/// <summary>
		/// Adds the points from the event to the current Value rather than storing an absolute
		/// total.
		/// </summary>
		private static void OnUpdateGetFandomPoint(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.FANDOM_POINT_HAVE);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}
		#endregion

		#region Plus

		private static void OnUpdateTryCardUpgrade(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.TRY_CARD_UPGRADE);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				refData.Value += (int) action;
			}
			CheckNewMark();
		}

		private static void OnUpdateBuyItem(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.BUY_ITEM);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		private static void OnUpdateFandomCheer(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.FANDOM_CHEER);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		/// <summary>
		/// Counts events, adding 1 each time, and ignores any score carried in action.
		/// </summary>
		private static void OnUpdateDailyLeagueScore(int evt, object action) {
			List<Data> refDatas = Find(MissionDailyType.DAILY_LEAGUE_SCORE);
			if (refDatas == null || refDatas.Count == 0) {
				return;
			}

			foreach (Data refData in refDatas) {
				++refData.Value;
			}
			CheckNewMark();
		}

		#endregion

		#endregion

		#region Network

		public enum GET_MISSION_STATUS_RESULT {
			Ok = 0,
			Except,
		}

		/// <summary>
		/// The callback is optional. On success, the rows reach the local state only if Open has
		/// already run.
		/// </summary>
		public static void GetMissionStatus(Action<GET_MISSION_STATUS_RESULT> callback) {
			Game.getMissionStatus((NetworkHandler handle, MissionDaliyStatus[] list) => {
				if (handle.isSucceed) {
					OpenList(list);

					if (callback != null) {
						callback(GET_MISSION_STATUS_RESULT.Ok);
					}
				} else {
					if (callback != null) {
						callback(GET_MISSION_STATUS_RESULT.Except);
					}
				}
			});
		}

		public enum GET_MISSION_REWARD_RESULT {
			OK = 0,
			Except,
			NonexistentMission,
			TimeoutMission,
		}

		/// <summary>
		/// data must not be null, because its MissionID is read when the request is sent. The
		/// callback receives a reward list only on success, and null otherwise.
		/// </summary>
		public static void GetMissionReward(Action<GET_MISSION_REWARD_RESULT, List<ProvideControl.Data>> callback, Data data) {
			Game.getMissionReward((handle, list) => {
				if (handle.isSucceed) {
					List<ProvideControl.Data> refList = ProvideControl.CreateList(list);

					// Writes through to the raw row, so State reads as Complete from then on, and
					// CompleteMissionListSaveForClient will save this mission.
					data.IsTakeReward = true;

					if (callback != null) {
						callback(GET_MISSION_REWARD_RESULT.OK, refList);
					}
				} else {
					// Server code -8011 maps to NonexistentMission and -8013 maps to
					// TimeoutMission. Any other failure code maps to Except.
					switch(handle.code) {
					case -8011:
						if (callback != null) {
							callback(GET_MISSION_REWARD_RESULT.NonexistentMission, null);
						}
						break;
					case -8013:
						if (callback != null) {
							callback(GET_MISSION_REWARD_RESULT.TimeoutMission, null);
						}
						break;
					default:
						if (callback != null) {
							callback(GET_MISSION_REWARD_RESULT.Except, null);
						}
						break;
					}
				}
			}, data.MissionID);
		}
		#endregion

		#region Legacy

		/// <summary>
		/// Complete takes priority over the value check. Clear means the target has been reached
		/// but the reward has not been taken.
		/// </summary>
		public enum STATE : int {
			InProgress = 0,
			Clear,
			Complete,
		}

		/// <summary>
		/// Wraps one server status row. Value and IsTakeReward read and write that row directly,
		/// while Index, Uri and the target come from the mission table entry.
		/// </summary>
		public class Data {

			MissionDaliyStatus Raw;
			public MissionDailyControl.Data MissionData;

			public Data(MissionDaliyStatus raw) {
				Raw = raw;
				// Looked up once, when the object is built. Index, Uri and State all read through
				// this entry.
				MissionData = MissionDailyControl.Find(raw.missionID);
			}

			public short MissionID {
				get {
					return Raw.missionID;
				}
			}

			public MissionDailyType Type {
				get {
					return Raw.type;
				}
			}

			public DateTime CreateTime {
				get {
					return Raw.createdAt.MsToDateTime();
				}
			}

			public bool IsTakeReward {
				get {
					return Raw.isTakeReward;
				}
				set {
					Raw.isTakeReward = value;
				}
			}

			public int Value {
				get {
					return Raw.value;
				}
				set {
					Raw.value = value;
				}
			}

			// Table

			public short Index {
				get {
					return MissionData.Index;
				}
			}

			public Uri Uri {
				get {
					return MissionData.Uri;
				}
			}

			// Instance

			public STATE State {
				// Rank missions count as reached when Value is at or below the target. With target
				// 10, a Value of 12 is InProgress and a Value of 10 is Clear. Every other type
				// must reach the target from below: with target 5, a Value of 4 is InProgress and
				// a Value of 5 is Clear.
				get {
					if (IsTakeReward) {
						return STATE.Complete;
					}

					switch (Type) {
					case MissionDailyType.ACHIEVE_DAILY_LEAGUE_RANK:
						if (Value > MissionData.TargetValue) {
							return STATE.InProgress;
						}
						break;
					default:
						if (Value < MissionData.TargetValue) {
							return STATE.InProgress;
						}
						break;
					}

					return STATE.Clear;
				}
			}
		}
		#endregion
	}
}
