using System;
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
	}
}
