namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// A button with a caption.
	/// </summary>
	public class CommonButton : SimpleButton {

		public UILabel Label;

		public string Text {
			set { Label.text = value; }
		}
	}
}
