namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The inventory's sort buttons.
	/// </summary>
	public class InvenCardSort : View
	{
	}
}
