namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The loading tip of the title screen.
	/// </summary>
	public class Tip : View
	{
		public UICache TipBase;
		public UILabel TipLabel;

		/// <summary>
		/// Shows the tip, or hides it for an empty text; returns the text shown.
		/// </summary>
		public string SetText(string text)
		{
			TipLabel.text = text;
			TipBase.gameObject.SetActive(!string.IsNullOrEmpty(text));
			return text;
		}
	}
}
