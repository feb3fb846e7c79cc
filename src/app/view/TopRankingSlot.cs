namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One song of TopRanking: album, name and score, or the empty look.
	/// </summary>
	public class TopRankingSlot : View
	{
		public UITexture Album;
		public UILabel MusicName;
		public UILabel Score;

		public void SetSlotDefault()
		{
			Album.gameObject.SetActive(false);
			MusicName.text = "-";
			Score.text = "-";
		}

		public void SetSlotInfo(WWWFile.DownloadPath albumPath, string musicName, string score)
		{
			Album.gameObject.SetActive(true);
			Album.SetTexture(albumPath);
			MusicName.text = musicName;
			Score.text = score;
		}
	}
}
