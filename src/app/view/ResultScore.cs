using System;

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

		public void Init(int level, string emptyMedalName)
		{
			throw new NotImplementedException();
		}

		public void SetScoreActive(bool active)
		{
			throw new NotImplementedException();
		}

		public void Refresh(Params p)
		{
			throw new NotImplementedException();
		}

		public void SetCardScore(int score, float progress)
		{
			throw new NotImplementedException();
		}

		public void SetLevelScore(int score, float progress)
		{
			throw new NotImplementedException();
		}

		public void SetTotalScore(int score, float progress)
		{
			throw new NotImplementedException();
		}

		public void StartAnim(int starCount)
		{
			throw new NotImplementedException();
		}

		public UICache GetStarBase(int index)
		{
			throw new NotImplementedException();
		}
	}
}
