namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// The selected song's information.
	/// </summary>
	public class SelectMusicInfo : View
	{
	}
}
