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

		public UILabel NameLabel;
		public UITexture Face;
		public UISprite Mark;
		public UITexture Emblem;
		public UITexture League;
		public UILabel LeagueLabel;
		public UILabel LevelLabel;
		public UIFilledSprite ExpGauge;
		public UICache LevelupEffect;
		public UILabel RhythmPointLabel;
		public UILabel DiamondLabel;
		public UILabel HeadphoneLabel;
		public UILabel HeadphoneTimeLabel;
		public SimpleButton BtnProfile;

		public void UpdateProfileAll(Param param) {
			UpdateName(param.nickname);
			UpdateFace(param.faceTexturePath);
			UpdateMark(param.isMark);
			UpdateEmblem(param.emblemTexturePath);
			League.mainTexture = param.leagueTexture;
			UpdateLevel(param.level);
			UpdateExp(param.exp);
			UpdateRhythmPoint(param.rhythmPoint);
			UpdateDiamond(param.diamond);
			UpdateHeadphone(param.headphone, param.isRemaining);
		}

		public void UpdateName(string nickname) {
			NameLabel.text = nickname;
		}

		public void UpdateFace(TexturePath path) {
			Face.SetTexture(path);
		}

		public void UpdateMark(bool isMark) {
			Mark.gameObject.SetActive(isMark);
		}

		public void UpdateEmblem(TexturePath path) {
			Emblem.SetTexture(path);
		}

		public void UpdateLeague(Texture trophy, string className) {
			League.mainTexture = trophy;
			LeagueLabel.text = className;
		}

		public void UpdateLevel(int level) {
			LevelLabel.text = level.ToString();
		}

		/// <summary>
		/// Progress toward the next level, 0 to 1.
		/// </summary>
		public void UpdateExp(float exp) {
			ExpGauge.fillAmount = exp;
		}

		/// <summary>
		/// Shows the level reached with the level-up effect.
		/// </summary>
		public void PlayLevelup(int level) {
			UpdateLevel(level);
			LevelupEffect.animation.ForcePlay(true);
		}

		public void UpdateRhythmPoint(int rhythmPoint) {
			RhythmPointLabel.text = rhythmPoint.ToCommaSeparatedString();
		}

		public void UpdateDiamond(int diamond) {
			DiamondLabel.text = diamond.ToCommaSeparatedString();
		}

		/// <summary>
		/// isRemaining shows the recharge time while headphones are below the rechargeable maximum.
		/// </summary>
		public void UpdateHeadphone(int headphone, bool isRemaining) {
			HeadphoneLabel.text = headphone.ToCommaSeparatedString();
			HeadphoneTimeLabel.gameObject.SetActive(isRemaining);
		}

		/// <summary>
		/// Minutes and seconds, e.g. "07:05".
		/// </summary>
		public void UpdateTicketRemainingTime(TimeSpan remainingTime) {
			HeadphoneTimeLabel.text = string.Format("{0:00}:{1:00}", (int)remainingTime.TotalMinutes, remainingTime.Seconds);
		}

		/// <summary>
		/// Whether the profile button opens the profile.
		/// </summary>
		public void InfoEnable(bool enable) {
			BtnProfile.IsEnable = enable;
		}

		// Button messages of the bar.
		void OnProfile(GameObject go) {
			DoEvent((int)Event.ON_BUTTON_PROFILE, go);
		}

		void OnCash(GameObject go) {
			DoEvent((int)Event.ON_BUTTON_CASH, go);
		}

		void OnGold(GameObject go) {
			DoEvent((int)Event.ON_BUTTON_GOLD, go);
		}

		void OnTicket(GameObject go) {
			DoEvent((int)Event.ON_BUTTON_TICKET, go);
		}
	}
}
