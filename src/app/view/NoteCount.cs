namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One judgement row (SPerfect, Perfect, Good, Miss) of the result screen.
	/// </summary>
	public class NoteCount : View
	{
		public UITexture NoteImage;
		public UILabel Count;
		/// <summary>
		/// Marks the judgement given most.
		/// </summary>
		public UISprite Best;

		public void Refresh(bool isBest, int count, WWWFile.DownloadPath noteImagePath)
		{
			NoteImage.SetTexture(noteImagePath);
			Count.text = count.ToCommaSeparatedString();
			Best.gameObject.SetActive(isBest);
		}
	}
}
