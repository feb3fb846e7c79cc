using UnityEngine;

namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// The selected song's best record and ranking.
	/// </summary>
	public class SelectMusicRecord : View
	{
		public class Params
		{
			public string score;
			/// <summary>
			/// The stars earned at each difficulty, by Difficult.
			/// </summary>
			public int[] starCounts;
			public string rankerName;
			public string rankerScore;
		}

		private const int MaxStarCount = 3;

		public UILabel ScoreLabel;
		/// <summary>
		/// One per difficulty, by Difficult.
		/// </summary>
		public UILabel[] StarLabels;
		public UILabel RankerNameLabel;
		public UILabel RankerScoreLabel;

		public void Refresh(Params p)
		{
			ScoreLabel.text = p.score;
			for (int i = 0; i < StarLabels.Length; i++)
			{
				StarLabels[i].text = new string('★', p.starCounts[i]) + new string('☆', MaxStarCount - p.starCounts[i]);
			}
			RankerNameLabel.text = p.rankerName;
			RankerScoreLabel.text = p.rankerScore;
		}
	}
}
