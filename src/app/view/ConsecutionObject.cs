using System;
using UnityEngine;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A streak milestone on the attendance gauge: its day count, its reward and a check once the
	/// streak has reached it.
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

		public UILabel DayLabel;
		public UITexture RewardTex;
		public UILabel RewardNum;
		public UICache CheckBox;
		public Animation CheckEffect;

		UNIT_STATE unitState;

		// The streak length of the milestone, which labelDay shows.
		int consecutive;

		public UNIT_STATE UnitState
		{
			get { return unitState; }
		}

		public void Initialize()
		{
			gameObject.SetActive(false);
			CheckBox.gameObject.SetActive(false);
			CheckEffect.Stop();
		}

		// Full set-up, position included.
		public void Reset(Params p)
		{
			gameObject.SetActive(true);
			transform.localPosition = p.localPos;
			DayLabel.text = p.labelDay;
			consecutive = int.Parse(p.labelDay);
			RewardTex.SetTexture(p.item.IconDownloadPath);
			RewardNum.text = p.item.Quantity.Value.ToCommaSeparatedString();
			Refresh(p);
		}

		// State only.
		public void Refresh(Params p)
		{
			unitState = p.state;
			CheckBox.gameObject.SetActive(unitState == UNIT_STATE.Checked);
		}

		// Called each frame while the gauge passes the milestone, so a running effect goes on.
		public void PlayCheckEffect()
		{
			if (!CheckEffect.isPlaying)
			{
				CheckEffect.Play();
			}
		}

		/// <summary>
		/// Once the streak has reached this milestone and its reward is pending, the popup is asked
		/// to show the reward; its refresh marks the milestone Checked, so this asks once.
		/// </summary>
		public void Update()
		{
			if (unitState == UNIT_STATE.Normal && consecutive <= AttendanceSystemControl.ConsecutiveCount && AttendanceSystemControl.GetConsecutiveRewardList().Count > 0)
			{
				AttendancePopup.NeedToRefreshConsecutive = true;
			}
		}
	}
}
