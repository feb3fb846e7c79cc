using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One card-score row of the result list.
	/// </summary>
	public class ResultObject : View
	{
		public class Params
		{
			public CardObject.Params cardParam;
			public bool isLeader;
			public string themeName;
			public string artistName;
			public int score;
			public float rate;
		}

		Params sharedParam;

		/// <summary>
		/// Returns the same Params object on every call, for the row to be refilled in place.
		/// </summary>
		public Params GetSharedParam()
		{
			if (sharedParam == null)
			{
				sharedParam = new Params();
			}
			return sharedParam;
		}

		public void Refresh(Params p)
		{
			throw new NotImplementedException();
		}
	}
}
