namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// A button with a caption and a price.
	/// </summary>
	public class PriceButton : CommonButton {

		public UILabel PriceLabel;
	}
}
