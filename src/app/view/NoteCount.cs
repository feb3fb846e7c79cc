using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One judgement row (SPerfect, Perfect, Good, Miss) of the result screen.
	/// </summary>
	public class NoteCount : View
	{
		public void Refresh(bool isBest, int count, WWWFile.DownloadPath noteImagePath)
		{
			throw new NotImplementedException();
		}
	}
}
