using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A card picture (small or large) with its tier frame and level stars.
	/// </summary>
	public class CardObject : View, IWaitable
	{
		public class Params
		{
			public WWWFile.DownloadPath photoPath;
			public Texture2D tierTexture;
			public Texture2D nullTexture;
			public bool isRCard;
			public bool useReflection;
			public int level;
			public Texture2D[] levelTextures;
			public WWWFile.DownloadPath emblemPath;
			public WWWFile.DownloadPath themePath;
			public WWWFile.DownloadPath artistPath;
		}

		public UITexture Photo;
		public UITexture Tier;
		/// <summary>
		/// The level star slots, in order.
		/// </summary>
		public UITexture[] Levels;
		public UISprite RCardMark;
		public UISprite Reflection;
		// The large card's group emblem, theme name and artist name images; the small card has none.
		public UITexture Emblem;
		public UITexture Theme;
		public UITexture Artist;

		private int loading;

		/// <summary>
		/// Shows the card of p; with no photo the null texture (no card) is shown.
		/// </summary>
		public void Refresh(Params p)
		{
			Load(Photo, new TexturePath(p.photoPath, p.nullTexture));
			Tier.mainTexture = p.tierTexture;
			Tier.gameObject.SetActive(p.tierTexture != null);
			RCardMark.gameObject.SetActive(p.isRCard);
			Reflection.gameObject.SetActive(p.useReflection);

			// levelTextures holds the empty and the full star of the card's kind and grade.
			for (int i = 0; i < Levels.Length; i++)
			{
				Levels[i].gameObject.SetActive(p.levelTextures != null);
				if (p.levelTextures != null)
				{
					Levels[i].mainTexture = p.levelTextures[(i < p.level) ? 1 : 0];
				}
			}

			Load(Emblem, p.emblemPath);
			Load(Theme, p.themePath);
			Load(Artist, p.artistPath);
		}

		private void Load(UITexture texture, TexturePath path)
		{
			if (texture)
			{
				loading++;
				texture.SetTexture(path, false, false, () => { loading--; });
			}
		}

		// IWaitable: done once the card's textures are shown.
		public bool IsDone
		{
			get
			{
				return loading == 0;
			}
		}
	}
}
