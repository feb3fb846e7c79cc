using System;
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

		/// <summary>
		/// True once every registered sub-view has finished building.
		/// </summary>
		public bool IsDoneHierarchy {
			get { throw new NotImplementedException(); }
		}

		public void AddEvent(int evt, Action<int, GameObject> callback) {
			throw new NotImplementedException();
		}

		public void AddEvent(Enum evt, Action<int, GameObject> callback) {
			throw new NotImplementedException();
		}

		public void DoEvent(int evt, GameObject go) {
			throw new NotImplementedException();
		}

		public void AddView(string key, View view) {
			throw new NotImplementedException();
		}

		public void AddViews(string key, View[] views) {
			throw new NotImplementedException();
		}
	}
}
