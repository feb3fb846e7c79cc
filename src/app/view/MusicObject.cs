using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A song's album, name, colours, stars and difficulty.
	/// </summary>
	public class MusicObject : View
	{
		public class Params
		{
			public WWWFile.DownloadPath albumPath;
			public Color bgColor;
			public Color fontColor;
			public string musicName;
			public string groupName;
			public int starCount;
			public int memberGrade;
			public int difficult;
		}
	}
}
