using System;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// A button with a caption.
	/// </summary>
	public class CommonButton : SimpleButton {

		public string Text {
			set { throw new NotImplementedException(); }
		}
	}
}
