using System;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Background video player of the out-game scenes; videos are registered and opened by id.
	/// </summary>
	public class OutGameMovie : MonoBehaviour {

		public static OutGameMovie Instance { get; private set; }

		public void Add(int id, string url, string file) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// The video played when a registered one cannot be.
		/// </summary>
		public void SetBuiltIn(string url, string file) {
			throw new NotImplementedException();
		}

		public void Open(int id, bool loop) {
			throw new NotImplementedException();
		}

		public void Show() {
			throw new NotImplementedException();
		}

		public void Close() {
			throw new NotImplementedException();
		}
	}
}
