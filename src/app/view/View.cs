using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Base of every view: routes the button events of its prefab (DoEvent) to the handlers that
	/// the scene registers (AddEvent), and keeps its sub-views by key.
	/// </summary>
	public class View : MonoBehaviour {

		public enum EVENT {
			BACK = (int)Define.EVENT.Back,
		}

		private readonly Dictionary<int, Action<int, GameObject>> events = new Dictionary<int, Action<int, GameObject>>();
		private readonly List<View> views = new List<View>();

		/// <summary>
		/// True once every registered sub-view has finished building: this view and the views
		/// below it that are IWaitable report IsDone.
		/// </summary>
		public bool IsDoneHierarchy {
			get {
				IWaitable waitable = this as IWaitable;
				if (waitable != null && !waitable.IsDone) {
					return false;
				}
				foreach (View view in views) {
					// A destroyed sub-view no longer holds anything up.
					if (view && !view.IsDoneHierarchy) {
						return false;
					}
				}
				return true;
			}
		}

		public void AddEvent(int evt, Action<int, GameObject> callback) {
			Action<int, GameObject> current;
			events.TryGetValue(evt, out current);
			events[evt] = current + callback;
		}

		public void AddEvent(Enum evt, Action<int, GameObject> callback) {
			AddEvent(Convert.ToInt32(evt), callback);
		}

		public void DoEvent(int evt, GameObject go) {
			Action<int, GameObject> callback;
			if (events.TryGetValue(evt, out callback)) {
				callback(evt, go);
			}
		}

		/// <summary>
		/// Several views may share a key; the key only names them.
		/// </summary>
		public void AddView(string key, View view) {
			views.Add(view);
		}

		public void AddViews(string key, View[] views) {
			this.views.AddRange(views);
		}
	}
}
