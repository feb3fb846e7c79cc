namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One card-score row of the result list.
	/// </summary>
	public class ResultObject : View
	{
		public class Params
		{
			public CardObject.Params cardParam;
			public bool isLeader;
			public string themeName;
			public string artistName;
			public int score;
			public float rate;
		}

		public CardObject Card;
		public UISprite Leader;
		public UILabel ThemeName;
		public UILabel ArtistName;
		public UILabel Score;
		/// <summary>
		/// The score against the best of the play, 0 to 1.
		/// </summary>
		public UIFilledSprite Bar;

		Params sharedParam;

		/// <summary>
		/// Returns the same Params object on every call, for the row to be refilled in place.
		/// </summary>
		public Params GetSharedParam()
		{
			if (sharedParam == null)
			{
				sharedParam = new Params();
			}
			return sharedParam;
		}

		public void Refresh(Params p)
		{
			Card.Refresh(p.cardParam);
			Leader.gameObject.SetActive(p.isLeader);
			ThemeName.text = p.themeName;
			ArtistName.text = p.artistName;
			Score.text = p.score.ToCommaSeparatedString();
			Bar.fillAmount = p.rate;
		}
	}
}
