namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A news image page of the lobby's group panel.
	/// </summary>
	public class GameNewsObject : View
	{
		public class Params
		{
			public int ids;
			public WWWFile.DownloadPath path;
			public string loadingText;
		}

		public UITexture Image;
		// Shown until the image is loaded.
		public UILabel LoadingLabel;

		private int ids;

		public void Refresh(Params p)
		{
			ids = p.ids;
			LoadingLabel.text = p.loadingText;
			LoadingLabel.gameObject.SetActive(true);
			Image.SetTexture(p.path, false, false, () => { LoadingLabel.gameObject.SetActive(false); });
		}

		public int GetNewsId()
		{
			return ids;
		}
	}
}
