namespace com.quaretra.superstar.app.view.ingame
{
	/// <summary>
	/// The gems loaded for one play. Slots 2 and 3 hold the event gems.
	/// </summary>
	public class IngameLoadingGemData
	{
		public class Item
		{
			public int slot;
			public int code;
		}

		public Item[] Items;
	}
}
