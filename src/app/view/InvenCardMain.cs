namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The main card of the inventory.
	/// </summary>
	public class InvenCardMain : View
	{
	}
}
