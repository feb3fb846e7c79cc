namespace com.quaretra.superstar.app.view.main {
	/// <summary>
	/// The main view of the loading scene before a play: a tip to read.
	/// </summary>
	public class IngameLoadingView : MainView {

		public UILabel TipLabel;
	}
}
