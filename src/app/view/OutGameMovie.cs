using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Background video player of the out-game scenes; videos are registered and opened by id.
	/// No video plays here: only Show, which puts the panel on the screen, does something.
	/// </summary>
	public class OutGameMovie : MonoBehaviour {

		public static OutGameMovie Instance { get; private set; }

		void Awake() {
			Instance = this;
		}

		public void Add(int id, string url, string file) {
		}

		/// <summary>
		/// The video played when a registered one cannot be.
		/// </summary>
		public void SetBuiltIn(string url, string file) {
		}

		public void Open(int id, bool loop) {
		}

		public void Show() {
			gameObject.SetActive(true);
		}

		public void Close() {
		}
	}
}
