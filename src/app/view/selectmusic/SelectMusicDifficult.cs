using System;

namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// One difficulty tab of the song selection.
	/// </summary>
	public class SelectMusicDifficult : View
	{
		public void SetText(string text)
		{
			throw new NotImplementedException();
		}
	}
}
