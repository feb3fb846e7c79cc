using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// The panels that stay over every scene: top user bar, notification bar, tutorial mask,
	/// background movie and the front panel.
	/// </summary>
	public class GamePanels : View {

		public static GamePanels Instance { get; private set; }

		public OutGameMovie Movie;
		public UserInfo User;
		public Notification Noti;
		public CKTutorialMask tutorialMask;
		public UIPanel FrontPanel;

		void Awake() {
			Instance = this;
		}

		public static void DestroyAll() {
			if (Instance) {
				Destroy(Instance.gameObject);
			}
			Instance = null;
		}

		/// <summary>
		/// Hides every panel; the scene layout turns on what it needs afterwards. The front panel,
		/// which only the play hides, comes back.
		/// </summary>
		public void ResetAll() {
			User.gameObject.SetActive(false);
			Noti.gameObject.SetActive(false);
			tutorialMask.gameObject.SetActive(false);
			Movie.gameObject.SetActive(false);
			FrontPanel.gameObject.SetActive(true);
		}
	}
}
