using System;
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

		public void Refresh(Params p)
		{
			throw new NotImplementedException();
		}

		// IWaitable: done once the card's textures are shown.
		public bool IsDone
		{
			get
			{
				throw new NotImplementedException();
			}
		}
	}
}
