/*
 * Shows a ranking leader card popup with a player's profile, nickname, score and a
 * before-and-after card pair, then keeps the OK and back buttons locked until the body animation
 * stops.
 */
namespace com.quaretra.superstar.app.popup {
	using System.Collections;
	using com.quaretra.superstar.app.control;
	using com.quaretra.superstar.app.view;
	using UnityEngine;

	public class RankingLeaderCardPopup : Popup {
		//popup
		public UICache Body;

		//player
		public com.quaretra.superstar.app.view.Profile Profile;
		public UILabel NickName;
		public UILabel NumberScore;
		public UILabel NoRecordScore;
		public UICache MyRecord;
		public com.quaretra.superstar.app.view.CardObject PrevCard;
		public com.quaretra.superstar.app.view.CardObject NewCard;
		public com.quaretra.superstar.app.view.View Particle;

		//param
		public class Params : Popup.Params {
			public TexturePath profilePath;
			public bool isMark;
            public string nickname;
            public bool isNumberScore;
            public string score;
			public CardObject.Params prevCardParams;
			public CardObject.Params newCardParams;
		}

		protected override void OnBuild() {
			//param
			var param = ParamBuffer as Params;

			Profile.UpdateFace(param.profilePath);
			Profile.UpdateMark(param.isMark);

			NickName.text = param.nickname;

            NumberScore.gameObject.SetActive(false);
            NoRecordScore.gameObject.SetActive(false);
			// Both score labels are hidden first, then the same score string goes to either the
			// numeric or the no-record label.
			if(param.isNumberScore) {
                NumberScore.gameObject.SetActive(true);
                NumberScore.text = param.score;
			} else {
                NoRecordScore.gameObject.SetActive(true);
                NoRecordScore.text = param.score;
			}

			PrevCard.Refresh(param.prevCardParams);
			NewCard.Refresh(param.newCardParams);

			CoroutineTaskManager.AddTask(this.AnimTask());
		}

		IEnumerator AnimTask() {
			WaitForEndOfFrame wfef = new WaitForEndOfFrame();

			// Locks before waiting so the popup can't be dismissed mid-animation.
			BtnOkAsCommon.IsEnable = false;
			ParamBuffer.backBtnLock = true;
			// The do-while always waits at least one frame, so the animation gets a chance to
			// start before isPlaying is first read.
			do {
			yield return wfef;

			} while(this.Body.animation.isPlaying);

			BtnOkAsCommon.IsEnable = true;
			ParamBuffer.backBtnLock = false;
		}
	}
}
