namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The played song on the result screen.
	/// </summary>
	public class ResultMusicObject : View
	{
		public class Params
		{
			public MusicObject.Params musicParam;
		}

		public MusicObject Music;

		public void Refresh(Params p)
		{
			Music.Refresh(p.musicParam);
		}
	}
}
