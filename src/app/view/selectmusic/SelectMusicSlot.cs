using UnityEngine;

namespace com.quaretra.superstar.app.view.selectmusic
{
	/// <summary>
	/// One song of the song list.
	/// </summary>
	public class SelectMusicSlot : View
	{
		public MusicObject Music;
		public GameObject Lock;
		public GameObject Selected;

		/// <summary>
		/// The index in the song list of the song shown.
		/// </summary>
		public int Index { get; private set; }

		public void Refresh(int index, MusicObject.Params musicParam, bool isLocked, bool isSelected)
		{
			Index = index;
			Music.Refresh(musicParam);
			Lock.SetActive(isLocked);
			Selected.SetActive(isSelected);
		}
	}
}
