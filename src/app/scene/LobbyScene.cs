/*
 * Drives the lobby screen. When it opens it wires the view's buttons, starts a news download and
 * runs a chain of states, each finished by a popup or server callback that calls the next one. The
 * chain waits for star selection during the tutorial, then for the view hierarchy and the news
 * pages. It then loads messages and, based on pending league rewards, attendance and missions,
 * shows reward, attendance, daily mission and purchase popups before it fills the daily and weekly
 * ranking panels. The flags isSelectStarDone and isDoneNews link the asynchronous callbacks to the
 * StateTask checks, while OnUpdate keeps badges and league countdowns current and the button
 * handlers open other scenes or popups.
 */
using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control.external;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;
using sdkplugin;
using UnityEngine;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Scene subclass whose STATE values are passed to SetState as ints; each SetStateXxx method
    /// enters one value and starts the work that leads to the next step.
    /// </summary>
    public class LobbyScene : Scene
    {
        /// <summary>
        /// Steps of the lobby opening sequence, roughly in the order the main path reaches them;
        /// the Message step branches, so a given run may skip several of them.
        /// </summary>
        public enum STATE
        {
            WaitForSelectStar,
            Wait,
            WaitDone,
            Message,
            League_Weekly_Reward,
            League_Weekly_Reward_Ranking,
            League_Weekly_Reward_Result,
            League_Weekly_Reward_Receipt,
            League_Weekly_Rank,
            League_Daily_Reward,
            League_Daily_Reward_Result,
            League_Daily_Reward_Receipt,
            League_Daily_Rank,
            AttendancePopup,
            DailyMissionPopup,
            PurchasePopup,
            LeagueDone,
        }

        /// <summary>
        /// Starts true so the WaitForSelectStar task can move on at once when no star selection
        /// popup is needed; it is set false only while that popup is open and back to true by its
        /// close callback.
        /// </summary>
        private bool isSelectStarDone = true;
        /// <summary>
        /// Set true by the PreloadNewsPage callback in CheckNewsStep2; SetStateWait does not
        /// advance to WaitDone until this and MainView.IsDoneHierarchy are both true.
        /// </summary>
        private bool isDoneNews = false;

        /// <summary>
        /// Assigned from the base MainViewComponent in OnOpen; every state and handler below
        /// reaches the view through this property, so it must be set before any of them runs.
        /// </summary>
        public LobbyView MainView { get; private set; }

        /// <summary>
        /// Prepares the view, then starts the news check and the state chain side by side; the
        /// loading indicator raised here stays up until a later step completes it.
        /// </summary>
        protected override void OnOpen()
        {
            BgmPlayer.PlaySingle(AssetControl.BGM_MAIN, true);
            Capabilities.Add("user-info", string.Empty);
            Capabilities.Add("notification", string.Empty);
            Capabilities.Add("floating-btn", string.Empty);

            // The as cast yields null when the component is not a LobbyView, and every MainView
            // access after it would then throw, so this scene's view must be a LobbyView.
            MainView = MainViewComponent as LobbyView;
            // Most handlers ignore the lambda arguments; only GameNews, RankItem and EventGate
            // forward the clicked GameObject.
            MainView.AddEvent((int)LobbyView.EVENT.Inventory, (a, go) => { OnInventory(); });
            MainView.AddEvent((int)LobbyView.EVENT.Shop, (a, go) => { OnShop(); });
            MainView.AddEvent((int)LobbyView.EVENT.Message, (a, go) => { OnMessage(); });
            MainView.AddEvent((int)LobbyView.EVENT.Fandom, (a, go) => { OnFandom(); });
            MainView.AddEvent((int)LobbyView.EVENT.Mission, (a, go) => { OnMission(); });
            MainView.AddEvent((int)LobbyView.EVENT.Next, (a, go) => { OnNext(); });
            MainView.AddEvent((int)LobbyView.EVENT.GameNews, (a, go) => { OnGameNews(go); });
            MainView.AddEvent((int)LobbyView.EVENT.RankItem, (a, go) => { OnRankItem(go); });
            MainView.AddEvent((int)LobbyView.EVENT.EventGate, (a, go) => { OnEvent(go); });

            // Badges start from the controls' current flags; OnUpdate keeps them in step
            // afterwards.
            MainView.BtnMessageNewMark.gameObject.SetActive(MessageControl.IsNewMark);
            MainView.BtnMissionNewMark.gameObject.SetActive(MissionControl.IsNewMark);

            // Both rank update events share OnUpdateUserInfo, which refreshes the two ranking
            // panels; OnClose unregisters the same pair so no update reaches a closed scene.
            ObserverMap.Regist((int)ObserverMap.EVENT_UPDATE.USER_RANK, OnUpdateUserInfo);
            ObserverMap.Regist((int)ObserverMap.EVENT_UPDATE.USER_RANK_LEAGUE, OnUpdateUserInfo);

            MainView.PostLoginButtonBase.gameObject.SetActive(false);

            // The operator-only events are hooked up only in this branch, so About, GameExit,
            // MoreGame and opeHelp have no handlers when IsOperator is false and the menu is
            // hidden.
            if (AnySdkControl.IsOperator)
            {
                MainView.OpMenu.SetActive(true);
                MainView.AddEvent((int)LobbyView.EVENT.About, (a, go) => { OnAbout(); });
                MainView.AddEvent((int)LobbyView.EVENT.GameExit, (a, go) => { OnExitGame(); });
                MainView.AddEvent((int)LobbyView.EVENT.MoreGame, (a, go) => { OnMoreGame(); });
                MainView.AddEvent((int)LobbyView.EVENT.opeHelp, (a, go) => { OnHelp(); });
            }
            else
            {
                MainView.OpMenu.SetActive(false);
            }

            MainView.BtnInventoryText.text = LocaleControl.GetString(30204001);
            MainView.BtnShopText.text = LocaleControl.GetString(30204002);
            MainView.BtnMessageText.text = LocaleControl.GetString(30204003);
            MainView.BtnFandomText.text = LocaleControl.GetString(30204004);
            MainView.BtnMissionText.text = LocaleControl.GetString(30204005);

            MainView.BtnNext.Text = LocaleControl.GetString(30103001);
            MainView.EventBtn.SetActive(PromotionControl.IsEvent);

            // The indicator goes up before the fade closes and is completed later by whichever
            // step first needs the screen, such as the star selection popup or WaitDone.
            LoadingIndicator.Active();
            Fade.Close();

            // News loading runs alongside the state chain; the chain only sees its completion
            // through isDoneNews in the Wait state.
            CheckNewsStep1();
            SetStateWaitForSelectStar();
        }

        /// <summary>
        /// Downloads fresh news data only when NewsControl reports an update for the current server
        /// time, and in both branches continues to CheckNewsStep2, either from the update callback
        /// or directly.
        /// </summary>
        private void CheckNewsStep1()
        {
            // Cleared here so the Wait state cannot see a true value left from an earlier round
            // before this round of news loading ends.
            this.isDoneNews = false;

            DateTime serverNow = TimeControl.CurrentTime;
            if (NewsControl.CheckForUpdate(serverNow) == true)
            {
                // The current UTC time in milliseconds goes into both URL templates as a format
                // argument next to the CDN address and channel number; the local download and
                // version paths use only the channel number.
                long ms = TimeExtension.DateTimeToUnixTimeMs(DateTime.UtcNow);
                string path            = string.Format(AssetControl.PATH_URL_ASSET_NEWS, AssetControl.CdnAddress, LoginControl.ChannelIdNumber, ms);
                string downPath        = string.Format(AssetControl.PATH_FILE_ASSET_NEWS, LoginControl.ChannelIdNumber);
                string verPath         = string.Format(AssetControl.PATH_URL_ASSET_NEWS_VER, AssetControl.CdnAddress, LoginControl.ChannelIdNumber, ms);
                string savePathExt     = WWWFile.MakeVersionPath(downPath);

                // CheckNewsStep2 runs only from this completion callback, so isDoneNews stays
                // false and the Wait state holds until Update calls it.
                NewsControl.Update(verPath, savePathExt, path, downPath, false, false, () =>
                {
                    this.CheckNewsStep2();
                });
            }
            else
            {
                this.CheckNewsStep2();
            }
        }

        /// <summary>
        /// Rebuilds the display list before preloading, so SetStateWaitDone later reads entries
        /// that match the downloaded news data.
        /// </summary>
        private void CheckNewsStep2()
        {
            NewsControl.UpdateDisplayList();
            NewsControl.PreloadNewsPage(2, () =>
            {
                this.isDoneNews = true;
            });
        }

        /// <summary>
        /// Shows the star selection popup only when the tutorial is unfinished and at step None or
        /// NoSelectedStar; every other case goes straight to SetStateWait.
        /// </summary>
        private void SetStateWaitForSelectStar()
        {
            SetState((int)STATE.WaitForSelectStar);
            {
                if (TutorialControl.IsCompleted == false)
                {
                    // The back button is disabled for any unfinished tutorial, including the steps
                    // that skip the selection popup.
                    SceneControl.IsEnableBackButton = false;

                    if (TutorialControl.Step == TutorialStep.None ||
                        TutorialControl.Step == TutorialStep.NoSelectedStar)
                    {
                        // The opening indicator is completed so it does not cover the selection
                        // popup, and isSelectStarDone is cleared before the popup opens so the
                        // state task below waits for it.
                        LoadingIndicator.Complete();
                        this.isSelectStarDone = false;

                        if (TutorialControl.Step == TutorialStep.None)
                        {
                            // Synchronize runs only at step None; at NoSelectedStar it is skipped.
                            TutorialControl.Synchronize();
                        }

                        // On close the flag is set, and the tutorial mask is shown and taken out
                        // of pause when GamePanels.Instance and its mask exist; Unity's implicit
                        // bool on objects makes both checks false for null or destroyed objects.
                        EditPopup.OpenSelectStarPopup(false, null, (pop, btn) =>
                        {
                            this.isSelectStarDone = true;
                            GamePanels panel = GamePanels.Instance;
                            if (panel)
                            {
                                CKTutorialMask mask = panel.tutorialMask;
                                if (mask)
                                {
                                    mask.gameObject.SetActive(true);
                                    if (mask.pause)
                                    {
                                        mask.setPauseState(false);
                                    }
                                }
                            }
                        });

                        // This task checks isSelectStarDone and moves to SetStateWait only after
                        // the popup's close callback has set it.
                        StateTask(() =>
                        {
                            if (this.isSelectStarDone == true)
                            {
                                this.SetStateWait();
                            }
                        });
                    }
                    else
                    {
                        SetStateWait();
                    }
                }
                else
                {
                    SetStateWait();
                }
            }
        }

        /// <summary>
        /// Waits until the view hierarchy is built and the news pages are preloaded; the two finish
        /// independently, so either may come first.
        /// </summary>
        private void SetStateWait()
        {
            SetState((int)STATE.Wait);
            {
                StateTask(() =>
                {
                    if (MainView.IsDoneHierarchy && this.isDoneNews)
                    {
                        SetStateWaitDone();
                    }
                });
            }
        }

        /// <summary>
        /// Turns each displayed news entry into an ImageNews panel entry, then completes the
        /// indicator and moves on to the message request, which raises it again.
        /// </summary>
        private void SetStateWaitDone()
        {
            SetState((int)STATE.WaitDone);
            {
                // A new list replaces any earlier contents; SetStateLeagueDone later appends the
                // ranking entries, so news panels always come before them.
                MainView.groupView.ParamsList = new List<GroupPanelView.Params>();
                for (int i = 0; i < NewsControl.DisplayList.Count; ++i)
                {
                    NewsControl.Data data = NewsControl.DisplayList[i];

                    GroupPanelView.Params param = new GroupPanelView.Params();
                    param.newsType = InfoDisplayObject.NewsType.ImageNews;
                    param.newsParams = new GameNewsObject.Params();
                    // ids holds the index into NewsControl.DisplayList; OnGameNews reads it back
                    // through GetNewsId to find the tapped entry, so the display list must keep
                    // this order while the lobby is shown.
                    param.newsParams.ids = i;
                    param.newsParams.path = data.ImageDownloadPath;
                    param.newsParams.loadingText = LocaleControl.GetString(30103004);
                    MainView.groupView.ParamsList.Add(param);
                }

                LoadingIndicator.Complete();

                SetStateMessage();
            }
        }

        /// <summary>
        /// Reloads the message list and picks the next step from the result; only Ok is handled,
        /// and no other result leads to a next state.
        /// </summary>
        private void SetStateMessage()
        {
            SetState((int)STATE.Message);
            {
                LoadingIndicator.Active();

                MessageControl.GetMessageList(true, delegate(MessageControl.GET_MESSAGE_LIST_RESULT result)
                {
                    LoadingIndicator.Complete();

                    switch (result)
                    {
                        case MessageControl.GET_MESSAGE_LIST_RESULT.Ok:
                            // With the tutorial complete the order is weekly reward, then daily
                            // reward, then attendance, then daily mission; for example a user with
                            // only a daily reward who has not attended today still enters the
                            // daily reward flow first. During the tutorial all of these are
                            // skipped and the ranking panels are built directly.
                            if (TutorialControl.IsCompleted == true)
                            {
                                if (LeagueWeeklyControl.IsReward == true)
                                {
                                    SetStateLeagueWeeklyReward();
                                }
                                else if (LeagueDailyControl.IsReward == true)
                                {
                                    SetStateLeagueDailyReward();
                                }
                                else if (AttendanceSystemControl.AttendedToday == false)
                                {
                                    SetStateAttendancePopup();
                                }
                                else
                                {
                                    SetStateDailyMissionPopup();
                                }
                            }
                            else
                            {
                                SetStateLeagueDone();
                            }
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// Requests the weekly reward. Ok leads to the ranking popup, and each of the three refusal
        /// results shows its notice and then continues with the daily reward request, so a refused
        /// weekly reward never blocks the daily one.
        /// </summary>
        private void SetStateLeagueWeeklyReward()
        {
            SetState((int)STATE.League_Weekly_Reward);
            {
                // Each server step raises the indicator before its request and completes it first
                // thing in the callback, before any popup opens.
                LoadingIndicator.Active();
                LeagueWeeklyControl.GetReward(delegate(LeagueWeeklyControl.LEAGUE_GET_REWARD_RESULT result, LeagueWeeklyControl.Reward reward)
                    {
                        LoadingIndicator.Complete();

                        switch (result)
                        {
                            case LeagueWeeklyControl.LEAGUE_GET_REWARD_RESULT.Ok:
                                SetStateLeagueWeeklyRewardRanking(reward);
                                break;
                            case LeagueWeeklyControl.LEAGUE_GET_REWARD_RESULT.NotRewardTiming:
                                Except_NotRewardTiming(delegate()
                                    {
                                        SetStateLeagueDailyReward();
                                    });
                                break;
                            case LeagueWeeklyControl.LEAGUE_GET_REWARD_RESULT.RewardPeriodOver:
                                Except_RewardPeriodOver(delegate()
                                    {
                                        SetStateLeagueDailyReward();
                                    });
                                break;
                            case LeagueWeeklyControl.LEAGUE_GET_REWARD_RESULT.HaveReward:
                                Except_HaveReward(delegate()
                                    {
                                        SetStateLeagueDailyReward();
                                    });
                                break;
                        }
                    });
            }
        }

        /// <summary>
        /// Preloads every texture the reward rankings refer to, then shows the weekly ranking
        /// popup; closing it with any button leads to the result step.
        /// </summary>
        private void SetStateLeagueWeeklyRewardRanking(LeagueWeeklyControl.Reward reward)
        {
            SetState((int)STATE.League_Weekly_Reward_Ranking);
            {
                // 이미지 프로로드.
                List<WWWFile.DownloadPath> loadinglist = new List<WWWFile.DownloadPath>();
                for (int i = 0; i < reward.RankingList.Count; ++i)
                {
                    LeagueWeeklyControl.RewardRanking ranking = reward.RankingList[i];
                    // ExtractPath adds this ranking's texture paths to the shared list, which is
                    // preloaded in one batch.
                    ranking.ExtractPath(loadinglist);
                }

                LoadingIndicator.Active();
                AssetControl.PreloadTexture(loadinglist, delegate()
                    {
                        LoadingIndicator.Complete();

                        #region 팝업에 들어갈 정보.
                        WeeklyLeagueRankingPopup.Params param = new WeeklyLeagueRankingPopup.Params();
                        {
                            param.icon = LocaleControl.GetString(100301001);
                            param.title = LocaleControl.GetString(30112001);
                            param.btnOkText = LocaleControl.GetString(100304001);
                            param.useBtnX = true;
                            param.leagueTrophy = LeagueWeeklyControl.LargeTrophy;
                            param.leagueClass = LeagueWeeklyControl.ClassName;
                            param.promote = LeagueWeeklyControl.Promote;
                            param.degrade = LeagueWeeklyControl.Degrade;

                            // One RankingObject.Params per ranking entry, in the same order as
                            // reward.RankingList.
                            int n = reward.RankingList.Count;
                            param.rankingParams = new RankingObject.Params[n];
                            for (int i = 0; i < n; ++i)
                            {
                                LeagueWeeklyControl.RewardRanking ranking = reward.RankingList[i];
                                param.rankingParams[i] = ViewControl.GetLeagueRankingObjectViewData(ranking, null);
                            }
                        }
                        #endregion

                        Popup.Open("Popup_Weekly_League_Ranking", param, delegate(Popup pop, Popup.Result btn)
                        {
                            SetStateLeagueWeeklyRewardResult(reward);
                        });
                    });
            }
        }

        /// <summary>
        /// Preloads the user's profile texture, then shows a promotion or demotion popup only when
        /// the league class changed; with an unchanged class it goes straight to the reward
        /// receipt.
        /// </summary>
        private void SetStateLeagueWeeklyRewardResult(LeagueWeeklyControl.Reward reward)
        {
            SetState((int)STATE.League_Weekly_Reward_Result);
            {
                ArtistControl.Data artist = UserControl.ProfileArtist;
                // Without a profile artist, code -1 is passed to ToProfilePath.
                TexturePath profilePath = ViewControl.ToProfilePath((artist != null) ? artist.Code : (short)(-1));

                List<WWWFile.DownloadPath> loadinglist = new List<WWWFile.DownloadPath>();
                loadinglist.Add(profilePath);

                LoadingIndicator.Active();
                AssetControl.PreloadTexture(loadinglist, delegate()
                    {
                        LoadingIndicator.Complete();

                        if (reward.LeagueClass != reward.UpdateClass)
                        {
                            CKLeagueResultPopup.Params param = new CKLeagueResultPopup.Params();
                            // This starting PROMOTE value is overwritten below by the class
                            // comparison.
                            param.State = CKLeagueResultPopup.Params.STATE.PROMOTE;
                            param.icon = LocaleControl.GetString(100301001);
                            param.title = LocaleControl.GetString(30112001);
                            param.btnOkText = LocaleControl.GetString(100304001);
                            param.profilePath = profilePath;

                            LeagueWeeklyControl.RewardRanking myRanking = reward.MyRanking;
                            param.isMark = myRanking.IsSuper;
                            param.nickname = myRanking.Name;
                            // MyRanking.Rank is zero-based, so rank 0 is shown as 1.
                            param.rank = myRanking.Rank + 1;

                            // The storage lookups by class code supply the locale keys for the
                            // class names; both results are used without a null check, so both
                            // class codes must exist in the storage.
                            LeagueWeeklyInfoData currentClass = Storage<short, LeagueWeeklyInfoData>.Find((short)reward.LeagueClass);
                            param.currentPath = LeagueWeeklyControl.FindTrophy(LeagueWeeklyControl.TROPHY_TYPE.Large, (short)reward.LeagueClass);
                            param.currentText = LocaleControl.GetString(currentClass.className);

                            LeagueWeeklyInfoData updateClass = Storage<short, LeagueWeeklyInfoData>.Find((short)reward.UpdateClass);
                            // A higher class number than before counts as promotion: with
                            // LeagueClass 2, an UpdateClass of 3 fills the promote fields, while
                            // an UpdateClass of 1 fills the degrade fields.
                            if (reward.LeagueClass < reward.UpdateClass) // 승급
                            {
                                param.State = CKLeagueResultPopup.Params.STATE.PROMOTE;
                                param.promotePath = LeagueWeeklyControl.FindTrophy(LeagueWeeklyControl.TROPHY_TYPE.Large, (short)reward.UpdateClass);
                                param.promoteText = LocaleControl.GetString(updateClass.className);
                            }
                            else // 강등
                            {
                                param.State = CKLeagueResultPopup.Params.STATE.DEGRADE;
                                param.degradePath = LeagueWeeklyControl.FindTrophy(LeagueWeeklyControl.TROPHY_TYPE.Large, (short)reward.UpdateClass);
                                param.degradeText = LocaleControl.GetString(updateClass.className);
                            }

                            Popup.Open("CKPopupLeagueResult", param, delegate(Popup pop, Popup.Result btn)
                            {
                                League_Weekly_Reward_Receipt(reward);
                            });
                        }
                        else
                        {
                            League_Weekly_Reward_Receipt(reward);
                        }
                    });
            }
        }

        /// <summary>
        /// Hands the weekly rewards to ProvideControl and opens its popup; Clear comes first so
        /// entries from an earlier provide are not shown again. This step does not call SetState,
        /// so the state stays League_Weekly_Reward_Result until the daily reward step starts.
        /// </summary>
        private void League_Weekly_Reward_Receipt(LeagueWeeklyControl.Reward reward)
        {
            ProvideControl.Clear();
            ProvideControl.AddRewards(reward.ProvideList, string.Empty);

            string icon = LocaleControl.GetString(100501001);
            string title = LocaleControl.GetString(100502001);
            string btnOkText = LocaleControl.GetString(100504001);
            // The close callback starts the daily reward request with no condition, so after a
            // weekly receipt the daily reward is always checked.
            ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, icon, title, btnOkText, null));
            ProvideControl.Open(delegate()
                {
                    SetStateLeagueDailyReward();
                },
                string.Empty);
        }

        /// <summary>
        /// Daily counterpart of the weekly reward request; its refusals show the same notices but
        /// then go to SetStateLeagueDailyReward_Final instead of the result step.
        /// </summary>
        private void SetStateLeagueDailyReward()
        {
            SetState((int)STATE.League_Daily_Reward);
            {
                LoadingIndicator.Active();
                LeagueDailyControl.GetReward(delegate(LeagueDailyControl.LEAGUE_GET_REWARD_RESULT result, LeagueDailyControl.Reward reward)
                    {
                        LoadingIndicator.Complete();

                        switch (result)
                        {
                            case LeagueDailyControl.LEAGUE_GET_REWARD_RESULT.Ok:
                                SetStateLeagueDailyRewardResult(reward);
                                break;
                            case LeagueDailyControl.LEAGUE_GET_REWARD_RESULT.NotRewardTiming:
                                Except_NotRewardTiming(delegate()
                                    {
                                        SetStateLeagueDailyReward_Final();
                                    });
                                break;
                            case LeagueDailyControl.LEAGUE_GET_REWARD_RESULT.RewardPeriodOver:
                                Except_RewardPeriodOver(delegate()
                                    {
                                        SetStateLeagueDailyReward_Final();
                                    });
                                break;
                            case LeagueDailyControl.LEAGUE_GET_REWARD_RESULT.HaveReward:
                                Except_HaveReward(delegate()
                                    {
                                        SetStateLeagueDailyReward_Final();
                                    });
                                break;
                        }
                    });
            }
        }

        private void SetStateLeagueDailyRewardResult(LeagueDailyControl.Reward reward)
        {
            SetState((int)STATE.League_Daily_Reward_Result);
            {
                ArtistControl.Data artist = UserControl.ProfileArtist;
                TexturePath profile = ViewControl.ToProfilePath((artist != null) ? artist.Code : (short)(-1));
                // Only ranks below 3 get the result popup. The rank is zero-based, so it is
                // shifted for display as in the weekly flow: 0 becomes 1st.
                if (reward.Rank < 3)
                {
                    DailyLeagueResultPopup.Params param = new DailyLeagueResultPopup.Params();
                    param.icon = LocaleControl.GetString(100301001);
                    param.title = LocaleControl.GetString(30112002);
                    param.btnOkText = LocaleControl.GetString(100304001);
                    param.profilePath = profile;
                    // The daily popup takes the marker and nickname from the current user, while
                    // the weekly result popup takes them from MyRanking.
                    param.isMark = UserControl.IsSuper;
                    param.nickname = UserControl.Nickname;
                    param.rank = reward.Rank + 1;

                    Popup.Open("Popup_Daily_League_Result", param, delegate(Popup pop, Popup.Result btn)
                        {
                            SetStateLeagueDailyRewardReceipt(reward);
                        });
                }
                else
                {
                    SetStateLeagueDailyRewardReceipt(reward);
                }
            }
        }

        /// <summary>
        /// Same provide sequence as the weekly receipt; afterwards it refreshes the weekly rank
        /// when a weekly reward is still flagged, otherwise the daily rank when a daily reward is
        /// flagged, and starts nothing when neither flag is set.
        /// </summary>
        private void SetStateLeagueDailyRewardReceipt(LeagueDailyControl.Reward reward)
        {
            SetState((int)STATE.League_Daily_Reward_Receipt);
            {
                ProvideControl.Clear();
                ProvideControl.AddRewards(reward.ProvideList, string.Empty);

                string icon = LocaleControl.GetString(100501001);
                string title = LocaleControl.GetString(100502001);
                string btnOkText = LocaleControl.GetString(100504001);
                ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, icon, title, btnOkText, null));
                ProvideControl.Open(delegate()
                    {
                        if (LeagueWeeklyControl.IsReward == true)
                        {
                            SetStateLeagueWeeklyRank();
                        }
                        else if (LeagueDailyControl.IsReward == true)
                        {
                            SetStateLeagueDailyRank();
                        }
                    },
                    string.Empty);
            }
        }

        /// <summary>
        /// Same branch as the end of the daily receipt, used after a refused daily reward request.
        /// </summary>
        private void SetStateLeagueDailyReward_Final()
        {
            if (LeagueWeeklyControl.IsReward == true)
            {
                SetStateLeagueWeeklyRank();
            }
            else if (LeagueDailyControl.IsReward == true)
            {
                SetStateLeagueDailyRank();
            }
        }

        /// <summary>
        /// The three Except_ methods differ only in their locale keys; each shows a one-button
        /// notice and, after it closes, runs the callback unless it is null.
        /// </summary>
        private void Except_NotRewardTiming(System.Action callback)
        {
            Popup.Params param = new Popup.Params();
            {
                param.icon = LocaleControl.GetString(121211001);
                param.title = LocaleControl.GetString(121212001);
                param.message = LocaleControl.GetString(121213001);
                param.btnOkText = LocaleControl.GetString(121214001);
            }

            Popup.Open("Popup_Notice_1Btn", param, delegate(Popup pop, Popup.Result btn)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
        }

        private void Except_RewardPeriodOver(System.Action callback)
        {
            Popup.Params param = new Popup.Params();
            {
                param.icon = LocaleControl.GetString(121221001);
                param.title = LocaleControl.GetString(121222001);
                param.message = LocaleControl.GetString(121223001);
                param.btnOkText = LocaleControl.GetString(121224001);
            }

            Popup.Open("Popup_Notice_1Btn", param, delegate(Popup pop, Popup.Result btn)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
        }

        private void Except_HaveReward(System.Action callback)
        {
            Popup.Params param = new Popup.Params();
            {
                param.icon = LocaleControl.GetString(121231001);
                param.title = LocaleControl.GetString(121232001);
                param.message = LocaleControl.GetString(121233001);
                param.btnOkText = LocaleControl.GetString(121234001);
            }

            Popup.Open("Popup_Notice_1Btn", param, delegate(Popup pop, Popup.Result btn)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
        }

        /// <summary>
        /// On Ok the weekly rank refresh leads to the daily rank refresh, and that leads to the
        /// attendance step, so both rankings are reloaded before attendance; other results start no
        /// next step.
        /// </summary>
        private void SetStateLeagueWeeklyRank()
        {
            SetState((int)STATE.League_Weekly_Rank);
            {
                LoadingIndicator.Active();
                LeagueWeeklyControl.GetRank(delegate(LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT result)
                    {
                        LoadingIndicator.Complete();

                        switch (result)
                        {
                            case LeagueWeeklyControl.LEAGUE_GET_RANK_RESULT.Ok:
                                SetStateLeagueDailyRank();
                                break;
                        }
                    });
            }
        }

        private void SetStateLeagueDailyRank()
        {
            SetState((int)STATE.League_Daily_Rank);
            {
                LoadingIndicator.Active();
                LeagueDailyControl.GetRank(delegate(LeagueDailyControl.LEAGUE_GET_RANK_RESULT result)
                    {
                        LoadingIndicator.Complete();

                        switch (result)
                        {
                            case LeagueDailyControl.LEAGUE_GET_RANK_RESULT.Ok:
                                SetStateAttendancePopup();
                                break;
                        }
                    });
            }
        }

        /// <summary>
        /// Reads attendance info from the server. On Ok it shows the attendance popup if the user
        /// has not attended today and then goes to the daily mission step; any other result shows
        /// an error notice whose close calls SystemControl.Reset instead of continuing the chain.
        /// </summary>
        private void SetStateAttendancePopup()
        {
            SetState((int)STATE.AttendancePopup);
            {
                LoadingIndicator.Active();
                AttendanceSystemControl.GetAttendanceInfo(delegate(AttendanceSystemControl.CHECK_ATTENDANCE_RESULT result, List<ProvideControl.Data> list)
                    {
                        LoadingIndicator.Complete();

                        switch (result)
                        {
                            case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.Ok:
                                {
                                    if (AttendanceSystemControl.AttendedToday == false)
                                    {
                                        AttendancePopup.Params param = new AttendancePopup.Params();
                                        param.icon = LocaleControl.GetString(31011001);
                                        param.title = LocaleControl.GetString(31012001);
                                        param.btnOkText = LocaleControl.GetString(31014001);
                                        param.todayAttendance = false;

                                        Popup.Open("Popup_Attendance", param, delegate(Popup pop, Popup.Result btn)
                                            {
                                                SetStateDailyMissionPopup();
                                            });
                                    }
                                    else
                                    {
                                        SetStateDailyMissionPopup();
                                    }
                                }
                                break;
                            default:
                                {
                                    Popup.Params param = new Popup.Params();
                                    {
                                        param.icon = LocaleControl.GetString(31051001);
                                        param.title = LocaleControl.GetString(31052001);
                                        param.message = LocaleControl.GetString(31053001);
                                        param.btnOkText = LocaleControl.GetString(31054001);
                                    }

                                    Popup.Open("Popup_Notice_1Btn", param, delegate(Popup pop, Popup.Result btn)
                                        {
                                            SystemControl.Reset();
                                        });
                                }
                                break;
                        }
                    });
            }
        }

        /// <summary>
        /// Shows the daily mission popup at most once per day by comparing the last confirm time
        /// with today's midnight: a confirm at 23:00 yesterday is earlier than today 00:00, so the
        /// popup opens, while a confirm at 08:00 today is not, so it is skipped.
        /// </summary>
        private void SetStateDailyMissionPopup()
        {
            SetState((int)STATE.DailyMissionPopup);
            {
                DateTime openDateTime = MissionControl.LastConfirmTime;
                DateTime dailyDateTime = TimeControl.CurrentTime.Date;
                if (dailyDateTime > openDateTime)
                {
                    Popup.Params param = new Popup.Params();
                    param.icon = LocaleControl.GetString(32011001);
                    param.title = LocaleControl.GetString(32012001);
                    param.btnOkText = LocaleControl.GetString(32014001);

                    Popup.Open("Popup_Daily_Mission", param, delegate(Popup pop, Popup.Result btn)
                        {
                            // Closing the popup clears the badge in both the view and
                            // MissionControl, so OnUpdate does not turn it back on.
                            MainView.BtnMissionNewMark.gameObject.SetActive(false);
                            MissionControl.IsNewMark = false;

                            SetStatePurchasePopup();
                        });
                }
                else
                {
                    SetStatePurchasePopup();
                }
            }
        }

        /// <summary>
        /// Entered after the daily missions popup.
        /// </summary>
        private void SetStatePurchasePopup()
        {
            SetState((int)STATE.PurchasePopup);
            {
                // Looks up a purchase prompt for the lobby scene type; null means none applies and
                // the chain goes straight to the ranking panels.
                PurchasePopupControl.Data popupData = PurchasePopupControl.FindBySceneType(PurchasePopupControl.UseSceneType.LOBBY);
                if (popupData == null)
                {
                    LoadingIndicator.Complete();

                    SetStateLeagueDone();
                }
                else
                {
                    PurchaseInductionPopup.Params param = new PurchaseInductionPopup.Params();
                    param.data = popupData;

                    Popup.Open("Popup_PurchaseInduction", param, delegate(Popup pop, Popup.Result btn)
                        {
                            // The confirm time is stored only after the popup closes, as the
                            // current server time in milliseconds.
                            PurchasePopupControl.SetPurchasePopupConfirmTimeMs(PurchasePopupControl.UseSceneType.LOBBY, TimeControl.CurrentTimeMs);

                            SetStateLeagueDone();
                        });
                }
            }
        }

        /// <summary>
        /// Final opening step: appends the daily and then the weekly ranking entries after the news
        /// entries, initialises the view, and hooks both ranking panels to the tap and data update
        /// handlers.
        /// </summary>
        private void SetStateLeagueDone()
        {
            SetState((int)STATE.LeagueDone);
            {
                LoadingIndicator.Active();

                {
                    // 일간 랭킹.
                    GroupPanelView.Params param = new GroupPanelView.Params();
                    param.newsType = InfoDisplayObject.NewsType.DailyRank;
                    param.rankParams = new RankingPanel.Params();
                    param.rankParams.rankingType = RankingPanel.RANKING_TYPE.Daily;
                    param.rankParams.titleText = LeagueDailyControl.TitleText;
                    // Each panel holds exactly three reward slots; if GetRewardDatas returns two
                    // entries, slot 2 stays null, and any entries past the third are ignored.
                    param.rankParams.rewardData = new RankingPanel.RewardData[3];
                    {
                        List<LeagueDailyRewardControl.Data> rewardData = LeagueDailyControl.GetRewardDatas();
                        for (int i = 0; i < 3; ++i)
                        {
                            if (i < rewardData.Count)
                            {
                                param.rankParams.rewardData[i] = ViewControl.GetDailyRankReward(rewardData[i]);
                            }
                            else
                            {
                                param.rankParams.rewardData[i] = null;
                            }
                        }
                    }
                    MainView.groupView.ParamsList.Add(param);
                }

                {
                    // 주간 랭킹.
                    GroupPanelView.Params param = new GroupPanelView.Params();
                    param.newsType = InfoDisplayObject.NewsType.WeeklyRank;
                    param.rankParams = new RankingPanel.Params();
                    param.rankParams.rankingType = RankingPanel.RANKING_TYPE.Weekly;
                    param.rankParams.titleText = LeagueWeeklyControl.TitleText;
                    param.rankParams.leagueColor = LeagueWeeklyControl.ClassColor;
                    param.rankParams.leagueTexture = LeagueWeeklyControl.LargeTrophy;
                    param.rankParams.rewardData = new RankingPanel.RewardData[3];
                    {
                        List<LeagueWeeklyRewardControl.Data> rewardData = LeagueWeeklyControl.GetRewardDatas();
                        for (int i = 0; i < 3; ++i)
                        {
                            if (i < rewardData.Count)
                            {
                                param.rankParams.rewardData[i] = ViewControl.GetWeeklyRankReward(rewardData[i]);
                            }
                            else
                            {
                                param.rankParams.rewardData[i] = null;
                            }
                        }
                    }
                    MainView.groupView.ParamsList.Add(param);
                }

                MainView.Initialise();
                // rankCallBack uses +=, so OnRankItem is added next to any handler already
                // attached, while OnEventUpdateData is assigned and replaces any earlier handler.
                MainView.groupView.WeeklyRankingPanel.rankCallBack += this.OnRankItem;
                MainView.groupView.DailyRankingPanel.rankCallBack += this.OnRankItem;
                MainView.groupView.WeeklyRankingPanel.Panel.OnEventUpdateData = new UIDraggableCircularPanel.OnEventUpdateDataCallback(OnWeeklyRankingrUpdateData);
                MainView.groupView.DailyRankingPanel.Panel.OnEventUpdateData = new UIDraggableCircularPanel.OnEventUpdateDataCallback(OnDailyRankingrUpdateData);
                LoadingIndicator.Complete();
            }
        }

        /// <summary>
        /// Unregisters the two observers added in OnOpen and sets SceneControl.IsUpdateGC.
        /// </summary>
        protected override void OnClose()
        {
            ObserverMap.Unregist((int)ObserverMap.EVENT_UPDATE.USER_RANK, OnUpdateUserInfo);
            ObserverMap.Unregist((int)ObserverMap.EVENT_UPDATE.USER_RANK_LEAGUE, OnUpdateUserInfo);

            SceneControl.IsUpdateGC = true;
        }

        /// <summary>
        /// Keeps badge visibility in step with the control flags and changes a GameObject only when
        /// its state differs; the message badge is only ever turned on here, while the mission
        /// badge is turned on and off.
        /// </summary>
        protected override void OnUpdate()
        {
            if (MessageControl.IsNewMark && !MainView.BtnMessageNewMark.gameObject.activeSelf)
            {
                MainView.BtnMessageNewMark.gameObject.SetActive(true);
            }

            if (MissionControl.IsNewMark == true && !MainView.BtnMissionNewMark.gameObject.activeSelf)
            {
                MainView.BtnMissionNewMark.gameObject.SetActive(true);
            }
            else if (MissionControl.IsNewMark == false && MainView.BtnMissionNewMark.gameObject.activeSelf)
            {
                MainView.BtnMissionNewMark.gameObject.SetActive(false);
            }

            // Countdowns update only once the view is ready, and each stops updating after its end
            // time has passed, leaving the last text in place.
            if (MainView.IsReady)
            {
                DateTime now = TimeControl.CurrentTime;

                // 데일리 랭킹 남은 시간.
                if (now < LeagueDailyControl.EndTime)
                {
                    TimeSpan timeSpan = LeagueDailyControl.EndTime - now;
                    // D2 pads each field to at least two digits: 1 day, 2 hours, 3 minutes and 4
                    // seconds left gives 01:02:03:04, and 120 days gives three digits in the first
                    // field.
                    string time = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    MainView.groupView.UpdateDailyTime(time);
                }

                // 주간 랭킹 남은 시간.
                if (now < LeagueWeeklyControl.EndTime)
                {
                    TimeSpan timeSpan = LeagueWeeklyControl.EndTime - now;
                    string time = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                    MainView.groupView.UpdateWeeklyTime(time);
                }
            }
        }

        private RankingObject.Params GetRankingReversalViewData(LeagueWeeklyControl.Ranking ranking)
        {
            RankingObject.Params param = new RankingObject.Params();
            if (ranking != null)
            {
                bool isNumberScore = true;

                param.isMe = ranking.IsMe;
                param.rank = (int)ranking.Rank;
                param.emblemPath = ViewControl.ToEmblemPath(ranking.EmblemGroupCode);
                param.profilePath = ViewControl.ToProfilePath(ranking.ProfileArtistCode);
                param.isMark = ranking.IsSuper;
                param.nickname = ranking.Name;
                param.isNumberScore = isNumberScore;
                param.score = (isNumberScore == true) ? ranking.Score.ToCommaSeparatedString() : LocaleControl.GetString(80303002);
                param.cardParams = ViewControl.GetCardViewData(CardControl.SIZE.Small, ranking.CardItem, null, null);
            }
            return param;
        }

        /// <summary>
        /// Static entry that shows the attendance popup and then the daily mission popup without a
        /// lobby instance. If the user already attended today nothing opens, because the mission
        /// popup follows only a closed attendance popup. It clears MissionControl.IsNewMark but no
        /// view badge; a running lobby's OnUpdate then hides that badge.
        /// </summary>
        public static void OpenAttendancePopup()
        {
            // Held in a delegate so it runs only from the attendance popup's close callback.
            System.Action openMissionPopup = delegate()
            {
                LoadingIndicator.Active();
                MissionControl.GetMissionStatus(delegate(MissionControl.GET_MISSION_STATUS_RESULT result)
                {
                    LoadingIndicator.Complete();

                    switch (result)
                    {
                        case MissionControl.GET_MISSION_STATUS_RESULT.Ok:
                            Popup.Params param = new Popup.Params();
                            param.icon = LocaleControl.GetString(32011001);
                            param.title = LocaleControl.GetString(32012001);
                            param.btnOkText = LocaleControl.GetString(32014001);

                            Popup.Open("Popup_Daily_Mission", param, delegate(Popup pop, Popup.Result btn)
                            {
                                MissionControl.IsNewMark = false;
                            });
                            break;
                        case MissionControl.GET_MISSION_STATUS_RESULT.Except:
                        default:
                            break;
                    }
                });
            };

            LoadingIndicator.Active();
            AttendanceSystemControl.GetAttendanceInfo(delegate(AttendanceSystemControl.CHECK_ATTENDANCE_RESULT result, List<ProvideControl.Data> list)
                {
                    LoadingIndicator.Complete();

                    switch (result)
                    {
                        case AttendanceSystemControl.CHECK_ATTENDANCE_RESULT.Ok:
                            {
                                if (AttendanceSystemControl.AttendedToday == false)
                                {
                                    AttendancePopup.Params param = new AttendancePopup.Params();
                                    param.icon = LocaleControl.GetString(31011001);
                                    param.title = LocaleControl.GetString(31012001);
                                    param.btnOkText = LocaleControl.GetString(31014001);
                                    param.todayAttendance = false;

                                    Popup.Open("Popup_Attendance", param, delegate(Popup pop, Popup.Result btn)
                                        {
                                            openMissionPopup();
                                        });
                                }
                            }
                            break;
                        // Any non-Ok attendance result shows the error notice and resets through
                        // SystemControl when it closes.
                        default:
                            {
                                Popup.Params param = new Popup.Params();
                                {
                                    param.icon = LocaleControl.GetString(31051001);
                                    param.title = LocaleControl.GetString(31052001);
                                    param.message = LocaleControl.GetString(31053001);
                                    param.btnOkText = LocaleControl.GetString(31054001);
                                }

                                Popup.Open("Popup_Notice_1Btn", param, delegate(Popup pop, Popup.Result btn)
                                    {
                                        SystemControl.Reset();
                                    });
                            }
                            break;
                    }
                });
        }

        /// <summary>
        /// The back press opens the same exit popup as the operator exit button.
        /// </summary>
        protected override void OnBack()
        {
            ViewControl.OpenExitPopup();
        }

        /// <summary>
        /// The indicator stays active while the Inventory scene opens; nothing here completes it.
        /// </summary>
        private void OnInventory()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            LoadingIndicator.Active();
            SceneControl.OpenScene(SceneControl.SCENE_TYPE.Inventory);
        }

        /// <summary>
        /// Collects the images of every displayed diamond store product through AddPathSafe and
        /// preloads them, and only then opens the shop popup with TYPE.MonthlyFree through
        /// OpenByScene, with no close callback.
        /// </summary>
        private void OnShop()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            List<WWWFile.DownloadPath> pathList = new List<WWWFile.DownloadPath>();
            for (int i = 0; i < DiamondStoreControl.DisplayList.Count; ++i)
            {
                DiamondStoreControl.Data data = DiamondStoreControl.DisplayList[i];
                AssetControl.AddPathSafe(pathList, data.ProductImageDownloadPath);
            }

            LoadingIndicator.Active();
            AssetControl.PreloadTexture(pathList, delegate()
                {
                    LoadingIndicator.Complete();

                    ShopPopup.Params param = new ShopPopup.Params();
                    param.icon = LocaleControl.GetString(60101001);
                    param.title = LocaleControl.GetString(60102001);
                    param.type = ShopPopup.TYPE.MonthlyFree;
                    Popup.OpenByScene("Popup_Shop", param, null);
                });
        }

        private void OnMessage()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            PopupControl.OpenPostBox();
        }

        public void OnFandom()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            PopupControl.Fandom.Open();
        }

        /// <summary>
        /// Fetches the mission status before opening the popup; Except and every other non-Ok
        /// result complete the indicator and open nothing.
        /// </summary>
        private void OnMission()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            LoadingIndicator.ActiveWithSmooth();
            MissionControl.GetMissionStatus(delegate(MissionControl.GET_MISSION_STATUS_RESULT result)
            {
                LoadingIndicator.Complete();

                switch (result)
                {
                    case MissionControl.GET_MISSION_STATUS_RESULT.Ok:
                        Popup.Params param = new Popup.Params();
                        param.icon = LocaleControl.GetString(32011001);
                        param.title = LocaleControl.GetString(32012001);
                        param.btnOkText = LocaleControl.GetString(32014001);

                        Popup.Open("Popup_Daily_Mission", param, delegate(Popup pop, Popup.Result btn)
                        {
                            MainView.BtnMissionNewMark.gameObject.SetActive(false);
                            MissionControl.IsNewMark = false;
                        });
                        break;
                    case MissionControl.GET_MISSION_STATUS_RESULT.Except:
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// With the tutorial complete the music code -1 is stored, otherwise the tutorial's music
        /// code is preselected; in both cases the hidden game is cleared before the SelectMusic
        /// scene opens.
        /// </summary>
        private void OnNext()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            LoadingIndicator.Active();

            if (TutorialControl.IsCompleted == true)
            {
                GameControl.SelectedMusicCode = -1;
            }
            else
            {
                GameControl.SelectedMusicCode = TutorialControl.TutorialMusicCode;
            }
            GameControl.SelectedHiddenGame = null;

            SceneControl.OpenScene(SceneControl.SCENE_TYPE.SelectMusic);
        }

        /// <summary>
        /// Shows a fixed-text about notice that includes the plugin version; the longer text is
        /// used only when the operator type equals EDITON_EGAME.
        /// </summary>
        private void OnAbout()
        {
            if (PluginBridge.getOpType().Equals(PluginBridge.EDITON_EGAME))
            {
                Popup.Params popup = new Popup.Params();
                popup.title = "再踢一脚";
                popup.message = "再踢一脚V" + PluginBridge.getVersion() +
                    "\n在踢一脚" +
                    "\n是示例传媒^^示例科技^^推出一款即时网球运动休闲对战类手机游戏" +
                    "\n在手机游戏中，由NBA全明星球员和其他知名艺人具体形象及签名定制出的6个游戏页面，玩家可以根据所选独特形象人物中的任意一位，进行篮球的运球、传球和投篮以及创意动画小游戏三个玩法和节奏快、刺激过瘾的音乐旋律，让玩家在轻松诙谐的对战场景中参与、玩乐，并碰撞出自己的篮球疯狂新花样。每一次运球、每一次传球、每一次投篮，都会有不同的动作跟随。每一个节奏点结合故事与创意，打造出全新的音乐游戏体验。拥有超级明星一样的手感.感受超级明星手感，体验冠军传奇之路" +
                    "\n客服电话：400-000-0000" +
                    "\n  邮 箱：gm@mail.example"
                    ;
                popup.btnOkText = "关闭";
                Popup.Open("Popup_Notice_1Btn", popup, null);
            }
            else
            {
                Popup.Params popup = new Popup.Params();
                popup.title = "关于";
                popup.message = "再踢一脚V" + PluginBridge.getVersion() + "\n客服热线：400-000-0000";
                popup.btnOkText = "关闭";
                Popup.Open("Popup_Notice_1Btn", popup, null);
            }
        }
        private void OnMoreGame()
        {
            PluginUser.getInstance().getMoreGame();
        }

        /// <summary>
        /// Uses the long one-button popup for the fixed help text.
        /// </summary>
        private void OnHelp()
        {
            Popup.Params popup = new Popup.Params();
            popup.title = "帮助";
            popup.message = "再踢一脚入门技巧\n准度--没接到球可不怪球技差哦，一定是准头不够对准接球点啊，开球的时候一定要配合摄像机，想接稳了准头要不断调整，最后等光圈刚好合缝，BALL！看好不要被大锤子打到眼啊。\n选歌--音符越高，跳的越高，反之越低，所以选歌的时候一定要先试跳，找出符合自己弹跳范围的歌曲才好\n进球--又有鼓，又有砸锤子，这个无节奏感就太难了，你确定要跳吗？看看下面的大锤子，再看看自己的篮球\n设置--左右按键交换换左右边的控制区，物理震动你伸手一摸就知道了，关掉效果可是明显的。不同阶段设置哪个频次大，有哪些鼓，有哪些BGM，就是这样子的\n手牌--手牌搭配是会有增益的，文字表达可能不太好，所有实际的是：在30级之前攒齐基础生涯三张牌你就会知道神马叫无敌！\n视频--再踢一脚众筹视频没经过剪辑，希望狠灌输囧。\n邮件--再踢一脚的客服邮箱：000000000。绑定有优惠有惊喜。绑定自己的账户!";
            popup.btnOkText = "关闭";
            Popup.Open("Popup_Long_1Btn", popup, null);
        }

        private void OnExitGame()
        {
            ViewControl.OpenExitPopup();
        }

        /// <summary>
        /// Maps a tapped news object back to its DisplayList entry through the index stored in
        /// SetStateWaitDone and opens that entry's Uri; the result callback is empty, so the
        /// outcome is not acted on.
        /// </summary>
        private void OnGameNews(GameObject go)
        {
            if (null != go)
            {
                GameNewsObject obj = go.GetComponent<GameNewsObject>();
                if (null != obj)
                {
                    int id = obj.GetNewsId();
                    NewsControl.Data data = NewsControl.DisplayList[id];

                    UriExecuteControl.OpenUri(data.Uri, delegate(UriExecuteControl.URI_RESULT result)
                        {
                        });
                }
            }
        }

        /// <summary>
        /// The circular panel reuses a fixed set of RankingObjects: controlOriginalArrayIndex picks
        /// the object being reused, and offsetIndex is the ranking position it must now show.
        /// </summary>
        private void OnWeeklyRankingrUpdateData(UIDraggableCircularPanel.OnEventUpdateDataParam e)
        {
            int index = e.offsetIndex;
            RankingObject panel = MainView.groupView.WeeklyRankingPanel.WorldRankingObjects[e.controlOriginalArrayIndex];
            panel.Refresh(ViewControl.GetLeagueRankingObjectViewData(RankingPanel.RANKING_TYPE.Weekly, index, panel.GetSharedParam()), RankingObject.BOX_TYPE.None);
        }

        /// <summary>
        /// Daily version of the same refresh, reading the daily panel's objects and ranking type.
        /// </summary>
        private void OnDailyRankingrUpdateData(UIDraggableCircularPanel.OnEventUpdateDataParam e)
        {
            int index = e.offsetIndex;
            RankingObject panel = MainView.groupView.DailyRankingPanel.WorldRankingObjects[e.controlOriginalArrayIndex];
            panel.Refresh(ViewControl.GetLeagueRankingObjectViewData(RankingPanel.RANKING_TYPE.Daily, index, panel.GetSharedParam()), RankingObject.BOX_TYPE.None);
        }

        /// <summary>
        /// Handles a tap on a ranking row from either panel. The row's name is its position plus
        /// the panel's ItemOffsetCount, so a row named 7 in a panel with offset 5 maps to ranking
        /// 2. The same user is then looked up in the other league by objectID, with -1 passed when
        /// the first lookup found nothing, and the popup gets both rankings.
        /// </summary>
        private void OnRankItem(GameObject go)
        {
            // Any exception, such as int.Parse failing on a non-numeric row name, is logged and no
            // popup opens.
            try
            {
                SoundFx.Play(AssetControl.SOUND_SELECT);

                CkSwipeDetect detect = go.GetComponent<CkSwipeDetect>();
                LeagueDailyControl.Ranking dailyRanking = null;
                LeagueWeeklyControl.Ranking weeklyRanking = null;
                int itemIndex = 0;

                if (detect.DailyRank)
                {
                    itemIndex = MainView.groupView.DailyRankingPanel.Panel.ItemOffsetCount;
                    dailyRanking = LeagueDailyControl.Find(int.Parse(go.name) - itemIndex);

                    long objectId = (dailyRanking != null) ? dailyRanking.User.objectID : -1L;
                    weeklyRanking = LeagueWeeklyControl.GetRanking(objectId);
                }
                else
                {
                    itemIndex = MainView.groupView.WeeklyRankingPanel.Panel.ItemOffsetCount;
                    weeklyRanking = LeagueWeeklyControl.Find(int.Parse(go.name) - itemIndex);

                    long objectId = (weeklyRanking != null) ? weeklyRanking.User.objectID : -1L;
                    dailyRanking = LeagueDailyControl.GetRanking(objectId);
                }

                UserInfoPopup.Params param = new UserInfoPopup.Params(weeklyRanking, dailyRanking);
                Popup.Open("Popup_Info", param, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Observer callback for both rank events; its arguments are ignored, and before the view
        /// is ready the panels are not refreshed.
        /// </summary>
        private void OnUpdateUserInfo(int evt, object action)
        {
            if (MainView.IsReady)
            {
                MainView.groupView.DailyRankingPanel.Panel.Refresh();
                MainView.groupView.WeeklyRankingPanel.Panel.Refresh();
            }
        }

        /// <summary>
        /// Opens the promotion popup; the tapped object is not used.
        /// </summary>
        public void OnEvent(GameObject go)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            PopupControl.Promotion.Open();
        }
    }
}
