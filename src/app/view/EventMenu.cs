namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One event tab of the promotion popup.
	/// </summary>
	public class EventMenu : View
	{
		public class Param
		{
			public string eventName;
			public bool ing;
			public bool receipt;
			public bool allGet;
		}
	}
}
