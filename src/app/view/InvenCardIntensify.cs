namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The inventory's card upgrade panel.
	/// </summary>
	public class InvenCardIntensify : View
	{
	}
}
