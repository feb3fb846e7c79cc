namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// The total of stars earned.
	/// </summary>
	public class SelectMusicStarTotal : View
	{
	}
}
