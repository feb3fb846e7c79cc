using UnityEngine;

namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// One difficulty tab of the song selection.
	/// </summary>
	public class SelectMusicDifficult : View
	{
		public UILabel Label;
		public GameObject Selected;

		public void SetText(string text)
		{
			Label.text = text;
		}

		public void SetSelected(bool isSelected)
		{
			Selected.SetActive(isSelected);
		}
	}
}
