using System;
using com.quaretra.superstar.app.control.contents;
using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A league ranking board of the lobby (daily or weekly): title, rewards and the ranking rows.
	/// </summary>
	public class RankingPanel : View
	{
		public enum RANKING_TYPE
		{
			Daily,
			Weekly
		}

		public enum REWARD_TYPE
		{
			Cash,
			Ticket,
			Gold
		}

		public class RewardData
		{
			public int count;
			public REWARD_TYPE rewardType;
		}

		public class Params
		{
			public RANKING_TYPE rankingType;
			public string titleText;
			// Three reward slots; null leaves a slot empty.
			public RewardData[] rewardData;
			public Color leagueColor;
			public Texture2D leagueTexture;
		}

		// Called with the tapped row.
		public Action<GameObject> rankCallBack;

		public UIDraggableCircularPanel Panel;

		// The physical rows the circular panel reuses.
		public RankingObject[] WorldRankingObjects;

		public UILabel TitleLabel;
		// Time left of the league (dd:hh:mm:ss).
		public UILabel TimeLabel;
		// The weekly board's class colour and trophy.
		public UISprite LeagueColor;
		public UITexture LeagueTrophy;
		// The three reward slots: the item's icon and count.
		public UISprite[] RewardIcons;
		public UILabel[] RewardCounts;

		/// <summary>
		/// Shows the board of p; its rows get their data through Panel.OnEventUpdateData, one per
		/// ranking entry.
		/// </summary>
		public void Initialise(Params p)
		{
			TitleLabel.text = p.titleText;
			bool isWeekly = (p.rankingType == RANKING_TYPE.Weekly);
			LeagueColor.gameObject.SetActive(isWeekly);
			LeagueColor.color = p.leagueColor;
			LeagueTrophy.gameObject.SetActive(isWeekly);
			LeagueTrophy.mainTexture = p.leagueTexture;

			for (int i = 0; i < RewardIcons.Length; i++)
			{
				RewardData reward = p.rewardData[i];
				RewardIcons[i].gameObject.SetActive(reward != null);
				RewardCounts[i].gameObject.SetActive(reward != null);
				if (reward != null)
				{
					RewardIcons[i].spriteName = RewardSprites[(int)reward.rewardType];
					RewardCounts[i].text = reward.count.ToCommaSeparatedString();
				}
			}

			foreach (RankingObject row in WorldRankingObjects)
			{
				row.GetComponent<CkSwipeDetect>().DailyRank = !isWeekly;
			}
			int count = isWeekly ? LeagueWeeklyControl.RankingList.Length : LeagueDailyControl.RankingList.Length;
			Panel.SetItemCount(count, 0f, true);
		}

		// Icons of REWARD_TYPE, in its order.
		private static readonly string[] RewardSprites = { "price_cash", "price_ticket", "price_gold" };

		// Button message of the rows.
		private void OnRankItem(GameObject go)
		{
			if (rankCallBack != null)
			{
				rankCallBack(go);
			}
		}
	}
}
