namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The score panel of the result screen: card, level bonus and total scores, stars and the
	/// star conditions.
	/// </summary>
	public class ResultScore : View
	{
		public class Params
		{
			public int starCount;
			public int difficult;
			public string[] text;
		}

		// Its animation runs while the stars land.
		public UICache Top;

		public UILabel LevelLabel;
		public UILabel MedalLabel;
		public UISprite Difficult;
		/// <summary>
		/// The star conditions of the difficulty; those achieved come first.
		/// </summary>
		public UILabel[] Conditions;

		// The scores, shown once the count-up starts.
		public UICache ScoreBase;
		public UILabel CardScore;
		public UILabel LevelScore;
		public UILabel TotalScore;

		/// <summary>
		/// The stars, hidden until they land.
		/// </summary>
		public UICache[] Stars;

		public void Init(int level, string emptyMedalName)
		{
			LevelLabel.text = level.ToString();
			MedalLabel.text = emptyMedalName;
		}

		public void SetScoreActive(bool active)
		{
			ScoreBase.gameObject.SetActive(active);
		}

		public void Refresh(Params p)
		{
			Difficult.spriteName = "difficult_" + p.difficult;
			for (int i = 0; i < Conditions.Length; i++)
			{
				Conditions[i].gameObject.SetActive(i < p.text.Length);
				if (i < p.text.Length)
				{
					Conditions[i].text = p.text[i];
				}
			}
		}

		// The scores count up from 0 as progress goes from 0 to 1.
		public void SetCardScore(int score, float progress)
		{
			CardScore.text = ((int)(score * progress)).ToCommaSeparatedString();
		}

		public void SetLevelScore(int score, float progress)
		{
			LevelScore.text = ((int)(score * progress)).ToCommaSeparatedString();
		}

		public void SetTotalScore(int score, float progress)
		{
			TotalScore.text = ((int)(score * progress)).ToCommaSeparatedString();
		}

		/// <summary>
		/// Lands the first starCount stars with the Top animation.
		/// </summary>
		public void StartAnim(int starCount)
		{
			for (int i = 0; i < Stars.Length; i++)
			{
				Stars[i].AnimationPlayAndShow(i < starCount, i < starCount);
			}
			Top.animation.ForcePlay(true);
		}

		public UICache GetStarBase(int index)
		{
			return Stars[index];
		}
	}
}
