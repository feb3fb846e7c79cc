using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A slot of the Recommend menu, with its time or level limit.
	/// </summary>
	public class RecommendShopItemObject : ShopItemObject
	{
		public new class Params : ShopItemObject.Params
		{
			public bool isTimeLimit;
			public string timeLimitHeader;
			public bool isLevelLimit;
			public string levelLimit;
			public bool isTimeLimitEmpty;
			public string timeLimitEmpty;
		}

		public GameObject TimeLimit;
		public UILabel TimeLimitHeader;
		public UILabel RemainingTime;
		public UILabel LevelLimit;
		public UILabel TimeLimitEmpty;

		/// <summary>
		/// An empty slot (no time-limited offer now) shows only its text.
		/// </summary>
		public override void Refresh(ShopItemObject.Params p)
		{
			var param = (Params)p;
			base.Refresh(p);
			Image.gameObject.SetActive(!param.isTimeLimitEmpty);

			TimeLimit.SetActive(param.isTimeLimit);
			if (param.isTimeLimit)
			{
				TimeLimitHeader.text = param.timeLimitHeader;
			}
			LevelLimit.gameObject.SetActive(param.isLevelLimit);
			if (param.isLevelLimit)
			{
				LevelLimit.text = param.levelLimit;
			}
			TimeLimitEmpty.gameObject.SetActive(param.isTimeLimitEmpty);
			if (param.isTimeLimitEmpty)
			{
				TimeLimitEmpty.text = param.timeLimitEmpty;
			}
		}

		public void RefreshRemainingTime(string text)
		{
			RemainingTime.text = text;
		}
	}
}
