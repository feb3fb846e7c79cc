namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The card-pack picture of the pack opening.
	/// </summary>
	public class CardPackObject : View
	{
		public UISprite Sprite;

		public void Refresh(int packSpriteIndex)
		{
			Sprite.spriteName = "cardpack_" + packSpriteIndex;
		}
	}
}
