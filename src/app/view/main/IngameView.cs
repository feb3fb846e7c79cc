using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control.contents;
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
			public static float[] DifficultyBonus = { 1f, 1.5f, 2f };

			public List<double> MemberScores = new List<double>();

			private readonly int[] judgementCount;

			public ScoreData(int[] judgementCount)
			{
				this.judgementCount = judgementCount;
			}

			/// <summary>
			/// The misses, the in-game score (the members' scores together) and 1 when every
			/// judgement was SPerfect, else 0.
			/// </summary>
			public void CalcIngameScore(out int missCount, out int ingameScore, out int gradeSSS)
			{
				missCount = judgementCount[0];
				double score = 0;
				foreach (double memberScore in MemberScores) {
					score += memberScore;
				}
				ingameScore = (int)Math.Round(score);
				gradeSSS = (judgementCount[0] + judgementCount[1] + judgementCount[2] == 0) ? 1 : 0;
			}
		}

		// Judgement windows: a tap this many seconds from its note, or nearer, is SPerfect,
		// Perfect or Good; a tap farther than Good is not judged.
		private const float SPerfectWindow = 0.05f;
		private const float PerfectWindow = 0.1f;
		private const float GoodWindow = 0.2f;

		// The profile's music sync delays the chart against the music by a quarter of CALI_MAX
		// a step, on top of the calibration: its slowest step (4) is the most the range allows.
		private static float NoteSyncDelay
		{
			get { return Setting.NoteSync * Setting.CALI_MAX / 4f; }
		}

		// What a note judged SPerfect scores for each member, before the judgement's weight.
		private const float NoteScore = 1000f;

		// The life gauge, and what a miss takes from it at each difficulty.
		private const int LifeMax = 100;
		private static readonly int[] LifeMissDrain = { 15, 20, 25 };

		private static readonly string[] JudgementNames = { "Miss", "Good", "Perfect", "S-Perfect" };

		// Play options, set before the loading scene opens; Unload sets back those of a normal play.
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
		public static int GemGradeBonus = 100;
		public static float JudgementScoreGood = 0.5f;
		public static float JudgementScorePerfect = 0.8f;
		public static float JudgementScoreSuperPerfect = 1f;

		public CommonButton BtnGameOverLobby;
		public CommonButton BtnGameOverSelectMusic;
		public PriceButton BtnGameOverForceClear;

		public UILabel BtnPauseText;
		public UILabel BtnLeaveText;
		public UILabel BtnResumeText;

		public UICache PopupGameOver;
		public UIPanel PopupPanel;
		public UICache PopupPause;

		public GameObject Hud;
		public UILabel ScoreLabel;
		public UILabel ComboLabel;
		public UILabel JudgementLabel;
		// The lanes to tap, in the chart's lane order.
		public GameObject[] Lanes;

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

		private DIFFICULT_MODE difficult;
		private IngameChart chart;
		// Per note: judged (a long note by its head).
		private bool[] headDone;
		// Per lane: the long note held down, or -1.
		private int[] holding;
		private int[] cardScores;
		private int combo;
		private int life;
		// The sync play's taps: how late each came past the music sync (early is negative).
		private readonly List<float> tapOffsets = new List<float>();

		private bool isPlaying;
		private bool isPaused;
		// The clock of the song: Time.time at its start, moved on by each pause.
		private float startTime;
		private float pauseTime;
		private float playTime;

		static IngameView()
		{
			ResetOptions();
		}

		private static void ResetOptions()
		{
			EnableHud = true;
			EnableMiss = true;
			EnableJudgement = true;
			EnableCoolbomb = true;
			EnableCoolbombLong = true;
			EnableNoteGuide = false;
			EnableCardData = true;
			EnableCardBonus = true;
			EnableCardAction = true;
			EnableCardChange = true;
			EnableTopScore = true;
			EnableMission = true;
			EnableRaveAndGauge = true;
			EnableRaveFx = true;
			EnableRaveParticle = true;
			EnableThemeBonus = true;
			EnableAnalytics = true;
			EnableNetwork = true;
			IsSyncMode = false;
			IsInvincible = false;
			IsTutorialPlay = false;
			IsCustomMode = false;
			IsLogin = false;
			IsTutorialNext = false;
		}

		public void SetLoadingDatas(IngameLoadingDatas datas)
		{
			LoadingDatas = datas;
		}

		public void SetDifficult(DIFFICULT_MODE mode)
		{
			difficult = mode;
		}

		/// <summary>
		/// Starts the song: the chart's notes reach the line at their times from now.
		/// </summary>
		public void Load()
		{
			chart = LoadingDatas.Chart;
			headDone = new bool[chart.notes.Length];
			holding = new int[Lanes.Length];
			for (int i = 0; i < holding.Length; i++) {
				holding[i] = -1;
			}

			JudgementCount = new int[4];
			PlayNoteCount = 0;
			foreach (IngameChart.Note note in chart.notes) {
				PlayNoteCount += note.IsLong ? 2 : 1;
			}

			// Each member scores with the card held for it, when cards count in this play.
			GroupControl.Data group = GameControl.SelectedMusic.Group;
			InventoryControl.GroupItem groupItem = InventoryControl.FindToGroupItem(group.Code);
			Score = new ScoreData(JudgementCount);
			cardScores = new int[group.Artists.Length];
			for (int i = 0; i < cardScores.Length; i++) {
				Score.MemberScores.Add(0);
				if (EnableCardBonus && groupItem.CardItemList[i] != null) {
					cardScores[i] = groupItem.CardItemList[i].Score;
				}
			}
			life = LifeMax;

			Hud.SetActive(EnableHud);
			JudgementLabel.text = string.Empty;
			RefreshHud();
			PopupPanel.gameObject.SetActive(false);

			LoadingDatas.Sound.Play(1f, 0f, 0f, false);
			startTime = Time.time;
			playTime = 0f;
			isPlaying = true;
			isPaused = false;
		}

		public void Unload()
		{
			isPlaying = false;
			LoadingDatas.Sound.Close();
			ResetOptions();
		}

		/// <summary>
		/// Judges the notes passed by, the long notes held to their end, the fail and the end of
		/// the chart.
		/// </summary>
		void Update()
		{
			if (!isPlaying || isPaused) {
				return;
			}
			playTime = Time.time - startTime;
			float chartTime = playTime - NoteSyncDelay - Setting.Calibration;

			for (int i = 0; i < chart.notes.Length; i++) {
				IngameChart.Note note = chart.notes[i];
				if (!headDone[i] && GoodWindow < chartTime - note.time) {
					headDone[i] = true;
					Judge(0, note);
					if (note.IsLong) {
						Judge(0, note);
					}
				}
			}
			for (int lane = 0; lane < holding.Length; lane++) {
				if (0 <= holding[lane] && chart.notes[holding[lane]].end <= chartTime) {
					EndLong(lane, true);
				}
			}

			if (life <= 0 && !IsInvincible) {
				Fail();
			} else if (chart.length <= playTime) {
				isPlaying = false;
				if (IsSyncMode) {
					// The sync play sets the calibration to how late the taps came on average.
					if (0 < tapOffsets.Count) {
						float sum = 0f;
						foreach (float offset in tapOffsets) {
							sum += offset;
						}
						Setting.Calibration = Math.Max(Setting.CALI_MIN, Math.Min(Setting.CALI_MAX, sum / tapOffsets.Count));
					}
					DoEvent((int)EVENT_TYPE.DeprecatedInterface_TutorialClear, gameObject);
				} else {
					DoEvent((int)EVENT_TYPE.StageClear, gameObject);
				}
			}
		}

		/// <summary>
		/// A lane pressed: the nearest note of the lane not yet judged is judged by how far in
		/// time the press is from it; a long note is then held.
		/// </summary>
		void OnLanePress(GameObject go)
		{
			if (!isPlaying || isPaused) {
				return;
			}
			int lane = Array.IndexOf(Lanes, go);
			float chartTime = playTime - NoteSyncDelay - Setting.Calibration;
			int nearest = -1;
			for (int i = 0; i < chart.notes.Length; i++) {
				if (!headDone[i] && chart.notes[i].lane == lane && (nearest < 0 || Math.Abs(chartTime - chart.notes[i].time) < Math.Abs(chartTime - chart.notes[nearest].time))) {
					nearest = i;
				}
			}
			if (nearest < 0) {
				return;
			}
			IngameChart.Note note = chart.notes[nearest];
			float distance = Math.Abs(chartTime - note.time);
			if (GoodWindow < distance) {
				return;
			}

			headDone[nearest] = true;
			tapOffsets.Add(playTime - NoteSyncDelay - note.time);
			Judge((distance <= SPerfectWindow) ? 3 : (distance <= PerfectWindow) ? 2 : 1, note);
			switch (note.gem) {
			case 0:
				GemNormalTouch++;
				break;
			case 1:
				GemSpecialTouch++;
				break;
			case 2:
				GemEve1Touch++;
				break;
			case 3:
				GemEve2Touch++;
				break;
			}
			if (note.IsLong) {
				holding[lane] = nearest;
			}
		}

		/// <summary>
		/// A lane let go: a long note let go near its end is done, one let go before is missed.
		/// </summary>
		void OnLaneRelease(GameObject go)
		{
			int lane = Array.IndexOf(Lanes, go);
			if (!isPlaying || isPaused || holding[lane] < 0) {
				return;
			}
			EndLong(lane, chart.notes[holding[lane]].end - GoodWindow <= playTime - NoteSyncDelay - Setting.Calibration);
		}

		/// <summary>
		/// The end of a long note held to its end counts as a Good that the result leaves out of
		/// its Goods (LongExceptCount).
		/// </summary>
		private void EndLong(int lane, bool isHeld)
		{
			IngameChart.Note note = chart.notes[holding[lane]];
			holding[lane] = -1;
			if (isHeld) {
				LongExceptCount++;
			}
			Judge(isHeld ? 1 : 0, note);
		}

		/// <summary>
		/// Counts a judgement (0 Miss .. 3 SPerfect): the combo, the life a miss takes and each
		/// member's score.
		/// </summary>
		private void Judge(int judgement, IngameChart.Note note)
		{
			JudgementCount[judgement]++;
			if (judgement == 0) {
				combo = 0;
				life -= LifeMissDrain[(int)difficult];
			} else {
				combo++;
				ComboCountMax = Math.Max(ComboCountMax, combo);
				float weight = (judgement == 3) ? JudgementScoreSuperPerfect : (judgement == 2) ? JudgementScorePerfect : JudgementScoreGood;
				for (int i = 0; i < Score.MemberScores.Count; i++) {
					Score.MemberScores[i] += weight * (NoteScore + cardScores[i]);
				}
			}
			if (EnableJudgement) {
				JudgementLabel.text = JudgementNames[judgement];
			}
			RefreshHud();
		}

		private void RefreshHud()
		{
			int missCount, score, gradeSSS;
			Score.CalcIngameScore(out missCount, out score, out gradeSSS);
			ScoreLabel.text = score.ToCommaSeparatedString();
			ComboLabel.text = (0 < combo) ? combo.ToCommaSeparatedString() : string.Empty;
		}

		/// <summary>
		/// The life ran out: the song stops and the game-over popup opens.
		/// </summary>
		private void Fail()
		{
			isPlaying = false;
			LoadingDatas.Sound.Pause();
			PopupPanel.gameObject.SetActive(true);
			PopupPause.gameObject.SetActive(false);
			PopupGameOver.gameObject.SetActive(true);
			DoEvent((int)EVENT_TYPE.Failed, gameObject);
		}

		/// <summary>
		/// Leaving the app pauses the song; it goes on when the player continues.
		/// </summary>
		public void AppSuspend()
		{
			OnPauseButton();
		}

		public void AppResume()
		{
		}

		public void OnPauseButton()
		{
			if (!isPlaying || isPaused) {
				return;
			}
			isPaused = true;
			pauseTime = Time.time;
			LoadingDatas.Sound.Pause();
			PopupPanel.gameObject.SetActive(true);
			PopupPause.gameObject.SetActive(true);
			PopupGameOver.gameObject.SetActive(false);
		}

		public void OnClickContinue()
		{
			if (!isPaused) {
				return;
			}
			isPaused = false;
			startTime += Time.time - pauseTime;
			LoadingDatas.Sound.Resume();
			PopupPanel.gameObject.SetActive(false);
		}

		void OnClickLeave()
		{
			DoEvent((int)EVENT_TYPE.LeaveButton, gameObject);
		}

		void OnClickForceClear()
		{
			DoEvent((int)EVENT_TYPE.BuyButton, gameObject);
		}

		void OnClickLobby()
		{
			DoEvent((int)EVENT_TYPE.LobbyButton, gameObject);
		}

		void OnClickSelectMusic()
		{
			DoEvent((int)EVENT_TYPE.RetryButton, gameObject);
		}

		/// <summary>
		/// The game-over popup offers the force clear in place of the lobby.
		/// </summary>
		public void ShowForceClearButton()
		{
			BtnGameOverForceClear.gameObject.SetActive(true);
			BtnGameOverLobby.gameObject.SetActive(false);
		}

		public void ShowLobbyButton()
		{
			BtnGameOverForceClear.gameObject.SetActive(false);
			BtnGameOverLobby.gameObject.SetActive(true);
		}
	}
}
