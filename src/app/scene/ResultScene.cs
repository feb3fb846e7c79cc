/*
 * Runs the results screen shown after a song ends, as a chain of states that each start the next
 * one from a callback or from a per-frame state task. OnOpen fills the view from
 * GameControl.ResultsInstance and GameControl.SelectedMusic, captures the level before any change,
 * blocks input and starts waiting for the view. The automatic chain reports the stage to the
 * server, loads the song's world ranker, animates scores, experience and stars, shows record,
 * leader-card, reward and level-up popups, and then unblocks the buttons. Menu, Next or Back then
 * refresh the weekly and daily league ranks, may show an overtaking popup, and open the lobby, the
 * music selection or a hidden game.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using sdkplugin;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.app.util;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;

namespace com.quaretra.superstar.app.scene
{
	public class ResultScene : Scene
	{
		/// <summary>
		/// States passed to SetState as long values; declaration order differs from run order,
		/// which is Wait, WaitDone, CompleteStage, MusicGetRank, ScoreAnim, StarAnim, NewRecord,
		/// RankingLeaderCard, ResultReward, optionally Levelup and LevelupReward, then Complete;
		/// LeagueWeeklyRank, LeagueDailyRank, LeagueRankingReversal and NextScene follow only after
		/// a button press.
		/// </summary>
		public enum STATE
		{
			Wait = 0,
			WaitDone,
			CompleteStage,
			MusicGetRank,
			ScoreAnim,
			StarAnim,
			Levelup,
			LevelupReward,
			NewRecord,
			RankingLeaderCard,
			ResultReward,
			Complete,
			LeagueWeeklyRank,
			LeagueDailyRank,
			LeagueRankingReversal,
			NextScene,
		}

		public ResultView MainView { get; set; }

		/// <summary>
		/// One timing entry per scored card, index-aligned with CardScoresWithScore; created in
		/// InitContents and read both by the score animation and by the list cells in
		/// ResultUpdateData.
		/// </summary>
		private List<ScoreAnim> ScoreAnims;
		/// <summary>
		/// World top ranker for the selected song; reset to null at CompleteStage and set after the
		/// rank load, so NewRecord treats a missing value as a world record.
		/// </summary>
		private MusicRankingControl.Ranking WorldRanker;
		/// <summary>
		/// Weekly ranking snapshot taken before the league refresh, compared with the refreshed one
		/// to detect a rise in rank.
		/// </summary>
		private LeagueWeeklyControl.Ranking PrevRanking;
		/// <summary>
		/// User level before this result is applied; captured in OnOpen because the experience
		/// animation later overwrites UserControl.Level with LevelNext.
		/// </summary>
		private int PrevLevel;

		protected override void OnOpen()
		{
			// 사용자 재화 정보.

			this.Capabilities.Add("user-info", string.Empty);

			BgmPlayer.PlaySingle(AssetControl.BGM_RESULT, true, 1f, true, true);

			// Handlers are bound before the buttons are enabled; Next stays disabled and the Block
			// overlay stays active until SetStateCompete.
			this.MainView = this.MainViewComponent as ResultView;
			this.MainView.AddEvent(ResultView.EVENT.Card, (int evt, GameObject go) =>
			{
				this.OnCard();
			});
			this.MainView.AddEvent(ResultView.EVENT.Note, (int evt, GameObject go) =>
			{
				this.OnNote();
			});
			this.MainView.AddEvent(ResultView.EVENT.Menu, (int evt, GameObject go) =>
			{
				this.OnMenu();
			});
			this.MainView.AddEvent(ResultView.EVENT.Next, (int evt, GameObject go) =>
			{
				this.OnNext();
			});
			this.MainView.AddEvent(ResultView.EVENT.WeChat, (int evt, GameObject go) =>
			{
				this.OnWeChat();
			});
			this.MainView.AddEvent(ResultView.EVENT.Friends, (int evt, GameObject go) =>
			{
				this.OnFriends();
			});

			GameControl.Results results = GameControl.ResultsInstance;
			int memberCount = results.CardScoresWithScore.Count;

			// Must be read before any state runs, since SetStateScoreAnim assigns the new level to
			// UserControl.Level when its experience bar finishes.
			this.PrevLevel = UserControl.Level;

			this.InitMusic();
			// The animation list has to exist before the list panel is sized, because
			// ResultUpdateData indexes ScoreAnims for every visible cell.
			this.InitContents(memberCount);
			this.InitNote();
			this.InitScore();

			this.MainView.ResultListPanel.OnEventUpdateData = this.ResultUpdateData;
			// Sizes the circular list to one cell per scored card; cells are filled on demand
			// through ResultUpdateData.
			this.MainView.ResultListPanel.SetItemCount(memberCount, 0f, true);
			this.MainView.BtnMenu.Text = LocaleControl.GetString(LocaleControl.LOCALE_CODE.BTN_MENU);
			this.MainView.BtnNext.Text = LocaleControl.GetString(LocaleControl.LOCALE_CODE.BTN_NEXT);
			this.MainView.BtnNext.IsEnable = false;
			this.MainView.ShowCardList();
			this.MainView.Block.gameObject.SetActive(true);

			// Score panel starts with the star count, difficulty and star condition texts while
			// the scores themselves are hidden by InitScore.
			this.MainView.ResultScore.Refresh(this.GetResultScoreViewData());

			this.SetStateWait();
		}

		private void InitMusic()
		{
			MusicControl.Data musicData = GameControl.SelectedMusic;
			ResultMusicObject.Params retMusic = new ResultMusicObject.Params();
			retMusic.musicParam = ViewControl.GetMusicObjectViewData(musicData, null);
			this.MainView.MusicObject.Refresh(retMusic);

			// 결과 클리어 이미지

			this.MainView.Cleared.SetTexture(ResultControl.ClearedImageDownloadPath, true, true, null);
		}

		/// <summary>
		/// Gives every card a ScoreAnim with IsPlaying true and zero time; real durations are set
		/// when the score animation starts.
		/// </summary>
		private void InitContents(int memberCount)
		{
			this.ScoreAnims = new List<ScoreAnim>(memberCount);
			for (int i = 0; i < memberCount; i++) {
				this.ScoreAnims.Add(new ScoreAnim());
			}
		}

		private void InitNote()
		{
			GameControl.Results gameResult = GameControl.ResultsInstance;

			// 노트 이미지.

			this.MainView.NoteTitle.SetTexture(ResultControl.NoteTitleImageDownloadPath, true, true, null);

			// 노트 카운트.

			int goodCountMinusLongException = gameResult.GoodCount - gameResult.LongExceptCount;
			if (goodCountMinusLongException < 0) {
				Debug.LogWarning(string.Format("BAD GOOD COUNT:{0}", goodCountMinusLongException));
				goodCountMinusLongException = 0;
			}

			// The four counts are written by fixed position (S-perfect, perfect, good, miss) right
			// after the list is reset, before sorting reorders it.
			ResultControl.ClearNoteList();
			FastArray<ResultControl.Note> noteList = ResultControl.NoteList;
			noteList[0].Count = gameResult.SPerfectCount;
			noteList[1].Count = gameResult.PerfectCount;
			noteList[2].Count = goodCountMinusLongException;
			noteList[3].Count = gameResult.MissCount;
			// Sorts by count descending so the largest count comes first; e.g. S-perfect 10,
			// perfect 50, good 5, miss 2 puts perfect at the front.
			noteList.Sort((l, r) => {
				if (l.Count < r.Count) return 1;
				if (l.Count > r.Count) return -1;
				return 0;
			});

			// Only the front entry after sorting is marked best; entries with equal counts keep
			// whatever order the sort leaves them in.
			noteList[0].IsBest = true;
			for (int i = 0; i < noteList.Count; i++) {
				ResultControl.Note note = noteList[i];
				// Each note's Index selects its fixed view slot, so the sorted order only decides
				// which count is highlighted, not where it is drawn.
				this.MainView.NoteCounts[note.Index].Refresh(note.IsBest, note.Count, note.NoteImageDownloadPath);
			}
		}

		private void InitScore()
		{
			// 메달을 사라지게 만듬.
			string emptyName = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_MEDAL_NAME_EMPTY);
			// Score panel is initialised with the level from before this result, so the level
			// shown starts at the old value.
			this.MainView.ResultScore.Init(UserControl.Level, emptyName);
			this.MainView.ResultScore.SetScoreActive(false);
		}

		// 대기. 메인 뷰 열리기를 대기함.
		private void SetStateWait()
		{
			this.SetState((long)STATE.Wait);
			// The task runs repeatedly while in this state and moves on only once the view reports
			// its hierarchy finished.
			this.StateTask(() =>
			{
				if (this.MainView.IsDoneHierarchy) {
					this.SetStateWaitDone();
				}
			});
		}

		// 대기 완료
		private void SetStateWaitDone()
		{
			this.SetState((long)STATE.WaitDone);
			LoadingIndicator.Complete();
			Fade.Close();
			// Fade and loading indicator are closed first, then the server completion request
			// starts at once with no extra wait.
			this.SetStateCompleteStage();
		}

		// 게임 보상 지급
		private void SetStateCompleteStage()
		{
			this.SetState((long)STATE.CompleteStage);
			this.WorldRanker = null;

			GameControl.Results result = GameControl.ResultsInstance;
			MusicControl.Data musicData = GameControl.SelectedMusic;
			LoadingIndicator.Active();
			// Server call that settles this play; on success the returned rewards are regrouped
			// into ProvideControl for the popups shown later.
			GameControl.CompleteStage((GameControl.COMPLETESTAGE_RESULT completeStageResult, List<ProvideControl.Data> provideList) =>
			{
				LoadingIndicator.Complete();

				switch (completeStageResult)
				{
					case global::com.quaretra.superstar.app.control.contents.GameControl.COMPLETESTAGE_RESULT.Ok:

						// Rewards are rebuilt from scratch under four keys; clearReward and
						// levelUpReward are the keys ProvideControl.Open uses later in this scene.
						ProvideControl.Clear();
						ProvideControl.AddRewards(provideList, "clearReward");
						ProvideControl.AddRewards(provideList, "rpLevelBonus");
						ProvideControl.AddRewards(provideList, "rpSubscribeBonus");
						ProvideControl.AddRewards(provideList, "levelUpReward");

						// Level and subscription bonus gold are also attached to the clearReward
						// entry, so they appear with the clear reward popup.
						ProvideControl.Provide subscribeLevelBonusGold = ProvideControl.FindProvide("rpLevelBonus");
						if (subscribeLevelBonusGold != null) {
							ProvideControl.AddLevelBonusGold(subscribeLevelBonusGold.Gold, "clearReward");
						}
						ProvideControl.Provide subscribeBonusGold = ProvideControl.FindProvide("rpSubscribeBonus");
						if (subscribeBonusGold != null) {
							ProvideControl.AddSubscribeBonusGold(subscribeBonusGold.Gold, "clearReward");
						}

						this.SetStateMusicGetRank();
						break;

					// Any non-Ok result hands the last network error code to ApiExceptControl and
					// does not advance the state chain.
					case global::com.quaretra.superstar.app.control.contents.GameControl.COMPLETESTAGE_RESULT.Except:
					default:
						ApiExceptControl.Except(global::com.quaretra.superstar.client.Client.NetworkHandler.lastErrorCode);
						break;
				}
			});
		}

		// 노래 랭킹 가져오기.
		private void SetStateMusicGetRank()
		{
			this.SetState((long)STATE.MusicGetRank);

			MusicControl.Data musicData = GameControl.SelectedMusic;
			// Rank data is loaded for the song code with false as the second argument; the world
			// ranker is kept for the new-record title check.
			MusicRankingControl.LoadRankData(musicData.Code, false, (MusicRankingControl.Data rankData) =>
			{
				this.WorldRanker = rankData.WorldRanker;
				this.SetStateScoreAnim();
			});
		}

		// 스코어 애니메이션.
		private void SetStateScoreAnim()
		{
			this.SetState((long)STATE.ScoreAnim);

			SoundFx.Play(AssetControl.SOUND_RESULTCHEER);
			SoundFx.Play(AssetControl.SOUND_RESULTSCORE2S);

			GameControl.Results gameResult = GameControl.ResultsInstance;

			List<GameControl.CardScore> cardScores = gameResult.CardScoresWithScore;
			// Duration of each card's count-up scales with its share of the top score; e.g.
			// ScoreAnimTime 2 and scores 1000 and 500 give 2 and 1 seconds, while a score of 0 or
			// less gets the full 2 seconds, which also avoids dividing when the top score is 0.
			float maxScore = cardScores[0].Score; // 반드시 순위로 정렬되어 있다.
			for (int i = 0; i < cardScores.Count; i++) {
				GameControl.CardScore cardScore = cardScores[i];
				this.ScoreAnims[i].AnimTime = 0 < cardScore.Score ? this.MainView.ScoreAnimTime * (cardScore.Score / maxScore) : this.MainView.ScoreAnimTime;
			}

			this.MainView.ResultScore.SetScoreActive(true);

			// These progress values receive the out results each frame but the task itself does
			// not read them further.
			float cardScoreProgress = 0f;
			float levelScoreProgress = 0f;
			float totalScoreProgress = 0f;

			bool isIngameScoreDone = false;
			bool isCardScoreDone = false;
			bool isLevelScoreDone = false;
			bool isTotalScoreDone = false;
			bool isExpDone = false;

			float startTime = Time.time;

			// Experience animation locals: maxExp is the current level's requirement, exp the
			// current amount, and remainingExp the gain still to be drawn into the bar.
			LevelControl.Data userLevelData = UserControl.LevelData;
			int maxExp = userLevelData.Exp;
			int level = UserControl.Level;
			float exp = UserControl.Exp;
			int gameExp = gameResult.AddExpTotal;
			int remainingExp = gameResult.AddExpTotal;

			UserInfo userInfo = GamePanels.Instance.User;
			float expStartTime = Time.time;
			// Fixed start time and fixed duration measure the whole experience animation, while
			// expStartTime and TotalExpAnimTime restart after each level-up inside it.
			float fixedExpAnimStartTime = expStartTime;
			float fixedTotalExpAnimTime = this.MainView.TotalExpAnimTime;

			float expProgress = 0f;
			float expTimeProgress = 0f;

			// Runs every frame of this state; each part stops updating once it reports done, and
			// the state advances only when all five parts are done.
			this.StateTask(() =>
			{
				float time = Time.time - startTime;

				// 인게임 스코어.

				if (!isIngameScoreDone) {
					isIngameScoreDone = this.IngameScoreAnim(time);
				}

				// 카드 스코어.

				if (!isCardScoreDone) {
					isCardScoreDone = this.CardScoreAnim(out cardScoreProgress, time);
				}

				// 레벨보너스 스코어.

				if (!isLevelScoreDone) {
					isLevelScoreDone = this.LevelScoreAnim(out levelScoreProgress, time);
				}

				// 토탈 스코어.

				if (!isTotalScoreDone) {
					isTotalScoreDone = this.TotalScoreAnim(out totalScoreProgress, time);
				}

				// 경험치.
				if (!isExpDone) {

					// At max level the bar is not animated and the experience part is done at
					// once.
					if(UserControl.Level < LevelControl.MaxLevel ){

						float runningPlayTime = Time.time - expStartTime;
						expProgress = Mathf.Clamp01(runningPlayTime / this.MainView.TotalExpAnimTime);
						expTimeProgress = (Time.time - fixedExpAnimStartTime) / fixedTotalExpAnimTime;
						// Bar value at this moment; e.g. exp 80, gain 50, TotalExpAnimTime 2s, at
						// 0.8s progress is 0.4 and allExp is 80 + 20 = 100.
						float allExp = exp + remainingExp * expProgress;
						
						// Reaching the requirement (100 in the example) raises the displayed
						// level; without a level entry for the new number the bar simply stays
						// clamped at full.
						if (maxExp <= allExp) {
							level++;
							LevelControl.Data nextLevelData = LevelControl.Find((short)level);
							if (null != nextLevelData) {
								// The rest of the animation time is kept for the new level: 2 -
								// 0.8 leaves 1.2s, the bar restarts at 0 and remainingExp becomes
								// 80 + 50 - 100 = 30 to fill against the next level's requirement.
								this.MainView.TotalExpAnimTime -= runningPlayTime;
								expStartTime = Time.time;
								runningPlayTime = Time.time - expStartTime;
								expProgress = Mathf.Clamp01(runningPlayTime / this.MainView.TotalExpAnimTime);
								remainingExp = (int)(exp + gameExp - maxExp);
								exp = 0;
								allExp = exp + remainingExp * expProgress;
								maxExp = nextLevelData.Exp;
								userInfo.PlayLevelup(level);
							}
						}
						// Bar fill is the ratio to the current requirement, clamped to 0..1 before
						// being handed to the user panel.
						userInfo.UpdateExp(Mathf.Clamp01(allExp / maxExp));
						// End is judged by the fixed overall duration, so level-ups inside the
						// animation do not lengthen it.
						if (1f <= expTimeProgress) {
							if (UserControl.Level < LevelControl.MaxLevel) {
								// Results are committed here: the level becomes LevelNext and the
								// total gain is added to AccrueExp, which the later level-up check
								// relies on.
								UserControl.Level = gameResult.LevelNext;
								UserControl.AccrueExp += gameResult.AddExpTotal;
							}
							isExpDone = true;
						}
					}
					else{
						isExpDone = true;
					}
				}

				if (isIngameScoreDone && isCardScoreDone && isLevelScoreDone && isTotalScoreDone && isExpDone) {
					this.SetStateStarAnim();
				}
			});
		}

		private bool IngameScoreAnim(float time)
		{
			bool isIngameScoreDone = false;

			foreach (ScoreAnim scoreAnim in this.ScoreAnims) {
				// Each card's progress is elapsed time over its own duration, clamped to 0..1; a
				// card stops playing when it reaches 1.
				scoreAnim.Progress = Mathf.Clamp01(time / scoreAnim.AnimTime);
				if (1f <= scoreAnim.Progress) {
					scoreAnim.IsPlaying = false;
				}
			}

			// Done only when no card is still playing; the first card still playing ends the scan
			// with false.
			foreach (ScoreAnim scoreAnim in this.ScoreAnims) {
				if (scoreAnim.IsPlaying) {
					isIngameScoreDone = false;
					break;
				}

				isIngameScoreDone = true;
				continue;
			}

			// Refreshes visible cells so ResultUpdateData redraws them with the new progress
			// values.
			this.MainView.ResultListPanel.Refresh();

			return isIngameScoreDone;
		}

		/// <summary>
		/// Counts the in-game score up over ScoreAnimTime and reports done once progress reaches 1.
		/// </summary>
		private bool CardScoreAnim(out float progress, float time)
		{
			bool isCardScoreDone = false;

			GameControl.Results gameResult = GameControl.ResultsInstance;

			// Same duration as the longest card animation, since the top card's time equals
			// ScoreAnimTime.
			progress = Mathf.Clamp01(time / this.MainView.ScoreAnimTime);

			this.MainView.ResultScore.SetCardScore(gameResult.IngameScore, progress);

			if (1f <= progress) {
				isCardScoreDone = true;
			}

			return isCardScoreDone;
		}

		// 레벨보너스 스코어.
		private bool LevelScoreAnim(out float progress, float time)
		{
			bool isLevelScoreDone = false;

			GameControl.Results gameResult = GameControl.ResultsInstance;

			progress = Mathf.Clamp01(time / this.MainView.ScoreAnimTime);

			this.MainView.ResultScore.SetLevelScore(gameResult.LevelBonusScore, progress);

			if (1f <= progress) {
				isLevelScoreDone = true;
			}

			return isLevelScoreDone;
		}

		// 토탈 스코어.
		private bool TotalScoreAnim(out float progress, float time)
		{
			bool isTotalScoreDone = false;

			GameControl.Results gameResult = GameControl.ResultsInstance;

			// Total score uses its own TotalAnimTime, so it may finish before or after the card
			// and level parts.
			progress = Mathf.Clamp01(time / this.MainView.TotalAnimTime);

			this.MainView.ResultScore.SetTotalScore(gameResult.TotalScore, progress);

			if (1f <= progress) {
				isTotalScoreDone = true;
			}

			return isTotalScoreDone;
		}

		private void SetStateStarAnim()
		{
			this.SetState((long)STATE.StarAnim);

			GameControl.Results gameResult = GameControl.ResultsInstance;

			// Star animation is started with the earned count; the state ends only when the Top
			// animation stops playing.
			this.MainView.ResultScore.StartAnim(gameResult.StarCount);

			// 별 사운드.

			if (0 < gameResult.StarCount) {
				// One star sound per star, in order: each tick waits until the current star's x
				// scale has shrunk to 3 or less, then plays and moves to the next star.
				int playIndex = 0;
				Wait.ActiveWithProgress(999f, false, (Wait.Data waitData) =>
				{
					if (this != null) {
						UICache star = this.MainView.ResultScore.GetStarBase(playIndex);
						if (star.transform.localScale.x <= 3f) {
							SoundFx.Play(AssetControl.SOUND_STAR, 1f);
							playIndex++;
							// After the last earned star has sounded the wait is stopped; with 0
							// stars no wait is created at all.
							if (gameResult.StarCount <= playIndex) {
								Wait.Stop(waitData);
							}
						}
					}
					else {
						// When the scene reference is null the wait is stopped without any sound.
						Wait.Stop(waitData);
					}
				});
			}

			// 별 애니메이션이 끝나면 넘김.

			this.StateTask(() =>
			{
				if (!this.MainView.ResultScore.Top.animation.isPlaying) {
					this.SetStateNewRecord();
				}
			});
		}

		// 신기록
		private void SetStateNewRecord()
		{
			this.SetState((long)STATE.NewRecord);

			GameControl.Results gameResult = GameControl.ResultsInstance;
			MusicControl.Data musicData = GameControl.SelectedMusic;

			// Before the tutorial is completed, records, leader card and rewards are skipped and
			// the scene goes straight to Complete.
			if (!TutorialControl.IsCompleted) {
				this.SetStateCompete();
				return;
			}

			if (gameResult.IsNewRecord && null != musicData) {
				SoundFx.Play(AssetControl.SOUND_NEWRECORD);
				ArtistControl.Data profileArtist = UserControl.ProfileArtist;
				// Profile artist code -1 is passed when the user has no profile artist.
				TexturePath profilePath = ViewControl.ToProfilePath((profileArtist != null ? profileArtist.Code : (short)(-1)));

				List<WWWFile.DownloadPath> pathList = new List<WWWFile.DownloadPath>();
				AssetControl.AddPathSafe(pathList, profilePath);
				AssetControl.AddPathSafe(pathList, musicData.AlbumImageDownloadPath);

				LoadingIndicator.Active();
				// Profile and album textures are preloaded so the popup opens with its images
				// ready; the popup opens from the preload callback.
				AssetControl.PreloadTexture(pathList, () =>
				{
					LoadingIndicator.Complete();

					NewRecordPopup.Params arg = new NewRecordPopup.Params();
					arg.icon = LocaleControl.GetString(LocaleControl.LOCALE_CODE.NEW_RECORD_ICON);
					arg.btnOkText = LocaleControl.GetString(LocaleControl.LOCALE_CODE.NEW_RECORD_BTN_OK);
					arg.profilePath = profilePath;
					arg.isMark = UserControl.IsSuper;
					arg.nickname = UserControl.Nickname;
					arg.score = gameResult.TotalScore.ToCommaSeparatedString();
					arg.leagueTrophy = LeagueWeeklyControl.SmallTrophy;
					arg.leagueClass = LeagueWeeklyControl.ClassName;
					arg.albumPath = musicData.AlbumImageDownloadPath;
					arg.musicName = musicData.MusicName;

					// Shown as a world record when no world ranker was loaded or the total score
					// is at least the ranker's score; e.g. ranker 900,000 and total 900,000 counts
					// as world.
					if (null == this.WorldRanker || this.WorldRanker.Score <= gameResult.TotalScore) {
						arg.title = LocaleControl.GetString(LocaleControl.LOCALE_CODE.NEW_RECORD_TITLE_WORLD);
						arg.isWorldRecord = true;
					}
					else {
						arg.title = LocaleControl.GetString(LocaleControl.LOCALE_CODE.NEW_RECORD_TITLE);
						arg.isWorldRecord = false;
					}
					// Closing the popup with any button continues the chain.
					Popup.Open("Popup_New_Record", arg, (Popup pop, Popup.Result btn) => {
						this.SetStateRankingLeaderCard();
					});
				});
			}
			else {
				this.SetStateRankingLeaderCard();
			}
		}

		// 카드 챔피언
		private void SetStateRankingLeaderCard()
		{
			this.SetState((long)STATE.RankingLeaderCard);

			GameControl.Results gameResult = GameControl.ResultsInstance;
			// Weekly ranking as it stood before this result; with no ranking at all the leader
			// card popup is never shown.
			LeagueWeeklyControl.Ranking prevWeeklyRanking = LeagueWeeklyControl.MyRanking;
			InventoryControl.CardItem leaderCard = null;
			// 리더 카드 변경 사항 체크.
			if (null != prevWeeklyRanking) {
				// 기존 랭킹의 카드가 null 일 경우.
				bool cond1 = (null == prevWeeklyRanking.CardItem);
				// 나의 랭킹이 갱신되었을 경우.
				bool cond2 = (null != prevWeeklyRanking.CardItem && null != prevWeeklyRanking.TopRecord && prevWeeklyRanking.TopRecord.Score <= gameResult.TotalScore);

				// The play's leader card is offered when the old entry had no card, or when this
				// total score ties or beats the old top record.
				if (cond1 || cond2) {
					leaderCard = gameResult.LeaderCard;
				}
			}

			// 리더 카드 갱신
			if (null != leaderCard) {
				List<WWWFile.DownloadPath> pathList = new List<WWWFile.DownloadPath>();
				if (null != prevWeeklyRanking) {
					// Both old and new card textures are preloaded because the popup shows them
					// side by side.
					prevWeeklyRanking.ExtractPath(pathList);
				}
				leaderCard.ExtractPath(pathList);

				LoadingIndicator.Active();
				AssetControl.PreloadTexture(pathList, () =>
				{
					LoadingIndicator.Complete();

					RankingLeaderCardPopup.Params arg = new RankingLeaderCardPopup.Params();
					arg.icon = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_LEADER_CARD_ICON);
					arg.title = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_LEADER_CARD_TITLE);
					arg.btnOkText = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_LEADER_CARD_OK);

					// Profile and mark come from the previous weekly entry, while the nickname is
					// the current user's.
					arg.profilePath = ViewControl.ToProfilePath(prevWeeklyRanking.ProfileArtistCode);
					arg.isMark = prevWeeklyRanking.IsSuper;
					arg.nickname = UserControl.Nickname;
					arg.isNumberScore = true;
					arg.score = gameResult.TotalScore.ToCommaSeparatedString();
					arg.prevCardParams = ViewControl.GetCardViewData(CardControl.SIZE.Small, prevWeeklyRanking.CardItem, null);
					arg.newCardParams = ViewControl.GetCardViewData(CardControl.SIZE.Small, leaderCard, null);

					Popup.Open("Popup_Ranking_LeaderCard", arg, (Popup pop, Popup.Result btn) =>
					{
						this.SetStateResultReward();
					});
				});
			}
			else {
				this.SetStateResultReward();
			}
		}

		// 결과 보상 지급 요청.
		private void SetStateResultReward()
		{
			this.SetState((long)STATE.ResultReward);

			GameControl.Results gameResult = GameControl.ResultsInstance;
			string totalRewardTitle = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_REWARD_TOTAL_TITLE);
			string totalRewardMessage = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_REWARD_TOTAL_MESSAGE);
			string totalRewardOk = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_REWARD_TOTAL_OK);
			string gemRewardTitle = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_REWARD_GEM_TITLE);
			string gemRewardMessage = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_REWARD_GEM_MESSAGE);
			string gemRewardOkText = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_REWARD_GEM_OK);

			SubscribeType subscribleType = SubscribeType.NORMAL;
			if (UserControl.IsSuper) {
				subscribleType = SubscribeType.SUPER;
			}
			else if (UserControl.IsSpecial) {
				subscribleType = SubscribeType.SPECIAL;
			}

			// 아이템 선물.
			ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.Card, totalRewardTitle, totalRewardMessage, totalRewardOk, null));
			ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.Gold, gemRewardTitle, gemRewardMessage, gemRewardOkText, null));

			ProvideControl.Open(() =>
			{
				// Level-up follows only if LevelNext is above the level captured in OnOpen;
				// otherwise the chain ends at Complete.
				if (this.PrevLevel < gameResult.LevelNext) {
					this.SetStateLevelup();
				}
				else {
					this.SetStateCompete();
				}
			}, "clearReward");
		}

		// 레벨업
		private void SetStateLevelup()
		{
			this.SetState((long)STATE.Levelup);

			// UserControl.Level already holds LevelNext here because the experience animation
			// assigned it, so reaching max level skips the popup.
			if (UserControl.Level < LevelControl.MaxLevel) {
				GameControl.Results gameResult = GameControl.ResultsInstance;
				int curUserLevel = this.PrevLevel;
				int nextUserLevel = gameResult.LevelNext;
				// Both level entries are read by number; the popup compares old and new score and
				// gold bonus percents.
				LevelControl.Data curData = LevelControl.Find((short)curUserLevel);
				LevelControl.Data nextData = LevelControl.Find((short)nextUserLevel);

				UserLevelupPopup.Params arg = new UserLevelupPopup.Params();
				arg.icon = LocaleControl.GetString(LocaleControl.LOCALE_CODE.USER_LEVELUP_ICON);
				arg.title = LocaleControl.GetString(LocaleControl.LOCALE_CODE.USER_LEVELUP_TITLE);
				arg.btnOkText = LocaleControl.GetString(LocaleControl.LOCALE_CODE.USER_LEVELUP_OK);
				arg.scoreHeader = LocaleControl.GetString(LocaleControl.LOCALE_CODE.USER_LEVELUP_SCORE_HEADER);
				arg.rpHeader = LocaleControl.GetString(LocaleControl.LOCALE_CODE.USER_LEVELUP_RP_HEADER);
				arg.level = curUserLevel;
				arg.levelScoreBonusPercent = curData.ScoreBonusPercent;
				arg.levelGoldBonusPercent = curData.GoldBonusPercent;
				arg.nextLevel = nextUserLevel;
				arg.nextLevelScoreBonusPercent = nextData.ScoreBonusPercent;
				arg.nextLevelGoldBonusPercent = nextData.GoldBonusPercent;

				Popup.Open("Popup_User_Levelup", arg, (Popup pop, Popup.Result btn) =>
				{
					this.SetStateLevelupReward();
				});
			}
			else {
				this.SetStateCompete();
			}
		}

		// 레벨업 보상
		private void SetStateLevelupReward()
		{
			this.SetState((long)STATE.LevelupReward);

			GameControl.Results gameResult = GameControl.ResultsInstance;
			string gemRewardTitle = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_REWARD_GEM_TITLE);
			string gemRewardMessage = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_REWARD_GEM_MESSAGE);
			string gemRewardOkText = LocaleControl.GetString(LocaleControl.LOCALE_CODE.SYSTEM_REWARD_GEM_OK);

			// 아이템 선물.
			ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, gemRewardTitle, gemRewardMessage, gemRewardOkText, null));

			ProvideControl.Open(() =>
			{
				this.SetStateCompete();
			}, "levelUpReward");
		}

		// 완료
		private void SetStateCompete()
		{
			this.SetState((long)STATE.Complete);

			// Removing the Block overlay also lets OnBack act, and the enabled buttons start the
			// league refresh.
			this.MainView.Block.gameObject.SetActive(false);
			this.MainView.EnableButton();
		}

		// 리그 주간 랭킹.
		private void SetStateLeagueWeeklyRank(SceneControl.SCENE_TYPE sceneType)
		{
			this.SetState((long)STATE.LeagueWeeklyRank);
			// Ranking is captured before GetRank replaces LeagueWeeklyControl.MyRanking, so the
			// reversal check can compare old and new.
			this.PrevRanking = LeagueWeeklyControl.MyRanking;

			LoadingIndicator.Active();
			// The loading indicator stays active through the weekly and daily requests; only Ok
			// moves on, the other results end the chain here.
			LeagueWeeklyControl.GetRank((LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT result) =>
			{
				switch (result)
				{
					case LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT.Ok:
						this.SetStateDailyRank(sceneType);
						break;

					case LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT.Expire:
					case LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT.Network:
					case LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT.Server:
					case LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT.Except:
						break;
				}
			});
		}

		// 리그 일간 랭킹.
		private void SetStateDailyRank(SceneControl.SCENE_TYPE sceneType)
		{
			this.SetState((long)STATE.LeagueDailyRank);

			// Daily rank refresh follows the weekly one; only Ok continues to the reversal check.
			LeagueDailyControl.GetRank((LeagueDailyControl.LEAGUE_GET_RANK_RESULT result) =>
			{
				switch (result)
				{
					case LeagueDailyControl.LEAGUE_GET_RANK_RESULT.Ok:
						this.SetStateRankingReversal(sceneType);
						break;

					case LeagueDailyControl.LEAGUE_GET_RANK_RESULT.Expire:
					case LeagueDailyControl.LEAGUE_GET_RANK_RESULT.Network:
					case LeagueDailyControl.LEAGUE_GET_RANK_RESULT.Server:
					case LeagueDailyControl.LEAGUE_GET_RANK_RESULT.Except:
						break;
				}
			});
		}

		/// <summary>
		/// Builds a row for the reversal popup; a null ranking gives default params, and since
		/// isNumberScore is fixed true the score is always the formatted number.
		/// </summary>
		private RankingObject.Params GetRankingReversalViewData(LeagueWeeklyControl.Ranking ranking)
		{
			RankingObject.Params rankingParams = new RankingObject.Params();
			if (null != ranking) {
				bool isNumberScore = true; // 숫자로 표시
				rankingParams.isMe = ranking.IsMe;
				rankingParams.rank = (int)ranking.Rank;
				rankingParams.emblemPath = ViewControl.ToEmblemPath(ranking.EmblemGroupCode);
				rankingParams.profilePath = ViewControl.ToProfilePath(ranking.ProfileArtistCode);
				rankingParams.isMark = ranking.IsSuper;
				rankingParams.nickname = ranking.Name;
				rankingParams.isNumberScore = isNumberScore;
				rankingParams.score = isNumberScore ? ranking.Score.ToCommaSeparatedString() : LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_SCORE_EMPTY);
				rankingParams.cardParams = ViewControl.GetCardViewData(CardControl.SIZE.Small, ranking.CardItem, null);
			}
			return rankingParams;
		}

		private void SetStateRankingReversal(SceneControl.SCENE_TYPE sceneType)
		{
			this.SetState((long)STATE.LeagueRankingReversal);

			LeagueWeeklyControl.Ranking curRanking = LeagueWeeklyControl.MyRanking;
			LeagueWeeklyControl.Ranking upperRanking = null;
			// 주간 랭킹에서 상승하면.
			if (null != curRanking && null != PrevRanking && curRanking.Rank < PrevRanking.Rank) {
				// The popup's second row is the entry read from RankingList at index current rank
				// plus one.
				upperRanking = LeagueWeeklyControl.RankingList[(int)curRanking.Rank + 1];
			}
			// Overtaking popup only after the tutorial; otherwise or without a rise the scene
			// moves on directly.
			if (null != upperRanking && TutorialControl.IsCompleted) {
				// 추월 연출 팝업.
				List<WWWFile.DownloadPath> pathList = new List<WWWFile.DownloadPath>();
				curRanking.ExtractPath(pathList);
				upperRanking.ExtractPath(pathList);
				AssetControl.PreloadTexture(pathList, () =>
				{
					LoadingIndicator.Complete();

					RankingReversalPopup.Params arg = new RankingReversalPopup.Params();
					arg.icon = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_REVERSAL_ICON);
					arg.title = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_REVERSAL_TITLE);
					arg.btnOkText = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RANKING_REVERSAL_OK);
					arg.myRankingParams = this.GetRankingReversalViewData(curRanking);
					arg.highRankingParams = this.GetRankingReversalViewData(upperRanking);
					Popup.Open("Popup_Ranking_Reversal", arg, (Popup pop, Popup.Result btn) =>
					{
						this.SetStateNextScene(sceneType);
					});
				});
			}
			else {
				this.SetStateNextScene(sceneType);
			}
		}

		private void SetStateNextScene(SceneControl.SCENE_TYPE sceneType)
		{
			this.SetState((long)STATE.NextScene);

			// When hidden games are enabled and one is returned, it is selected, play mode
			// switches, and the in-game loading scene opens after a 2 second black fade instead of
			// the requested scene.
			if (HiddenGameControl.IsEnabled) {
				GameControl.SelectedHiddenGame = HiddenGameControl.GetHiddenGame();
				if (null != GameControl.SelectedHiddenGame) {
					GameControl.PlayMode = GameControl.PLAYMODE_TYPE.HiddenGame;

					Fade.Out(Color.black, 2f, () =>
					{
						this.SetStateOpenScene(SceneControl.SCENE_TYPE.IngameLoading);
					});
					return;
				}
			}

			// Clears any previous hidden game selection before opening the lobby or music
			// selection.
			GameControl.SelectedHiddenGame = null;
			LoadingIndicator.Active();
			this.SetStateOpenScene(sceneType);
		}

		/// <summary>
		/// Lets other code check whether the automatic result chain has finished.
		/// </summary>
		public bool isStateComplete()
		{
			return this.State == (long)STATE.Complete;
		}

		protected override void OnClose()
		{
			// 보상받은 재화 들이 배경으로 날라갈 때 배경이 짤림 -> 가비지 컬렉션으로 메모리 해제, DestroyCache()함수보다 먼저 호출되서 근본적 원인해결은 아님
			// 일반 gc호출에서는 비프 현상 발생하여 강제 gc호출로 변경
			SceneControl.IsUpdateGC = true;
		}

		protected override void OnUpdate()
		{
			// 화면이 꺼지지 않음.
			SleepTimeoutWrapper.SetSystemSetting();
		}

		protected override void OnBack()
		{
			// Back is ignored while the Block overlay is up, which lasts until SetStateCompete;
			// after that it behaves like Next.
			if (this.MainView.Block.gameObject.activeSelf) {
				return;
			}
			this.OnNext();
		}

		private void OnCard()
		{
			SoundFx.Play(AssetControl.SOUND_SELECT);

			this.MainView.ShowCardList();
		}

		private void OnNote()
		{
			SoundFx.Play(AssetControl.SOUND_SELECT);

			this.MainView.ShowNoteCount();
		}

		private void OnMenu()
		{
			SoundFx.Play(AssetControl.SOUND_SELECT);

			this.SetStateLeagueWeeklyRank(SceneControl.SCENE_TYPE.Lobby);
		}

		private void OnNext()
		{
			SoundFx.Play(AssetControl.SOUND_SELECT);

			this.SetStateLeagueWeeklyRank(SceneControl.SCENE_TYPE.SelectMusic);
		}

		private void OnWeChat()
		{
			SoundFx.Play(AssetControl.SOUND_SELECT);
			this.ToShare(PluginBridge.SHARE_TYPE.PTSHARE_WECHAT);
		}

		private void OnFriends()
		{
			this.ToShare(PluginBridge.SHARE_TYPE.PTSHARE_FRIENDS);
		}

		/// <summary>
		/// Shares only when both the music and results exist, sending the music name and total
		/// score in that order.
		/// </summary>
		private void ToShare(PluginBridge.SHARE_TYPE type)
		{
			if ((null == GameControl.SelectedMusic) || (null == GameControl.ResultsInstance)) {
				return;
			}

			List<string> shareValues = new List<string>();
			shareValues.Add(GameControl.SelectedMusic.MusicName);
			shareValues.Add(GameControl.ResultsInstance.TotalScore.ToString());
			PluginBridge.ToShare(type, PluginBridge.SHARE_PAGE.START_CARD, shareValues);
		}

		private void ResultUpdateData(UIDraggableCircularPanel.OnEventUpdateDataParam e)
		{
			// offsetIndex is the data index into card scores and ScoreAnims, while
			// controlOriginalArrayIndex picks the view object that shows it.
			int listArrayIdx = e.offsetIndex;

			GameControl.Results gameResult = GameControl.ResultsInstance;
			List<GameControl.CardScore> cardScores = gameResult.CardScoresWithScore;
			// The first entry is the top score; every row is drawn relative to it and only row 0
			// is marked top.
			long maxScore = cardScores[0].Score; // 반드시 순위로 정렬되어 있다.
			bool isTop = listArrayIdx == 0;

			float scoreAnimProgress = this.ScoreAnims[listArrayIdx].Progress;

			ResultObject dest = this.MainView.ResultObjectList[e.controlOriginalArrayIndex]; // 뒤집혀 있을수 있기 때문에 컨트롤 배열을 참조한다. 최초 표시시에는 정상.
			dest.Refresh(ViewControl.GetResultViewData(cardScores[listArrayIdx], maxScore, isTop, scoreAnimProgress, dest.GetSharedParam()));
		}

		/// <summary>
		/// Linear scan of the achieved star types; returns false when results or its list is null
		/// or empty.
		/// </summary>
		private bool FindStarAchieveType(StarAchieveType type)
		{
			GameControl.Results results = GameControl.ResultsInstance;

			if (null != results && null != results.StarTypes && 0 < results.StarTypes.Count) {
				for (int iStarType = 0; iStarType < results.StarTypes.Count; iStarType++) {
					if (type == results.StarTypes[iStarType]) {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Builds the score panel data: star count, difficulty, and one text line per star
		/// condition for the selected difficulty.
		/// </summary>
		private ResultScore.Params GetResultScoreViewData()
		{
			GameControl.Results results = GameControl.ResultsInstance;
			MusicControl.Data musicData = GameControl.SelectedMusic;

			ResultScore.Params retParams = new ResultScore.Params();
			retParams.starCount = results.StarCount;
			retParams.difficult = (int)GameControl.SelectedDifficult;

			List<MusicControl.Data.StarAcquireData> conditionList = new List<MusicControl.Data.StarAcquireData>();
			List<MusicControl.Data.StarAcquireData> elseConditionList = new List<MusicControl.Data.StarAcquireData>();
			MusicControl.Data.StarAcquireData[] starDatas = musicData.GetStarDatas(GameControl.SelectedDifficult);

			// Achieved conditions are collected first and the rest after, each keeping its
			// original order; e.g. CLEAR, COMBO 500, MISS 0 with COMBO achieved becomes COMBO,
			// CLEAR, MISS.
			if (null != starDatas && 0 < starDatas.Length) {
				int starDatasCount = starDatas.Length;
				for (int iStarData = 0; iStarData < starDatasCount; iStarData++) {
					MusicControl.Data.StarAcquireData starData = starDatas[iStarData];
					if (this.FindStarAchieveType(starData.Condition)) {
						conditionList.Add(starData);
					}
					else {
						elseConditionList.Add(starData);
					}
				}
			}

			conditionList.AddRange(elseConditionList);
			string[] listArray = new string[conditionList.Count];
			for (int iCondition = 0; iCondition < conditionList.Count; iCondition++) {
				MusicControl.Data.StarAcquireData starCondition = conditionList[iCondition];
				// A condition type without a case leaves a null entry in the text array.
				switch (starCondition.Condition) {
					case StarAchieveType.CLEAR:
						listArray[iCondition] = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_CLEAR);
						break;
					case StarAchieveType.COMBO:
						listArray[iCondition] = string.Format(LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_COMBO), starCondition.Value.ToCommaSeparatedString());
						break;
					case StarAchieveType.SCORE:
						listArray[iCondition] = string.Format(LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_SCORE), starCondition.Value.ToCommaSeparatedString());
						break;
					case StarAchieveType.SPERFECT:
						listArray[iCondition] = string.Format(LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_SPERFECT), starCondition.Value.ToCommaSeparatedString());
						break;
					case StarAchieveType.PERFECT:
						listArray[iCondition] = string.Format(LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_PERFECT), starCondition.Value.ToCommaSeparatedString());
						break;
					case StarAchieveType.GOOD:
						listArray[iCondition] = string.Format(LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_GOOD), starCondition.Value.ToCommaSeparatedString());
						break;
					case StarAchieveType.MISS:
						// A MISS value above 0 shows the limit; 0 or less shows the no-miss text.
						if (0 < starCondition.Value) {
							listArray[iCondition] = string.Format(LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_MISS), starCondition.Value.ToCommaSeparatedString());
						}
						else {
							listArray[iCondition] = LocaleControl.GetString(LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_NOMISS);
						}
						break;
				}
			}

			retParams.text = listArray;
			return retParams;
		}

		/// <summary>
		/// Per-card count-up timing: AnimTime is set from the score share, Progress is read by the
		/// list cells, and IsPlaying starts true and turns false once Progress reaches 1.
		/// </summary>
		private class ScoreAnim
		{
			public float AnimTime;
			public float Progress;
			public bool IsPlaying;

			public ScoreAnim()
			{
				this.AnimTime = 0f;
				this.Progress = 0f;
				this.IsPlaying = true;
			}
		}
	}
}
