using System.Collections.Generic;
using UnityEngine;
using sdkplugin;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control.external;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.client;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives TitleView: the server check, the terms, the login, the downloads and table loads,
    /// then a touch opens the Lobby.
    /// </summary>
    public class TitleScene : Scene
    {
        public enum STATE
        {
            Intro,
            Network,
            Terms,
            Login,
            Select,
            Loading,
            Touch,
            // Waits for a popup or a request to call back.
            Wait,
        }

        /// <summary>
        /// PlayerPrefs key of the agreement to the terms (1 once agreed).
        /// </summary>
        private const string PREFS_TERMS_AGREED = "TERMS_AGREED";

        // The terms page on the CDN: {0} CDN address; title= is the web view bar's text.
        private const string PATH_URL_TERMS = "{0}/terms/index.html?title=Terms%20of%20Service";

        private TitleView MainView;

        protected override void OnOpen()
        {
            MainView = MainViewComponent as TitleView;
            MainView.AddEvent(TitleView.EVENT.VisitTerms, (evt, go) => { OnVisitTerms(); });
            MainView.AddEvent(TitleView.EVENT.AgreeTerms, (evt, go) => { OnAgreeTerms(); });
            MainView.AddEvent(TitleView.EVENT.NewGame, (evt, go) => { OnNewGame(); });
            MainView.AddEvent(TitleView.EVENT.SSNetLogin, (evt, go) => { OnSSNetLogin(); });
            MainView.AddEvent(TitleView.EVENT.Kameleon5DSYLogin, (evt, go) => { OnKameleon5DSYLogin(); });
            MainView.AddEvent(TitleView.EVENT.TriggerTutorial, (evt, go) => { OnTouch(); });

            SetStateIntro();
        }

        private void SetStateIntro()
        {
            SetState(STATE.Intro);
            {
                // The emblems are loaded with the tables, so only a title shown again has them.
                MainView.ShowTitleIntro(EmblemInfo.IsLoaded);
                MainView.ShowVersion(VersionControl.VersionStringDevelopment);
            }
            SetStateNetwork();
        }

        /// <summary>
        /// Finds the server and checks it; a failure asks to retry, an outdated client stays on
        /// the update notice.
        /// </summary>
        private void SetStateNetwork()
        {
            SetState(STATE.Network);
            {
                NetworkControl.Open();
                StateTask(() =>
                {
                    if (!NetworkControl.IsDone)
                    {
                        return;
                    }
                    switch (NetworkControl.ServerState)
                    {
                        case NetworkControl.SERVER_STATE.Online:
                            SetStateTerms();
                            break;
                        case NetworkControl.SERVER_STATE.Updated:
                            SetState(STATE.Wait);
                            ViewControl.OpenClientUpdatedPopup();
                            break;
                        case NetworkControl.SERVER_STATE.Failed:
                            SetState(STATE.Wait);
                            ViewControl.OpenHttpErrorPopup(NetworkControl.ServerStateErrHttpStatus, OnRetry(SetStateNetwork));
                            break;
                        default:
                            SetState(STATE.Wait);
                            ViewControl.OpenNetworkFailedPopup(NetworkControl.ServerStateErrCode, OnRetry(SetStateNetwork));
                            break;
                    }
                });
            }
        }

        /// <summary>
        /// The answer of a retry popup: OK runs the step again, cancel ends the game.
        /// </summary>
        private Popup.OnResultCallback OnRetry(System.Action step)
        {
            return (pop, btn) =>
            {
                if (btn.isOk)
                {
                    step();
                }
                else
                {
                    SystemControl.Quit();
                }
            };
        }

        /// <summary>
        /// The terms are shown until the player agrees once on this device.
        /// </summary>
        private void SetStateTerms()
        {
            SetState(STATE.Terms);
            {
                if (PlayerPrefs.GetInt(PREFS_TERMS_AGREED, 0) == 1)
                {
                    SetStateLogin();
                    return;
                }
                MainView.ShowTerms(LocaleControl.GetString(100104001), "title_terms_link_on", "title_terms_link_off");
            }
        }

        private void OnVisitTerms()
        {
            ViewControl.OpenWebBrowser(string.Format(PATH_URL_TERMS, AssetControl.CdnAddress));
        }

        private void OnAgreeTerms()
        {
            PlayerPrefs.SetInt(PREFS_TERMS_AGREED, 1);
            PlayerPrefs.Save();
            MainView.HideTerms();
            SetStateLogin();
        }

        /// <summary>
        /// Logs in with the account kept on the device; without one (or when the server no longer
        /// takes it) the player chooses how to start.
        /// </summary>
        private void SetStateLogin()
        {
            SetState(STATE.Login);
            {
                LoadingIndicator.Active();
                LoginControl.LoginAuto((result, list) =>
                {
                    LoadingIndicator.Complete();
                    OnLogin(result);
                });
            }
        }

        private void OnLogin(LoginControl.LOGIN_RESULT result)
        {
            switch (result)
            {
                case LoginControl.LOGIN_RESULT.Ok:
                    SetStateLoading();
                    break;
                case LoginControl.LOGIN_RESULT.UserNotFound:
                case LoginControl.LOGIN_RESULT.AuthFailed:
                    LoginControl.ClearAccount();
                    SetStateSelect();
                    break;
                default:
                    SetState(STATE.Wait);
                    ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, OnRetry(SetStateLogin));
                    break;
            }
        }

        /// <summary>
        /// New game, and the login of the account system in use: none for a guest-only edition,
        /// the channel's with a channel SDK, else the game's own (e-mail and password).
        /// </summary>
        private void SetStateSelect()
        {
            SetState(STATE.Select);
            {
                MainView.ShowTitleMenu();
                if (!AnySdkControl.UseGuestOnly)
                {
                    if (AnySdkControl.UseChannel)
                    {
                        MainView.ShowKameleon5DSYLoginButton();
                    }
                    else
                    {
                        MainView.ShowLoginButton();
                    }
                }
            }
        }

        private void OnNewGame()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            MainView.HideTitleMenu();
            CreateGuest();
        }

        /// <summary>
        /// A guest account of this device, which the device then logs in with by itself.
        /// </summary>
        private void CreateGuest()
        {
            SetState(STATE.Wait);
            LoadingIndicator.Active();
            LoginControl.CreateGuest((result) =>
            {
                LoadingIndicator.Complete();
                if (result == LoginControl.LOGIN_RESULT.Ok)
                {
                    SetStateLoading();
                }
                else
                {
                    ViewControl.OpenSignUpServerErrorPopup(SetStateSelect);
                }
            });
        }

        /// <summary>
        /// The login popup restarts the game at the title once it has logged in.
        /// </summary>
        private void OnSSNetLogin()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            Popup.Params p = new Popup.Params();
            p.icon = LocaleControl.GetString(110101001);
            p.title = LocaleControl.GetString(110102001);
            Popup.Open("Popup_Info_Login", p, null);
        }

        /// <summary>
        /// The channel's own sign-in. Its player plays a guest account of this device, made at the
        /// sign-in; the title comes to the sign-in only when the device keeps no account.
        /// </summary>
        private void OnKameleon5DSYLogin()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            MainView.HideTitleMenu();
            SetState(STATE.Wait);
            PluginUser.getInstance().login((signedIn) =>
            {
                if (signedIn)
                {
                    CreateGuest();
                }
                else
                {
                    SetStateSelect();
                }
            });
        }

        /// <summary>
        /// Opens the tables, takes the profile, then downloads what the tables and the emblems
        /// need under the gauge: First on a device with none of it, Updating when some is
        /// missing, Loading when all is there.
        /// </summary>
        private void SetStateLoading()
        {
            SetState(STATE.Loading);
            {
                OpenTables();
                AssetControl.AddDownloadPath(new WWWFile.DownloadPath(string.Format(AssetControl.PATH_URL_EMBLEM_LOADING, AssetControl.CdnAddress), AssetControl.PATH_FILE_EMBLEM_LOADING, string.Empty, false));

                int cached;
                List<WWWFile.DownloadPath> downloads = AssetControl.TakeDownloads(out cached);
                TitleView.LOADING_TYPE type = (downloads.Count == 0) ? TitleView.LOADING_TYPE.Loading
                                            : (cached == 0) ? TitleView.LOADING_TYPE.First
                                            : TitleView.LOADING_TYPE.Updating;

                MainView.ShowLoadingGauge(type);
                MainView.StartLoadingGauge();
                MainView.UpdateLoadingGauge(0);
                MainView.SetLoadingTipText(ViewControl.GetLoadingTip());

                UserControl.GetProfile((result) =>
                {
                    if (result != UserControl.GET_PROFILE_RESULT.Ok)
                    {
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, OnRetry(SetStateLoading));
                        return;
                    }
                    // The last share of the gauge is the emblems.
                    AssetControl.Download(downloads, (progress) => { MainView.UpdateLoadingGauge(progress * 0.9f); }, (succeed) =>
                    {
                        if (succeed)
                        {
                            LoadStatus(() => { LoadPurchases(() => { LoadRanks(SetStateLoadEmblems); }); });
                        }
                        else
                        {
                            ViewControl.OpenDownloadFailedPopup((pop, btn) => { SetStateLoading(); });
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Takes the subscriptions, today's missions and the promotion events, which the lobby
        /// shows, then goes on with next; a failure asks to retry the loading.
        /// </summary>
        private void LoadStatus(System.Action next)
        {
            UserControl.GetSubscribeStatus(true, (subscribeResult) =>
            {
                MissionControl.GetMissionStatus((missionResult) =>
                {
                    if (subscribeResult != UserControl.GET_SUBSCRIBE_STATUS_RESULT.Ok || missionResult != MissionControl.GET_MISSION_STATUS_RESULT.Ok)
                    {
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, OnRetry(SetStateLoading));
                        return;
                    }
                    // The lobby's event button shows whether an event runs.
                    PromotionControl.GetStatus(LocaleControl.LanguageCode, LoginControl.ChannelIdNumber, (promotionResult) =>
                    {
                        if (promotionResult != PromotionControl.GET_STATUS_RESULT.Ok)
                        {
                            ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, OnRetry(SetStateLoading));
                            return;
                        }
                        next();
                    });
                });
            });
        }

        /// <summary>
        /// Settles the purchases that the server holds unfinished and shows what they gave, and
        /// takes the products bought before (no first-purchase badge), then goes on with next; a
        /// failure asks to retry the loading.
        /// </summary>
        private void LoadPurchases(System.Action next)
        {
            StoreControl.UpdateIncompleteTransaction((updateResult, list) =>
            {
                StoreControl.GetFirstPurchaseStatus((firstResult) =>
                {
                    if (updateResult != StoreControl.UPDATE_RESULT.Ok || firstResult != StoreControl.GET_FIRST_PURCHASE_STATUS_RESULT.Ok)
                    {
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, OnRetry(SetStateLoading));
                        return;
                    }
                    if (list == null)
                    {
                        next();
                        return;
                    }
                    ProvideControl.Clear();
                    ProvideControl.AddRewards(list, string.Empty);
                    ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, LocaleControl.GetString(60201001), LocaleControl.GetString(60202001), LocaleControl.GetString(60204001)));
                    ProvideControl.Open(next, string.Empty);
                });
            });
        }

        /// <summary>
        /// Takes the weekly and the daily league, whose rewards and boards the lobby shows, then
        /// goes on with next; a failure asks to retry the loading.
        /// </summary>
        private void LoadRanks(System.Action next)
        {
            LeagueWeeklyControl.GetRank((weeklyResult) =>
            {
                LeagueDailyControl.GetRank((dailyResult) =>
                {
                    if (weeklyResult != LeagueControl.LEAGUE_GET_RANK_RESULT.Ok || dailyResult != LeagueControl.LEAGUE_GET_RANK_RESULT.Ok)
                    {
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, OnRetry(SetStateLoading));
                        return;
                    }
                    next();
                });
            });
        }

        private void SetStateLoadEmblems()
        {
            SetState(STATE.Loading);
            {
                if (!EmblemInfo.IsLoaded)
                {
                    EmblemInfo.BuildEmblemsRuntime(new CancellableSignal());
                }
                StateTask(() =>
                {
                    if (EmblemInfo.IsLoaded)
                    {
                        MainView.UpdateLoadingGauge(1);
                        SetStateTouch();
                    }
                });
            }
        }

        /// <summary>
        /// The tables that need no server request of their own. StoreControl's unfinished
        /// purchases and the attendance list come with their jobs; LoadStatus takes the missions.
        /// </summary>
        private void OpenTables()
        {
            LevelControl.Open();
            ThemeControl.Open();
            MusicRankingControl.Open();
            ResultControl.Open();
            MissionDailyControl.Open();
            MissionControl.Open();
            AttendanceControl.Open();
            AttendanceConsecutiveControl.Open();
            AttendanceSystemControl.Open();
            TutorialControl.Open();
            // The tutorial's song: Neon Run of the solo act.
            TutorialControl.TutorialMusicCode = 53;
            SubscribeRewardControl.Open();
            WordFilterControl.Open();
            LeagueNpcControl.Open();
            LeagueWeeklyRewardControl.Open();
            LeagueDailyRewardControl.Open();
            DiamondStoreControl.Open();
            HeadphoneStoreControl.Open();
            MonthlyFeeStoreControl.Open();
            PackageStoreControl.Open();
            RecommendStoreControl.Open();
            RhythmPointStoreControl.Open();
            CardStoreControl.Open();
            CardInvenExpandStoreControl.Open();
            ForceClearControl.Open();
            BillingSystemControl.Open();
            StoreControl.Open();
            ProvideControl.Open();
            PurchasePopupControl.Open();
        }

        private void SetStateTouch()
        {
            SetState(STATE.Touch);
            {
                MainView.HideLoadingGauge();
                MainView.ShowTitleIntro(true);
                if (AnySdkControl.UseChannel)
                {
                    MainView.ShowTouchKameleon5DSYText();
                }
                else
                {
                    MainView.ShowTouchText();
                }
                // The whole screen takes the touch.
                MainView.BtnTutorial.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// A new player plays the tutorial's sync song first; the others go to the Lobby.
        /// </summary>
        private void OnTouch()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            if (!TutorialControl.PlayTutorialAutoSync())
            {
                SetStateOpenScene(SceneControl.SCENE_TYPE.Lobby);
            }
        }

        protected override void OnBack()
        {
            ViewControl.OpenExitPopup();
        }
    }
}
