using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// The lobby's paged panel of news and league rankings, one page per Params.
	/// </summary>
	public class GroupPanelView : View {

		public class Params {
			public InfoDisplayObject.NewsType newsType;
			public GameNewsObject.Params newsParams;
			public RankingPanel.Params rankParams;
		}

		/// <summary>
		/// Whether the pages turn by themselves.
		/// </summary>
		public static bool AutoScrollPage;

		public List<Params> ParamsList { get; set; }

		public RankingPanel WeeklyRankingPanel { get; private set; }
		public RankingPanel DailyRankingPanel { get; private set; }

		/// <summary>
		/// Builds one page per entry of ParamsList under root.
		/// </summary>
		public void Initialise(Transform root) {
			throw new NotImplementedException();
		}

		public void UpdateDailyTime(string time) {
			throw new NotImplementedException();
		}

		public void UpdateWeeklyTime(string time) {
			throw new NotImplementedException();
		}
	}
}
