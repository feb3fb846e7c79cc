namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The inventory's look when there is no card.
	/// </summary>
	public class InvenCardNone : View
	{
	}
}
