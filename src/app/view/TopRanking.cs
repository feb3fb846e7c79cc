namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A player's top songs in one league, with the total score.
	/// </summary>
	public class TopRanking : View
	{
		public UILabel MusicHeader;
		public UILabel ScoreHeader;
		public UILabel TotalScore;
		public TopRankingSlot[] Slots;

		public void Init(string musicHeader, string scoreHeader)
		{
			MusicHeader.text = musicHeader;
			ScoreHeader.text = scoreHeader;
		}

		public void SetTotalScore(string score)
		{
			TotalScore.text = score;
		}
	}
}
