namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One gem of the normal gem reward popup.
	/// </summary>
	public class GemRewardObject : View
	{
	}
}
