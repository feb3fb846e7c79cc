namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A group tile of the inventory's group list.
	/// </summary>
	public class GroupObject : View
	{
	}
}
