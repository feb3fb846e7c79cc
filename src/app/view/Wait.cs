using System.Collections;
using UnityEngine;
using com.quaretra.superstar.app.control.based;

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

			internal bool IsStopped;
		}

		public delegate void OnProgressCallback(Data data);

		/// <summary>
		/// The waits running that lock the screen.
		/// </summary>
		private static int LockCount = 0;

		public static bool IsActive {
			get { return 0 < LockCount; }
		}

		public static void Active(float seconds, bool lockScreen, OnProgressCallback callback) {
			Start(seconds, lockScreen, callback, false);
		}

		public static void ActiveWithProgress(float seconds, bool lockScreen, OnProgressCallback callback) {
			Start(seconds, lockScreen, callback, true);
		}

		/// <summary>
		/// Ends the wait without a further callback.
		/// </summary>
		public static void Stop(Data data) {
			data.IsStopped = true;
		}

		private static void Start(float seconds, bool lockScreen, OnProgressCallback callback, bool everyFrame) {
			if (lockScreen) {
				LockCount++;
				if (LockCount == 1) {
					BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_WAIT, true);
				}
			}
			CoroutineTaskManager.AddTask(Run(new Data(), seconds, lockScreen, callback, everyFrame));
		}

		/// <summary>
		/// The progress callback runs each frame before the end; the last callback, at progress 1,
		/// comes after the lock is released.
		/// </summary>
		private static IEnumerator Run(Data data, float seconds, bool lockScreen, OnProgressCallback callback, bool everyFrame) {
			float start = Time.time;
			while (!data.IsStopped) {
				data.Progress = 0 < seconds ? Mathf.Clamp01((Time.time - start) / seconds) : 1f;
				if (1f <= data.Progress) {
					break;
				}
				if (everyFrame) {
					callback(data);
				}
				if (!data.IsStopped) {
					yield return null;
				}
			}

			if (lockScreen) {
				LockCount--;
				if (LockCount == 0) {
					BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_WAIT, false);
				}
			}
			if (!data.IsStopped) {
				callback(data);
			}
		}
	}
}
