namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One page of the lobby's group panel.
	/// </summary>
	public class InfoDisplayObject : View
	{
		public enum NewsType
		{
			ImageNews,
			DailyRank,
			WeeklyRank
		}
	}
}
