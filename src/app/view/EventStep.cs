namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One step of a promotion event, with its reward and progress.
	/// </summary>
	public class EventStep : View
	{
		public class Param
		{
			public bool IsTake;
			public string stepDesc;
			public short state;
			public int progress;
			public short giftType;
			public string giftCount;
			public WWWFile.DownloadPath texturePath;
		}
	}
}
