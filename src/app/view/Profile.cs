using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A player's profile face with the subscriber mark.
	/// </summary>
	public class Profile : View, IWaitable
	{
		public void UpdateFace(TexturePath path)
		{
			throw new NotImplementedException();
		}

		public void UpdateMark(bool isSuper)
		{
			throw new NotImplementedException();
		}

		// IWaitable: done once the face is shown.
		public bool IsDone
		{
			get
			{
				throw new NotImplementedException();
			}
		}
	}
}
