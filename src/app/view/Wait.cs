using System;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Timed waits that call back when they end (Active) or every frame with their progress
	/// (ActiveWithProgress); a wait that locks the screen holds back input while it runs.
	/// </summary>
	public static class Wait {

		public class Data {
			/// <summary>
			/// Elapsed part of the wait, 0 to 1.
			/// </summary>
			public float Progress { get; internal set; }
		}

		public delegate void OnProgressCallback(Data data);

		public static bool IsActive {
			get { throw new NotImplementedException(); }
		}

		public static void Active(float seconds, bool lockScreen, OnProgressCallback callback) {
			throw new NotImplementedException();
		}

		public static void ActiveWithProgress(float seconds, bool lockScreen, OnProgressCallback callback) {
			throw new NotImplementedException();
		}

		public static void Stop(Data data) {
			throw new NotImplementedException();
		}
	}
}
