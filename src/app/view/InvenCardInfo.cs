namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The selected or equipped card's details in the inventory.
	/// </summary>
	public class InvenCardInfo : View
	{
	}
}
