using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The emblem animation of the title screen.
	/// </summary>
	public class TitleEmblem : View
	{
		public bool IsInit { get; private set; }

		public void Init()
		{
			throw new NotImplementedException();
		}
	}
}
