namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The kinds of page of the lobby's group panel (GroupPanelView).
	/// </summary>
	public class InfoDisplayObject
	{
		public enum NewsType
		{
			ImageNews,
			DailyRank,
			WeeklyRank
		}
	}
}
