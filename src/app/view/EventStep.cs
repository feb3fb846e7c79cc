namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One step of a promotion event, with its reward and progress.
	/// </summary>
	public class EventStep : View
	{
		public class Param
		{
			public bool IsTake;
			public string stepDesc;
			public short state;
			public int progress;
			public short giftType;
			public string giftCount;
			public WWWFile.DownloadPath texturePath;
		}

		public UILabel DescLabel;
		public UILabel ProgressLabel;
		public UIFilledSprite ProgressGauge;
		// The sprite of the step's reward state (PromotionControl.EventItem).
		public UISprite StateSprite;
		public UICache TakeMark;
		public UISprite GiftFrame;
		public UITexture GiftTexture;
		public UILabel GiftCountLabel;

		public void Refresh(Param param)
		{
			DescLabel.text = param.stepDesc;
			ProgressLabel.text = param.progress + "%";
			ProgressGauge.fillAmount = param.progress / 100f;
			StateSprite.spriteName = "event_step_state_" + param.state;
			TakeMark.gameObject.SetActive(param.IsTake);
			GiftFrame.spriteName = "gift_frame_" + param.giftType;
			GiftTexture.SetTexture(param.texturePath);
			GiftCountLabel.text = param.giftCount;
		}
	}
}
