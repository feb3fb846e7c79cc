namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// The total of stars earned.
	/// </summary>
	public class SelectMusicStarTotal : View
	{
		public UILabel Label;

		public void Refresh(int count, int maxCount)
		{
			Label.text = count + " / " + maxCount;
		}
	}
}
