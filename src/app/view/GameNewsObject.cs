using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A news image page of the lobby's group panel.
	/// </summary>
	public class GameNewsObject : View
	{
		public class Params
		{
			public int ids;
			public WWWFile.DownloadPath path;
			public string loadingText;
		}

		public int GetNewsId()
		{
			throw new NotImplementedException();
		}
	}
}
