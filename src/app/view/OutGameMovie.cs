using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Background video player of the out-game scenes; videos are registered and opened by id.
	/// </summary>
	public class OutGameMovie : MonoBehaviour {

		public static OutGameMovie Instance { get; private set; }

		private readonly Dictionary<int, KeyValuePair<string, string>> movies = new Dictionary<int, KeyValuePair<string, string>>();
		private string builtInUrl;

		/// <summary>
		/// The URL of the video playing, or null.
		/// </summary>
		public string PlayingUrl { get; private set; }

		public bool IsLoop { get; private set; }

		void Awake() {
			Instance = this;
		}

		public void Add(int id, string url, string file) {
			movies[id] = new KeyValuePair<string, string>(url, file);
		}

		/// <summary>
		/// The video played when a registered one cannot be.
		/// </summary>
		public void SetBuiltIn(string url, string file) {
			builtInUrl = url;
		}

		/// <summary>
		/// A registered video whose file has not been downloaded is replaced by the built-in one.
		/// </summary>
		public void Open(int id, bool loop) {
			KeyValuePair<string, string> movie;
			bool isReady = movies.TryGetValue(id, out movie) && File.Exists(Path.Combine(Application.persistentDataPath, movie.Value));
			PlayingUrl = isReady ? movie.Key : builtInUrl;
			IsLoop = loop;
		}

		public void Show() {
			gameObject.SetActive(true);
		}

		public void Close() {
			PlayingUrl = null;
		}

		void Update() {
			// The plug-in decodes the next frame; nothing is drawn.
			if (PlayingUrl != null) {
				VideoTexCS.Update(Time.deltaTime);
			}
		}
	}
}
