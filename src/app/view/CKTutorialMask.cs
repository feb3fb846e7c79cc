using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Tutorial overlay that points at the control to press next; it can be paused.
	/// </summary>
	public class CKTutorialMask : MonoBehaviour {

		public bool pause { get; private set; }

		public void setPauseState(bool pause) {
			this.pause = pause;
		}
	}
}
