using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.view.ingame;

namespace com.quaretra.superstar.app.view.main
{
	/// <summary>
	/// The play screen: chart playback, judgement, combo, gems, member scores, and the pause and
	/// game-over popups. It raises EVENT_TYPE events to the scene.
	/// </summary>
	public class IngameView : MainView
	{
		public enum DIFFICULT_MODE
		{
			Easy,
			Normal,
			Hard
		}

		public enum EVENT_TYPE
		{
			StageClear,
			LeaveButton,
			Failed,
			BuyButton,
			LobbyButton,
			RetryButton,
			TutorialClearNext,
			DeprecatedInterface_TutorialClear
		}

		/// <summary>
		/// Score of one play: the in-game score and one score per group member.
		/// </summary>
		public class ScoreData
		{
			// Experience weight per difficulty, indexed by (int)Difficult.
			public static float[] DifficultyBonus;

			public List<double> MemberScores = new List<double>();

			public void CalcIngameScore(out int missCount, out int perfectCount, out int gradeSSS)
			{
				throw new NotImplementedException();
			}
		}

		// Play options, set before the loading scene opens.
		public static bool EnableHud;
		public static bool EnableMiss;
		public static bool EnableJudgement;
		public static bool EnableCoolbomb;
		public static bool EnableCoolbombLong;
		public static bool EnableNoteGuide;
		public static bool EnableCardData;
		public static bool EnableCardBonus;
		public static bool EnableCardAction;
		public static bool EnableCardChange;
		public static bool EnableTopScore;
		public static bool EnableMission;
		public static bool EnableRaveAndGauge;
		public static bool EnableRaveFx;
		public static bool EnableRaveParticle;
		public static bool EnableThemeBonus;
		public static bool EnableAnalytics;
		public static bool EnableNetwork;
		public static bool IsSyncMode;
		public static bool IsInvincible;
		public static bool IsTutorialPlay;
		public static bool IsCustomMode;
		public static bool IsLogin;
		public static bool IsTutorialNext;

		// Score weights.
		public static int GemGradeBonus;
		public static float JudgementScoreGood;
		public static float JudgementScorePerfect;
		public static float JudgementScoreSuperPerfect;

		public CommonButton BtnGameOverLobby;
		public CommonButton BtnGameOverSelectMusic;
		public PriceButton BtnGameOverForceClear;

		public UILabel BtnPauseText;
		public UILabel BtnLeaveText;
		public UILabel BtnResumeText;

		public UICache PopupGameOver;
		public UIPanel PopupPanel;
		public UICache PopupPause;

		public IngameLoadingDatas LoadingDatas { get; private set; }

		// Judged notes: 0 Miss, 1 Good, 2 Perfect, 3 SPerfect.
		public int[] JudgementCount { get; private set; }
		public int PlayNoteCount { get; private set; }
		public int ComboCountMax { get; private set; }
		public int LongExceptCount { get; private set; }

		// Touched gems.
		public int GemNormalTouch { get; private set; }
		public int GemSpecialTouch { get; private set; }
		public int GemEve1Touch { get; private set; }
		public int GemEve2Touch { get; private set; }

		public ScoreData Score { get; private set; }

		public void SetLoadingDatas(IngameLoadingDatas datas)
		{
			LoadingDatas = datas;
		}

		public void SetDifficult(DIFFICULT_MODE mode)
		{
			throw new NotImplementedException();
		}

		public void Load()
		{
			throw new NotImplementedException();
		}

		public void Unload()
		{
			throw new NotImplementedException();
		}

		public void AppSuspend()
		{
			throw new NotImplementedException();
		}

		public void AppResume()
		{
			throw new NotImplementedException();
		}

		public void OnPauseButton()
		{
			throw new NotImplementedException();
		}

		public void OnClickContinue()
		{
			throw new NotImplementedException();
		}

		public void ShowForceClearButton()
		{
			throw new NotImplementedException();
		}

		public void ShowLobbyButton()
		{
			throw new NotImplementedException();
		}
	}
}
