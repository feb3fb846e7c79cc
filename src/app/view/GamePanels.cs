using System;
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

		public static void DestroyAll() {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Hides every panel; the scene layout turns on what it needs afterwards.
		/// </summary>
		public void ResetAll() {
			throw new NotImplementedException();
		}
	}
}
