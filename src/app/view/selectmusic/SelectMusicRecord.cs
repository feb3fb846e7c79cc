namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// The selected song's best record and ranking.
	/// </summary>
	public class SelectMusicRecord : View
	{
	}
}
