using System;
using UnityEngine;

namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// The top user bar: nickname, face, mark, emblem, league, level and exp, and the wallet
	/// (rhythm points, diamonds, headphones with their recharge time). Its buttons raise Event.
	/// </summary>
	public class UserInfo : View {

		public enum Event {
			ON_BUTTON_PROFILE,
			ON_BUTTON_CASH,
			ON_BUTTON_GOLD,
			ON_BUTTON_TICKET,
		}

		public class Param {
			public string nickname;
			public TexturePath faceTexturePath;
			public bool isMark;
			public Texture leagueTexture;
			public int level;
			public float exp;
			public int rhythmPoint;
			public int diamond;
			public int headphone;
			public bool isRemaining;
			public TexturePath emblemTexturePath;
		}

		public void UpdateProfileAll(Param param) {
			throw new NotImplementedException();
		}

		public void UpdateName(string nickname) {
			throw new NotImplementedException();
		}

		public void UpdateFace(TexturePath path) {
			throw new NotImplementedException();
		}

		public void UpdateMark(bool isMark) {
			throw new NotImplementedException();
		}

		public void UpdateEmblem(TexturePath path) {
			throw new NotImplementedException();
		}

		public void UpdateLeague(Texture trophy, string className) {
			throw new NotImplementedException();
		}

		public void UpdateLevel(int level) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Progress toward the next level, 0 to 1.
		/// </summary>
		public void UpdateExp(float exp) {
			throw new NotImplementedException();
		}

		public void PlayLevelup(int level) {
			throw new NotImplementedException();
		}

		public void UpdateRhythmPoint(int rhythmPoint) {
			throw new NotImplementedException();
		}

		public void UpdateDiamond(int diamond) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// isRemaining shows the recharge time while headphones are below the rechargeable maximum.
		/// </summary>
		public void UpdateHeadphone(int headphone, bool isRemaining) {
			throw new NotImplementedException();
		}

		public void UpdateTicketRemainingTime(TimeSpan remainingTime) {
			throw new NotImplementedException();
		}

		public void InfoEnable(bool enable) {
			throw new NotImplementedException();
		}
	}
}
