using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A song's album, name, colours, stars and difficulty.
	/// </summary>
	public class MusicObject : View
	{
		public class Params
		{
			public WWWFile.DownloadPath albumPath;
			public Color bgColor;
			public Color fontColor;
			public string musicName;
			public string groupName;
			public int starCount;
			public int memberGrade;
			public int difficult;
		}

		public UITexture Album;
		public UISprite Background;
		public UILabel MusicName;
		public UILabel GroupName;
		/// <summary>
		/// The stars that can be earned; the first starCount are shown.
		/// </summary>
		public GameObject[] Stars;

		public void Refresh(Params p)
		{
			Album.SetTexture(p.albumPath);
			Background.color = p.bgColor;
			MusicName.text = p.musicName;
			MusicName.color = p.fontColor;
			GroupName.text = p.groupName;
			GroupName.color = p.fontColor;
			for (int i = 0; i < Stars.Length; i++)
			{
				Stars[i].SetActive(i < p.starCount);
			}
		}
	}
}
