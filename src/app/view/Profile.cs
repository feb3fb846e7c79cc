namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A player's profile face with the subscriber mark.
	/// </summary>
	public class Profile : View, IWaitable
	{
		public UITexture Face;
		public UISprite Mark;

		private bool isFaceLoaded = true;

		public void UpdateFace(TexturePath path)
		{
			isFaceLoaded = false;
			Face.SetTexture(path, false, false, () => { isFaceLoaded = true; });
		}

		public void UpdateMark(bool isSuper)
		{
			Mark.gameObject.SetActive(isSuper);
		}

		// IWaitable: done once the face is shown.
		public bool IsDone
		{
			get
			{
				return isFaceLoaded;
			}
		}
	}
}
