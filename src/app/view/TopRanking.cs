using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A player's top songs in one league, with the total score.
	/// </summary>
	public class TopRanking : View
	{
		public TopRankingSlot[] Slots;

		public void Init(string musicHeader, string scoreHeader)
		{
			throw new NotImplementedException();
		}

		public void SetTotalScore(string score)
		{
			throw new NotImplementedException();
		}
	}
}
