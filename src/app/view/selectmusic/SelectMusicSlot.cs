namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// One song of the song list.
	/// </summary>
	public class SelectMusicSlot : View
	{
	}
}
