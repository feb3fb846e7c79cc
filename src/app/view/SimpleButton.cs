using System;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// A button without a caption that can be enabled and disabled.
	/// </summary>
	public class SimpleButton : MonoBehaviour {

		public bool IsEnable {
			set { throw new NotImplementedException(); }
		}
	}
}
