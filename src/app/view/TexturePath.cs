using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// A texture to show: a file to download, with a texture to show until it is loaded (or
	/// instead of it when there is none).
	/// </summary>
	public struct TexturePath {

		private readonly WWWFile.DownloadPath path;
		private readonly Texture fallback;

		public TexturePath(WWWFile.DownloadPath path) {
			this.path = path;
			this.fallback = null;
		}

		public TexturePath(WWWFile.DownloadPath path, Texture fallback) {
			this.path = path;
			this.fallback = fallback;
		}

		public TexturePath(Texture fallback) {
			this.path = null;
			this.fallback = fallback;
		}

		/// <summary>
		/// The texture shown until the file is loaded; null for none.
		/// </summary>
		public Texture Fallback {
			get { return fallback; }
		}

		public static implicit operator TexturePath(WWWFile.DownloadPath path) {
			return new TexturePath(path);
		}

		public static implicit operator WWWFile.DownloadPath(TexturePath texturePath) {
			return texturePath.path;
		}
	}
}
