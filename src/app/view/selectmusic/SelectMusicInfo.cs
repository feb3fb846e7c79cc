namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// The selected song's information: what earns its stars at the selected difficulty.
	/// </summary>
	public class SelectMusicInfo : View
	{
		/// <summary>
		/// One per star condition.
		/// </summary>
		public UILabel[] ConditionLabels;

		public void Refresh(string[] conditions)
		{
			for (int i = 0; i < ConditionLabels.Length; i++)
			{
				ConditionLabels[i].text = conditions[i];
			}
		}
	}
}
