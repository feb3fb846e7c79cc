using System;
using System.Collections;
using UnityEngine;
using com.quaretra.superstar.app.control.based;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Full-screen colour fade: Out covers the screen, In uncovers it, Close removes the cover.
	/// Nothing is drawn; the cover is the screen lock it holds.
	/// </summary>
	public static class Fade {

		private static bool IsActive_ = false;

		/// <summary>
		/// Counts the fades started; a fade that a later one replaced does not finish.
		/// </summary>
		private static int Serial = 0;

		/// <summary>
		/// True from Out until In has finished or Close.
		/// </summary>
		public static bool IsActive {
			get { return IsActive_; }
		}

		public static void Out(Color color, float seconds, Action callback) {
			Start(true, seconds, callback);
		}

		public static void In(Color color, float seconds, Action callback) {
			Start(false, seconds, callback);
		}

		public static void Close() {
			Serial++;
			SetActive(false);
		}

		private static void Start(bool cover, float seconds, Action callback) {
			SetActive(true);
			CoroutineTaskManager.AddTask(Run(++Serial, cover, seconds, callback));
		}

		private static IEnumerator Run(int serial, bool cover, float seconds, Action callback) {
			yield return new WaitForSeconds(seconds);
			if (serial == Serial) {
				if (!cover) {
					SetActive(false);
				}
				if (callback != null) {
					callback();
				}
			}
		}

		private static void SetActive(bool active) {
			if (IsActive_ != active) {
				IsActive_ = active;
				BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_FADE, active);
			}
		}
	}
}
