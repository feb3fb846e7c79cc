/*
 * Runs the gameplay screen as a scene: it hooks scene-level handlers to events raised by an
 * IngameView and moves through STATE values as the player clears, fails, leaves, retries or buys a
 * force clear. OnOpen saves several global settings (popup visibility, network dispose, screen
 * rotation) and overrides them, and OnClose writes the saved values back, so the two must pair up
 * on the same instance. The clear paths build a results record with WriteResultData before opening
 * the result scene. The leave, lobby and retry paths fade out through FireLeave first. NextScene
 * unloads the view and, when logged in, restores UI input and opens the target scene; otherwise it
 * quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.util;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.ingame;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.scene
{

    /// <summary>
    /// Lifecycle overrides of Scene; every handler and helper below reads MainView, so none of them
    /// may run before OnOpen has set it.
    /// </summary>
    public class IngameScene : Scene
    {
        /// <summary>
        /// Assigned in OnOpen by casting MainViewComponent; if the component is not an IngameView,
        /// the cast throws when the scene opens.
        /// </summary>
        private IngameView MainView;

        /// <summary>
        /// Current lock state; LockAutoRotate compares against it, so a repeated call with the same
        /// value neither captures nor restores the orientation flags again.
        /// </summary>
        private bool isLockAutorotate = false;
        /// <summary>
        /// The four saved Screen.autorotate flags hold meaningful values only after
        /// LockAutoRotate(true) has captured them.
        /// </summary>
        private bool oldAutorotateToLandscapeLeft;
        private bool oldAutorotateToLandscapeRight;
        private bool oldAutorotateToPortrait;
        private bool oldAutorotateToPortraitUpsideDown;
        /// <summary>
        /// Captured in OnOpen before they are overridden, and written back in OnClose.
        /// </summary>
        private bool oldDefaultInvisibleScene;
        private bool oldUpdateClientDispose;
        /// <summary>
        /// Latch for SendOver: both the Failed handler and SetStateLeave can call it, and this flag
        /// lets its body run only once per scene instance.
        /// </summary>
        private bool isAlreadySendOver;

        public static SceneControl.SCENE_TYPE NoneNetworkNextScene;

        /// <summary>
        /// Static flag shared with other code; FireLeave waits until it and the fade are both done
        /// before running its callback, and OnOpen sets it to true.
        /// </summary>
        public static bool IsDoneGiveUpChallenge = false;

        // Core -----------------------------------------------------------------------------------  

        public enum STATE
        {
            /// <summary>
            /// Values passed to SetState by the helpers below. Ingame is set at the end of OnOpen.
            /// StageClear and ForceClear lead to the result scene, Leave and Lobby to the lobby,
            /// Retry to music selection, and the tutorial-clear value to
            /// DeprecatedInterface_AutoSyncPrevScene.
            /// </summary>
            Ingame,
            StageClear,
            ForceClear,
            Leave,
            Lobby,
            Retry,
            DeprecatedInterface_TutorialClear
        }

        /// <summary>
        /// Destination scene for the tutorial-clear event, Lobby by default; being public and
        /// static, it can be set before this scene opens and is read only when that event fires.
        /// </summary>
        public static SceneControl.SCENE_TYPE DeprecatedInterface_AutoSyncPrevScene = SceneControl.SCENE_TYPE.Lobby;

        protected override void OnOpen()
        {
            MainView = (IngameView)MainViewComponent;
            // The loading data comes from IngameLoadingScene; NextScene clears that shared list
            // only after the next scene has opened, so the view can use it for the whole session.
            MainView.SetLoadingDatas(IngameLoadingScene.Datas);

            // Maps the client difficulty to the view's own enum; any value outside the three cases
            // leaves the view's difficulty unchanged.
            switch (GameControl.SelectedDifficult) {
            case Difficult.EASY:
                MainView.SetDifficult(IngameView.DIFFICULT_MODE.Easy);
                break;
            case Difficult.NORMAL:
                MainView.SetDifficult(IngameView.DIFFICULT_MODE.Normal);
                break;
            case Difficult.HARD:
                MainView.SetDifficult(IngameView.DIFFICULT_MODE.Hard);
                break;
            }
						

            // Prepares the device for play: the screen stays awake, out-of-game video, file
            // downloads and background music stop, and the resolution follows the quality setting;
            // NextScene reopens the video and resets the resolution with -1.
            SleepTimeoutWrapper.SetNeverSleep();
            VideoTexCS.Close();
            WWWFile.StopTasks();
            BgmPlayer.StopAll();
            util.ScreenReducer.ResetResolution(Setting.Quality);

            // Multitouch is needed for note input; OnClose and NextScene switch it off again, and
            // the camera is touched only when the Startup instance exists.
            Input.multiTouchEnabled = true;
            if(Startup.Instance) {
                Startup.Instance.MainUICamera.allowMultiTouch = true;
            }

            // Normal UI touch handling is off during play; NextScene turns it back on, but only on
            // its logged-in path.
            UICamera.EnableProcessTouch = false;
            UICamera.EnableProcessOthers = false;
            // Saves the current rotation flags and freezes the orientation; the Failed handler and
            // OnClose release it.
            LockAutoRotate(true);

            // The old values must be read before the overrides below, or OnClose would restore the
            // overridden ones.
            oldDefaultInvisibleScene = Popup.DefaultInsivibleScene;
            oldUpdateClientDispose = Client.NetworkHandler.updateDisposeEnabled;

            Popup.DefaultInsivibleScene = false;
            Client.NetworkHandler.updateDisposeEnabled = false;


            var packageMusic = GameControl.SelectedMusic;
            // Popups are suppressed while a logged-in player is playing; the failure and purchase
            // paths set Popup.Active back to true before they show anything.
            if (LoginControl.IsLogined) {
                Popup.Active = false;
            }

            if (IngameView.EnableMission && LoginControl.IsLogined) {
                Popup.Active = false;
                IsDoneGiveUpChallenge = true;
            } else {
                IsDoneGiveUpChallenge = true;
            }



            // Game-over and pause button labels are looked up by numeric locale string ids.
            MainView.BtnGameOverLobby.Text = LocaleControl.GetString(124503001);
            MainView.BtnGameOverSelectMusic.Text = LocaleControl.GetString(124503002);
            MainView.BtnGameOverForceClear.Text = LocaleControl.GetString(124503003);
            // Force-clear product for the player's login channel; the price label is filled only
            // when a product is found, and the BuyButton handler captures this same value.
            var forceClearData = ForceClearControl.FindToChannel(LoginControl.ChannelIdNumber);
            if (forceClearData != null) {
                MainView.BtnGameOverForceClear.PriceLabel.text = forceClearData.Price.ToCommaSeparatedString();
            }
            MainView.BtnPauseText.text = LocaleControl.GetString(10800001);
            MainView.BtnLeaveText.text = LocaleControl.GetString(10800002);
            MainView.BtnResumeText.text = LocaleControl.GetString(10800003);

            // Each view event is bound to a scene handler; the state helpers below decide what the
            // scene does next.
            MainView.AddEvent(IngameView.EVENT_TYPE.StageClear, delegate {
                SetStateStageClear();
            });

            MainView.AddEvent(IngameView.EVENT_TYPE.LeaveButton, delegate {
                SetStateLeave();
            });

            // On failure: unlock rotation, allow popups, record the failed stage, offer force
            // clear when it is available (else only the lobby button), and report once when
            // network mode and login are both on.
            MainView.AddEvent(IngameView.EVENT_TYPE.Failed, delegate {
                LockAutoRotate(false);
                Popup.Active = true;

                GameControl.StageFailed(GameControl.SelectedMusicCode, GameControl.SelectedDifficult);

                if (GameControl.IsAvailableForceClear(GameControl.SelectedMusicCode, GameControl.SelectedDifficult)) {
                    MainView.ShowForceClearButton();
                } else {
                    MainView.ShowLobbyButton();
                }

                if(IngameView.EnableNetwork && LoginControl.IsLogined) {
                    SendOver();
                }
            });

            // Buying a force clear first preloads the product image, so the confirm popup can show
            // it without waiting.
            MainView.AddEvent(IngameView.EVENT_TYPE.BuyButton, delegate {
                List<WWWFile.DownloadPath> downloadImages = new List<WWWFile.DownloadPath>();

                if(forceClearData != null) {
                    AssetControl.AddPathSafe(downloadImages, forceClearData.ProductImageDownloadPath);
                }
                LoadingIndicator.Active();
                // Runs after preloading: clears the indicator and opens the purchase confirmation
                // built from locale strings and the product image path.
                AssetControl.PreloadTexture(downloadImages, delegate {
                    LoadingIndicator.Complete();
                    Popup.Active = true;
                    ConfirmPurchasePopup.Params param = new ConfirmPurchasePopup.Params();
                    param.icon = LocaleControl.GetString(62701001);
                    param.title = LocaleControl.GetString(62702001);
                    param.message = LocaleControl.GetString(62703001);
                    param.btnOkText = LocaleControl.GetString(62704001);
                    param.btnCancelText = LocaleControl.GetString(62704002);
                    param.itemPath = new TexturePath(forceClearData.ProductImageDownloadPath);
                    param.messageText = LocaleControl.GetString(127103001);
                    param.otherText = LocaleControl.GetString(127103002);
                    param.closeText = param.btnCancelText;

                    bool isMessage = false;
                    bool isSpecial = false;
                    // Fills isMessage and isSpecial by reference from the product price; both
                    // start false so any flag the call does not set stays false.
                    ShopPopup.getPurchaseInfo(ref isMessage, ref isSpecial, forceClearData.Price);

                    param.special = isSpecial;

                    Popup.Open("Popup_Confirm_Purchase", param, delegate (Popup pop, Popup.Result btn) {
                        if(btn.isOk) {
                            LoadingIndicator.Active();

                            var r = (ConfirmPurchasePopup.Result)btn;
                            LoadingIndicator.Active();
                            // Chooses the purchase mode: a message purchase picked in the popup
                            // wins; otherwise a special product forces false, and any other
                            // product uses isMessage. The choice is sent to BuyForceClear as "1"
                            // or "0".
                            if(r.isMessagePurchase) {
                                StoreControl.IsMessagePurchase = true;
                            } else if(isSpecial) {
                                StoreControl.IsMessagePurchase = false;
                            } else {
                                StoreControl.IsMessagePurchase = isMessage;
                            }
                            string msgState = (StoreControl.IsMessagePurchase) ? "1" : "0";
                            // The callback gets the store outcome; each case opens a matching
                            // popup, and isStartup marks the outcomes after which the game-over
                            // buttons must be hidden.
                            StoreControl.BuyForceClear(forceClearData, GameControl.SelectedMusic, GameControl.SelectedDifficult, msgState, delegate (StoreControl.IAP_RESULT result, List<ProvideControl.Data> list) {
                                LoadingIndicator.Complete();
                                bool isStartup = false;
                                switch(result) {
                                // Success: notify the observer for the selected difficulty, then
                                // the generic force-clear observer, and then SetStateForceClear
                                // writes a force-cleared result and moves to the result scene.
                                case StoreControl.IAP_RESULT.Ok: {
                                        switch(GameControl.SelectedDifficult) {
                                        case Difficult.EASY:
                                            ObserverMap.NotifyObservers(ObserverKey.InventoryAdded_EasyForceClear_Forge, null);
                                            break;
                                        case Difficult.NORMAL:
                                            ObserverMap.NotifyObservers(ObserverKey.InventoryAdded_NormalForceClear_Forge, null);
                                            break;
                                        case Difficult.HARD:
                                            ObserverMap.NotifyObservers(ObserverKey.InventoryAdded_HardForceClear_Forge, null);
                                            break;
                                        }

                                        ObserverMap.NotifyObservers(ObserverKey.InventoryAdded_ForceClear_Forge, null);

                                        SetStateForceClear();
                                        break;
                                    }
                                case StoreControl.IAP_RESULT.SimNotMatch: {
                                        ViewControl.OpenIapSimNotMatchPopup(null);
                                        break;
                                    }
                                case StoreControl.IAP_RESULT.Cancel: {
                                        ViewControl.OpenBuyFailedByCanceledPopup(null);
                                        break;
                                    }
                                case StoreControl.IAP_RESULT.Fail: {
                                        ViewControl.OpenBuyFailedByIAPMarketPopup(null);
                                        break;
                                    }
                                case StoreControl.IAP_RESULT.FailFromChannel: {
                                        ViewControl.OpenBuyFailedByIAPMarketPopup(null);
                                        break;
                                    }
                                // Skip does nothing, so the game-over popup stays as it was.
                                case StoreControl.IAP_RESULT.Skip: {

                                        break;
                                    }
                                // Already and the default case both set isStartup; the popups they
                                // open restart or reset the app instead of letting play go on.
                                case StoreControl.IAP_RESULT.Already: {
                                        isStartup = true;
                                        ViewControl.OpenRestartWithAlreadyPurchase();
                                        break;
                                    }
                                // An expired session logs out from the popup's callback; isStartup
                                // stays false, so the game-over buttons remain visible.
                                case StoreControl.IAP_RESULT.AccountExpired: {
                                    ViewControl.OpenLoginSessionExpiredPopup(StoreControl.AccountExpiredCode, delegate {
                                        LoginControl.Logout();
                                    }, null);
                                    break;
                                }
                                default: {
                                        isStartup = true;
                                        ViewControl.OpenBuyFailedByExceptPopup(delegate () {
                                            SystemControl.Reset();
                                        });
                                        break;
                                    }
                                }
                                // Hides the clear, lobby and select-music buttons of the game-over
                                // popup, so the player can only go on through the popup just
                                // opened.
                                if(isStartup) {
                                    var obj = MainView.PopupGameOver.transform.FindChild("btn_gameover_clear").gameObject;
                                    if(obj != null)
                                        obj.SetActive(false);
                                    obj = MainView.PopupGameOver.transform.FindChild("btn_gameover_lobby").gameObject;
                                    if(obj != null)
                                        obj.SetActive(false);
                                    obj = MainView.PopupGameOver.transform.FindChild("btn_gameover_selectmusic").gameObject;
                                    if(obj != null)
                                        obj.SetActive(false);
                                }

                            });

                        } else {
                        }
                    });
                });
            });

            MainView.AddEvent(IngameView.EVENT_TYPE.LobbyButton, delegate {
                SetStateLobby();
            });

            MainView.AddEvent(IngameView.EVENT_TYPE.RetryButton, delegate {
                SetStateRetry();
            });

            MainView.AddEvent(IngameView.EVENT_TYPE.TutorialClearNext, delegate {
                // Only raises a static flag on the view; the scene does not change state here.
                IngameView.IsTutorialNext = true;
            });

            // Sets the tutorial-clear state and jumps straight to the stored scene, without the
            // fade used by FireLeave.
            MainView.AddEvent(IngameView.EVENT_TYPE.DeprecatedInterface_TutorialClear, delegate {
                SetState(STATE.DeprecatedInterface_TutorialClear);
                NextScene(DeprecatedInterface_AutoSyncPrevScene);
            });

            // Called last, after every event is registered, so that loading the view starts with
            // all handlers in place.
            SetStateIngame();
        }

        protected override void OnClose()
        {
            // Undoes what OnOpen set up; the camera is touched only when both Startup.Instance and
            // its camera exist.
            base.OnClose();

            Input.multiTouchEnabled = false;
            if(Startup.Instance && Startup.Instance.MainUICamera) {
                Startup.Instance.MainUICamera.allowMultiTouch = false;
            }

            // A no-op when the Failed handler has already unlocked rotation, thanks to the
            // isLockAutorotate check.
            LockAutoRotate(false);
            Popup.DefaultInsivibleScene = oldDefaultInvisibleScene;
            Client.NetworkHandler.updateDisposeEnabled = oldUpdateClientDispose;

            // Resets the in-game audio, reconnects notifications and flags the scene control for
            // garbage collection on the next scene update.
            MiniAudioCS.Reset();

            NotificationControl.Connect();
            SceneControl.IsUpdateGC = true;
        }

        protected override void OnBack()
        {
            // Back key: ignored in sync mode. With no popup panel open it pauses; with the pause
            // popup open it resumes; any other popup is left alone.
            if (!IngameView.IsSyncMode) {
                if (!MainView.PopupPanel.gameObject.activeSelf) {
                    MainView.OnPauseButton();
                }
                else if (MainView.PopupPause.gameObject.activeSelf) {
                    MainView.OnClickContinue();
                }
            }
        }
        protected override void OnAppSuspend()
        {
            // Suspend and resume are passed straight to the view, which owns playback timing.
            MainView.AppSuspend();
        }
        protected override void OnAppResume()
        {
            MainView.AppResume();
        }

        // State ----------------------------------------------------------------------------------  

        private void WriteResultData(bool isCleared, bool isForceClear, Action callback)
        {
            // Fills the record from GameControl.OpenResults with the view's counters, then derives
            // scores, card ranking, leader card, money, stars, exp, grade and record. The callback
            // runs once, either right away or after an async ranking cache save.
            var view = MainView;
            var music = GameControl.SelectedMusic;
            var group = music.Group;
            var group_own = InventoryControl.FindToGroupItem(music.GroupCode);

            var record = GameControl.GetRecord(music.Code);
            var result = GameControl.OpenResults();
            result.IsStageClear = isCleared;
            result.IsForceClear = isForceClear;
            // JudgementCount indexes 0 to 3 map to miss, good, perfect and super perfect.
            result.MissCount = view.JudgementCount[0];
            result.GoodCount = view.JudgementCount[1];
            result.PerfectCount = view.JudgementCount[2];
            result.SPerfectCount = view.JudgementCount[3];
            result.NoteCount = view.PlayNoteCount;
            // Notes that got no judgement: with 500 notes and 10+40+200+240 judged, NoneCount is
            // 10.
            result.NoneCount = view.PlayNoteCount - (result.MissCount + result.GoodCount + result.PerfectCount + result.SPerfectCount);
            result.MaxCombo = view.ComboCountMax;
            result.LongExceptCount = view.LongExceptCount;
            result.GemNormal = view.GemNormalTouch;
            result.GemSpecial = view.GemSpecialTouch;
            result.GemEvent1 = view.GemEve1Touch;
            result.GemEvent2 = view.GemEve2Touch;

            // Records the gem code for event gem 1 (slot 2) and event gem 2 (slot 3), but only
            // when at least one such gem was touched; if several items share a slot, the later one
            // wins.
            for(int i = 0, max = view.LoadingDatas.LoadedGemData.Items.Length; i < max; i++) {
                IngameLoadingGemData.Item item = view.LoadingDatas.LoadedGemData.Items[i];
                if(0 < result.GemEvent1 && item.slot == 2) {
                    result.GemEvent1Code = item.code;
                } else if(0 < result.GemEvent2 && item.slot == 3) {
                    result.GemEvent2Code = item.code;
                }
            }

            int missCount, ingameScore, gradeSSS;
            view.Score.CalcIngameScore(out missCount, out ingameScore, out gradeSSS);

            // Copies the member scores into a list of doubles; each entry pairs with an artist by
            // index below.
            var memberScores = new List<double>(view.Score.MemberScores.Count);
            for(int i = 0; i < view.Score.MemberScores.Count; ++i) {
                memberScores.Add(view.Score.MemberScores[i]);
            }
            var level = UserControl.LevelData;

            // The level bonus is rounded up: a score of 12345 with a 0.05 bonus gives 617.25,
            // which becomes 618.
            int levelBonusScore = Mathf.CeilToInt(ingameScore * level.ScoreBonus);
            int gemGradeScore = 0;
            if(record != null) {
                // The gem grade bonus applies only when a saved record for this music exists;
                // otherwise it is 0.
                gemGradeScore = IngameView.GemGradeBonus * record.gemStat;
            }

            result.IngameScore = ingameScore;
            result.LevelBonusScore = levelBonusScore;
            result.TotalScore = ingameScore + levelBonusScore + gemGradeScore;

            // Member i pairs with group.ArtistList[i] and group_own.CardItemList[i], so group_own
            // must be non-null and both lists at least as long as memberScores. A null owned card
            // still goes into the score list, but not into the owned-card list.
            for(int i = 0; i < memberScores.Count; i++) {
                var artist = group.ArtistList[i];
                var artist_own = group_own.CardItemList[i];
                result.CardScoresWithScore.Add(new GameControl.CardScore((int)memberScores[i], music, artist, artist_own));
                if(artist_own != null) {
                    result.CardScoresWithExistsCard.Add(new GameControl.CardScore((int)memberScores[i], music, artist, artist_own));
                }
            }

            // Order: higher score first, then an owned card before a missing one, then higher
            // grade, then higher level, and finally artist name in ascending order.
            result.CardScoresWithScore.Sort((GameControl.CardScore l, GameControl.CardScore r) =>
            {
                if(l.Score > r.Score) {
                    return -1;
                } else if(l.Score < r.Score) {
                    return 1;
                } else if(l.CardItem != null && r.CardItem == null) {
                    return -1;
                } else if(l.CardItem == null && r.CardItem != null) {
                    return 1;
                } else if(l.CardItem != null && r.CardItem != null) {
                    if(l.CardItem.Grade > r.CardItem.Grade) {
                        return -1;
                    } else if(l.CardItem.Grade < r.CardItem.Grade) {
                        return 1;
                    }

                    if(l.CardItem.Level > r.CardItem.Level) {
                        return -1;
                    } else if(l.CardItem.Level < r.CardItem.Level) {
                        return 1;
                    }
                }

                return l.ArtistData.Name.CompareTo(r.ArtistData.Name);
            });

            // Same order without null checks, since this list holds only entries with an owned
            // card.
            result.CardScoresWithExistsCard.Sort((GameControl.CardScore l, GameControl.CardScore r) =>
            {
                if(l.Score > r.Score) {
                    return -1;
                } else if(l.Score < r.Score) {
                    return 1;
                } else if(l.CardItem.Grade > r.CardItem.Grade) {
                    return -1;
                } else if(l.CardItem.Grade < r.CardItem.Grade) {
                    return 1;
                }

                if(l.CardItem.Level > r.CardItem.Level) {
                    return -1;
                } else if(l.CardItem.Level < r.CardItem.Level) {
                    return 1;
                }
                return l.ArtistData.Name.CompareTo(r.ArtistData.Name);
            });

            // The best owned card, or null when none is owned, is combined with the total score to
            // pick the leader card.
            var topCard = (0 < result.CardScoresWithExistsCard.Count) ? result.CardScoresWithExistsCard[0].CardItem : null;
            result.LeaderCard = GameControl.CalcLeaderCard(result.TotalScore, topCard);

            // Mirrors the leader card into the user profile only when user data is open; a null
            // leader card clears it.
            if(UserControl.IsOpened) {
                if(result.LeaderCard != null) {
                    UserControl.Me.leaderCard = GameControl.ToLeaderCard(result.LeaderCard.Raw);
                } else {
                    UserControl.Me.leaderCard = null;
                }
            }

            // Picks the judgement bonus of the most frequent of good, perfect and super perfect,
            // with ties going to the better one. For example, SP 100, P 150, G 120 gives Perfect;
            // SP 100, P 80, G 120 gives Good.
            var judgementData = IngameView.JudgementScoreSuperPerfect;
            if(result.PerfectCount > result.SPerfectCount) {
                if(result.GoodCount > result.PerfectCount) {
                    judgementData = IngameView.JudgementScoreGood;
                } else {
                    judgementData = IngameView.JudgementScorePerfect;
                }
            } else {
                if(result.GoodCount > result.SPerfectCount) {
                    judgementData = IngameView.JudgementScoreGood;
                }
            }

            var difficultBonus = GameControl.SelectedDifficult == Difficult.HARD
                ? GameControl.RPBonusHard
                : GameControl.SelectedDifficult == Difficult.NORMAL
                ? GameControl.RPBonusNormal
                : GameControl.RPBonusEasy
                ;
            // Money = total / revision + base bonus + difficulty bonus × judgement bonus; for
            // example, 100000/1000 + 10 + 5×2 = 120.
            float gameMoney = result.TotalScore / (float)GameControl.RPBonusRevision
                                + GameControl.RPBonus
                                + difficultBonus * judgementData;
            
            // The level bonus is rounded up and the base keeps the rest, so base plus bonus equals
            // the rounded total. With 120 and a 0.1025 bonus, the add is 12.3, which rounds up to
            // 13; the total 132.3 rounds to 132, so the base is 119.
            var gameMoneyAdd = gameMoney * level.GoldBonus;
            var gameMoneyAddInt = Mathf.CeilToInt(gameMoneyAdd);
            var gameMoneyTotalInt = Mathf.RoundToInt(gameMoney + gameMoneyAdd);
            var gameMoneyInt = gameMoneyTotalInt - gameMoneyAddInt;

            result.GameMoney = gameMoneyInt;
            result.GameMoneyLevelBonus = gameMoneyAddInt;
            ScoreGrade? gradeHard = null;
            ScoreGrade? gradeNormal = null;
            ScoreGrade? gradeEasy = null;

            // A force clear always counts as one star; otherwise stars come from the music, the
            // results and the difficulty.
            if(result.IsForceClear) {
                result.StarCount = 1;
            } else {
                result.StarCount = GameControl.CalcMusicStarCount(music, result, GameControl.SelectedDifficult);
            }

            // Exp by stars: 1 → Star1_Exp, 2 → Star2_Exp, any other count → Star3_Exp. It is
            // scaled by the difficulty bonus indexed by the enum's integer value and truncated,
            // then multiplied by the event ratio to get the total used for the next level.
            int exp = (result.StarCount == 1) ? GameControl.Star1_Exp : ((result.StarCount == 2) ? GameControl.Star2_Exp : GameControl.Star3_Exp);
            result.AddExp = (int)(exp * IngameView.ScoreData.DifficultyBonus[(int)GameControl.SelectedDifficult]);
            result.AddExpTotal = result.AddExp * GameControl.ExpEventRatio;
            result.LevelNext = LevelControl.GetLevel(UserControl.AccrueExp + result.AddExpTotal);

            // .Value throws if ToScoreGrade returns null for this star and difficulty pair.
            var grade = GameControl.ToScoreGrade(result.StarCount, GameControl.SelectedDifficult).Value;

            // Only the grade for the selected difficulty is filled; the other two stay null when
            // the record is set.
            if(GameControl.SelectedDifficult == Difficult.EASY) {
                gradeEasy = grade;
            } else if(GameControl.SelectedDifficult == Difficult.NORMAL) {
                gradeNormal = grade;
            } else if(GameControl.SelectedDifficult == Difficult.HARD) {
                gradeHard = grade;
            }
            
            // The record time is 0 when the time control is not open.
            long ms = 0;
            if(TimeControl.IsOpened) {
                ms = TimeControl.RealTimeMs;
            }

            // On a new record with a cached ranking, the ranking's own entry is updated and its
            // cache saved asynchronously, with the callback moved into the save's completion; the
            // return keeps the callback from running a second time below.
            result.IsNewRecord = GameControl.SetRecord_ForClient(music.Code, result.TotalScore, ms, gradeEasy, gradeNormal, gradeHard);
            if(result.IsNewRecord) {
                var rankingDao = MusicRankingControl.Get(music.Code);
                if(rankingDao != null) {
                    rankingDao.UpdateMyRecord_ForClient(GameControl.GetRecord(music.Code));
                    rankingDao.SaveCacheAsync(new CancellableSignal(() => (!MusicRankingControl.IsOpened), null, 1), () =>
                    {
                        if(callback != null) {
                            callback();
                        }
                    });
                    return;
                }
            }

            // Reached when there is no new record or no ranking cache, so the callback runs
            // synchronously.
            if(callback != null) {
                callback();
            }
        }

        private void LockAutoRotate(bool on)
        {
            // Locking saves the four flags and then clears them; unlocking writes the saved flags
            // back. The early return keeps a second lock from overwriting the saved values with
            // the cleared ones.
            if(on == isLockAutorotate) {
                return;
            }

            isLockAutorotate = on;

            if(on) {
                oldAutorotateToLandscapeLeft = Screen.autorotateToLandscapeLeft;
                oldAutorotateToLandscapeRight = Screen.autorotateToLandscapeRight;
                oldAutorotateToPortrait = Screen.autorotateToPortrait;
                oldAutorotateToPortraitUpsideDown = Screen.autorotateToPortraitUpsideDown;

                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;
            } else {
                Screen.autorotateToLandscapeLeft = oldAutorotateToLandscapeLeft;
                Screen.autorotateToLandscapeRight = oldAutorotateToLandscapeRight;
                Screen.autorotateToPortrait = oldAutorotateToPortrait;
                Screen.autorotateToPortraitUpsideDown = oldAutorotateToPortraitUpsideDown;
            }
        }

        private void SetStateIngame()
        {
            // Marks play as running and starts the view's load.
            SetState(STATE.Ingame);
            MainView.Load();
        }

        private void SetStateStageClear()
        {
            SetState(STATE.StageClear);
            // Both clear paths write results before moving on, because the result scene reads
            // them; they differ only in the force-clear flag.
            WriteResultData(true, false, delegate {
                NextScene(SceneControl.SCENE_TYPE.Result);
            });
        }

        private void SetStateForceClear()
        {
            SetState(STATE.ForceClear);
            WriteResultData(true, true, delegate {
                NextScene(SceneControl.SCENE_TYPE.Result);
            });
        }

        private void SetStateLeave()
        {
            // Leaving reports once when online, then fades for 0.6 s and waits one more second
            // before opening the lobby.
            SetState(STATE.Leave);
            if(IngameView.EnableNetwork && LoginControl.IsLogined) {
                SendOver();
            }

            FireLeave(delegate {
                Wait.Active(1.0f, true, _ =>
                {
                    NextScene(SceneControl.SCENE_TYPE.Lobby);
                });
            }, 0.6f);
        }

        private void SetStateLobby()
        {
            // Lobby and retry use FireLeave's default 0.4 s fade and differ only in the target
            // scene.
            SetState(STATE.Lobby);
            FireLeave(delegate {
                NextScene(SceneControl.SCENE_TYPE.Lobby);
            });
        }

        private void SetStateRetry()
        {
            SetState(STATE.Retry);
            FireLeave(delegate {
                NextScene(SceneControl.SCENE_TYPE.SelectMusic);
            });
        }

        private void FireLeave(Action callback, float fadeOutTime = 0.4f)
        {
         	// A fadeOutTime of zero or less skips the fade and counts as faded at once.
         	bool isFadeOut = false;

            if(0f < fadeOutTime) {	
                Fade.Out(Color.black, fadeOutTime, () => { isFadeOut = true; });
            } else {
                isFadeOut = true;
            }

            // A very long wait used as a poll: on each progress tick it checks the fade flag and
            // IsDoneGiveUpChallenge, and once both are set it stops the wait and runs the
            // callback.
            Wait.ActiveWithProgress(999999, false, progress =>
            {
                if(IsDoneGiveUpChallenge && isFadeOut) {
                    Wait.Stop(progress);
                    if(callback != null) {
                        callback();
                    }
                }
            });
        }

        private void SendOver()
        {
            // Returns at once after the first call, so a failure followed by leaving reports only
            // once.
            if(isAlreadySendOver) {
                return;
            }

            isAlreadySendOver = true;

            if(IngameView.EnableNetwork) {
                if(IngameView.EnableAnalytics) {
                    var music = GameControl.SelectedMusic;
                    if(music == null) {
                        return;
                    }
                }
            }
        }

        private void NextScene(SceneControl.SCENE_TYPE scene)
        {
            // Turns multitouch off before leaving; unlike OnClose, this reads Startup.Instance's
            // camera without a null check.
            Input.multiTouchEnabled = false;
            Startup.Instance.MainUICamera.allowMultiTouch = false;

            // The view is unloaded on both paths: opening the next scene when logged in, or
            // quitting otherwise.
            MainView.Unload();
            if(LoginControl.IsLogined) {
                Popup.Active = true;
                // Returns UI touch handling and out-of-game video, and starts the movie type
                // chosen for the target scene when a movie player instance exists.
                UICamera.EnableProcessTouch = true;
                UICamera.EnableProcessOthers = true;

                VideoTexCS.Open(2);
                VideoTexCS.Update(0.03333333507180214);
                var outGameMovie = OutGameMovie.Instance;
                if(null != outGameMovie) {
                    outGameMovie.Open((int)ViewControl.GetMovieType(scene), true);
                }

                // The selected hidden game is kept only for the result scene; any other
                // destination clears it.
                if(scene != SceneControl.SCENE_TYPE.Result) {
                    GameControl.SelectedHiddenGame = null;
                }

                // Clears the shared loading data and resets the resolution only after the next
                // scene has opened, so they stay usable until then.
                SetStateOpenScene(scene, null, delegate {
                    IngameLoadingScene.Datas.Clear();
                    ScreenReducer.ResetResolution(-1);
                });
            } else {
                SystemControl.Quit();
            }
        }
    }
}
