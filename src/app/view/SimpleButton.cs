using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// A button without a caption that can be enabled and disabled.
	/// </summary>
	public class SimpleButton : MonoBehaviour {

		/// <summary>
		/// A disabled button takes no taps: as in NGUI, its collider is off.
		/// </summary>
		public bool IsEnable {
			set { GetComponent<Collider>().enabled = value; }
		}
	}
}
