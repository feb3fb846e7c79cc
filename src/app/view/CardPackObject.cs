using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The card-pack picture of the pack opening.
	/// </summary>
	public class CardPackObject : View
	{
		public void Refresh(int packSpriteIndex)
		{
			throw new NotImplementedException();
		}
	}
}
