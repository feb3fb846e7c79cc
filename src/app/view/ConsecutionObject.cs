using System;
using UnityEngine;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A streak milestone on the attendance gauge.
	/// </summary>
	public class ConsecutionObject : View
	{
		public enum UNIT_STATE
		{
			Normal,
			Checked
		}

		public class Params
		{
			public string labelDay;
			public UNIT_STATE state;
			public PackageItem item;
			public Vector3 localPos;
		}

		UNIT_STATE unitState;

		public UNIT_STATE UnitState
		{
			get { return unitState; }
		}

		public void Initialize()
		{
			throw new NotImplementedException();
		}

		// Full set-up, position included.
		public void Reset(Params p)
		{
			throw new NotImplementedException();
		}

		// State only.
		public void Refresh(Params p)
		{
			throw new NotImplementedException();
		}

		public void PlayCheckEffect()
		{
			throw new NotImplementedException();
		}
	}
}
