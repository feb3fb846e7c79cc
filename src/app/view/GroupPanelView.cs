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
		/// Builds one page per entry of ParamsList, in order; the pages' buttons send their
		/// messages to root.
		/// </summary>
		public void Initialise(Transform root) {
			for (int i = 0; i < ParamsList.Count; i++) {
				Params param = ParamsList[i];
				if (param.newsType == InfoDisplayObject.NewsType.ImageNews) {
					GameObject page = AddPage("Prefabs/Lobby/GameNewsObject", "News" + i);
					page.GetComponent<UIButtonMessage>().target = root.gameObject;
					page.GetComponent<GameNewsObject>().Refresh(param.newsParams);
				} else {
					RankingPanel panel = AddPage("Prefabs/Lobby/RankingPanel", param.newsType.ToString()).GetComponent<RankingPanel>();
					if (param.newsType == InfoDisplayObject.NewsType.DailyRank) {
						DailyRankingPanel = panel;
					} else {
						WeeklyRankingPanel = panel;
					}
					panel.Initialise(param.rankParams);
				}
			}
		}

		private GameObject AddPage(string prefab, string name) {
			GameObject page = InvenCardInfo.Build(prefab, transform);
			page.name = name;
			return page;
		}

		public void UpdateDailyTime(string time) {
			DailyRankingPanel.TimeLabel.text = time;
		}

		public void UpdateWeeklyTime(string time) {
			WeeklyRankingPanel.TimeLabel.text = time;
		}
	}
}
