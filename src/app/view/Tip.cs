using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The loading tip of the title screen.
	/// </summary>
	public class Tip : View
	{
		public UICache TipBase;

		public string SetText(string text)
		{
			throw new NotImplementedException();
		}
	}
}
