namespace com.quaretra.superstar.app.view.main {
	/// <summary>
	/// The main view of the Entry scene, which shows nothing of its own.
	/// </summary>
	public class EntryView : MainView {
	}
}
