namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One event tab of the promotion popup.
	/// </summary>
	public class EventMenu : View
	{
		public class Param
		{
			public string eventName;
			public bool ing;
			public bool receipt;
			public bool allGet;
		}

		public UILabel NameLabel;
		// Marks of an event running now, of a reward waiting and of every reward taken.
		public UICache IngMark;
		public UICache ReceiptMark;
		public UICache AllGetMark;

		public void Refresh(Param param)
		{
			NameLabel.text = param.eventName;
			IngMark.gameObject.SetActive(param.ing);
			ReceiptMark.gameObject.SetActive(param.receipt);
			AllGetMark.gameObject.SetActive(param.allGet);
		}
	}
}
