using System;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Full-screen colour fade: Out covers the screen, In uncovers it, Close removes the cover.
	/// </summary>
	public static class Fade {

		public static bool IsActive {
			get { throw new NotImplementedException(); }
		}

		public static void Out(Color color, float seconds, Action callback) {
			throw new NotImplementedException();
		}

		public static void In(Color color, float seconds, Action callback) {
			throw new NotImplementedException();
		}

		public static void Close() {
			throw new NotImplementedException();
		}
	}
}
