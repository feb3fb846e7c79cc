/*
 * Provides the shared UI layer that sits above every scene. Open sets frame rate, input, popup
 * defaults and emblem paths, loads shared textures, registers background movies, and subscribes
 * handlers to the observer map and the broadcast tunnel; Close undoes the same steps. The observer
 * handlers read current values from UserControl and the league controls and push them into the
 * user info panel. UpdateScene and the layout helpers pick which panels and which movie are active
 * for each scene type. Screen lock is a five-bit mask set and cleared by broadcast events, and the
 * remaining static methods build view parameter objects for cards, music, rankings and rewards or
 * open popups filled with localized strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.app.scene;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.util;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control.remote;
using com.quaretra.superstar.app.control.external;

namespace com.quaretra.superstar.app.control
{
    /// <summary>
    /// All state is static, so there is exactly one UI layer per process; Open and Close bracket
    /// its lifetime and every handler registered by Open is removed by Close.
    /// </summary>
    public static class ViewControl
    {
        private static readonly string CLASSNAME = "ViewControl";

        /// <summary>
        /// True only between a completed Open and the next Close; Close checks it, so calling Close
        /// when nothing is open does nothing.
        /// </summary>
        public static bool IsOpened { get; private set; }

        /// <summary>
        /// The camera handed to Open; Open turns off its multi-touch and Close sets it back to
        /// null.
        /// </summary>
        public static UICamera MainCam { get; private set; }
        
        /// <summary>
        /// Each lock source gets its own bit (1, 2, 4, 8, 16), so any mix of sources can be held in
        /// ScreenLockFlags at once and one source can be cleared without touching the others.
        /// </summary>
        private const uint FLAG_SCREEN_LOCK_POPU = 1 << 0;
        private const uint FLAG_SCREEN_LOCK_FADE = 1 << 1;
        private const uint FLAG_SCREEN_LOCK_LOAD = 1 << 2;
        private const uint FLAG_SCREEN_LOCK_WAIT = 1 << 3;
        private const uint FLAG_SCREEN_LOCK_SCEN = 1 << 4;

        #region ================== LOADING TIP ==================
        /// <summary>
        /// Number of consecutive tip strings available; GetLoadingTip reshuffles as soon as this no
        /// longer matches the length of the current shuffle.
        /// </summary>
        public static int LoadingTipCount { get; set; }
        public static float LoadingTipTerm { get; set; }
        /// <summary>
        /// Position of the next entry to hand out from LoadingTipSuffle; reset to 0 on every
        /// reshuffle.
        /// </summary>
        private static int LoadingTipIndex = 0;
        /// <summary>
        /// A permutation of 0..LoadingTipCount-1, built lazily on the first GetLoadingTip call and
        /// rebuilt when used up or when the count changes.
        /// </summary>
        private static int[] LoadingTipSuffle = null;

        #endregion

        /// <summary>
        /// Entry point for the UI layer. It calls Close first, so a second Open with a new camera
        /// releases textures, purges popups, destroys panels and unregisters every handler before
        /// registering them again, which keeps each handler registered only once.
        /// </summary>
        public static void Open(UICamera cam)
        {
            // Close returns at its IsOpened guard when nothing is open yet, so the first Open pays
            // nothing for this call.
            Close();

            IsOpened = true;
            MainCam = cam;

            Popup.ClearEnv();

            // Caps rendering at 60 frames per second for every scene that follows.
            Application.targetFrameRate = 60;
            NGUIPosition.Setup(1136f, 640f);
            ScreenReducer.Resolutions.Add(new ScreenReducer.ResolutionInfo(1366, 768));
            // Multi-touch is turned off both in Unity's Input and on the NGUI camera, so a second
            // finger is ignored by both.
            Input.multiTouchEnabled = false;
            MainCam.allowMultiTouch = false;
            UICamera.EnableProcessTouch = true;
            UICamera.EnableProcessOthers = true;
            // Popup-wide defaults are assigned here, before any of the popup helpers below can
            // open a popup.
            Popup.DefaultInsivibleScene = true;
            Popup.DefaultSoundClose = AssetControl.SOUND_CLOSE;
            Popup.DefaultSoundCancel = AssetControl.SOUND_CANCEL;
            Popup.DefaultSoundDecide = AssetControl.SOUND_DECIDE;
            Popup.DefaultSoundSelect = AssetControl.SOUND_SELECT;
            // The emblem install folder and CSV path are static fields on EmblemInfo, so they are
            // filled from AssetControl before any emblem is loaded.
            EmblemInfo.PATH_INSTALL_FOLDER = AssetControl.PATH_FOLDER_IMAGE_EMBLEM;
            EmblemInfo.PATH_INSTALL_CSV = AssetControl.PATH_FILE_EMBLEM_LOADING;

            // These five controls load their textures here and unload them in Close in the same
            // set; adding a control to one list needs the matching call in the other.
            CardControl.LoadTextures();
            GroupControl.LoadTextures();
            UserControl.LoadTextures();
            InventoryControl.LoadTextures();
            LeagueWeeklyControl.LoadTextures();

            // The movie panel is tested with Unity's object truthiness, which is also false for a
            // destroyed component, so movies are registered only when a live panel exists.
            var panels = GamePanels.Instance;
            var movie = panels.Movie;
            
            if (movie)
            {
                // Each clip is keyed by the integer value of its MOVIE_TYPE; ShowOutGameLayout
                // later passes the same integer to Movie.Open, so enum values and these keys must
                // stay aligned. The URL is rebuilt by MakeFileUrl and the raw asset name is passed
                // alongside.
                movie.Add((int)MOVIE_TYPE.Empty, MakeFileUrl.Rebuild(AssetControl.VIDEO_EMPTY), AssetControl.VIDEO_EMPTY);
                movie.Add((int)MOVIE_TYPE.Main, MakeFileUrl.Rebuild(AssetControl.VIDEO_MAIN), AssetControl.VIDEO_MAIN);
                movie.Add((int)MOVIE_TYPE.Easy, MakeFileUrl.Rebuild(AssetControl.VIDEO_EASY), AssetControl.VIDEO_EASY); 
                movie.Add((int)MOVIE_TYPE.Normal, MakeFileUrl.Rebuild(AssetControl.VIDEO_NORMAL), AssetControl.VIDEO_NORMAL);
                movie.Add((int)MOVIE_TYPE.Hard, MakeFileUrl.Rebuild(AssetControl.VIDEO_HARD), AssetControl.VIDEO_HARD); 
                movie.Add((int)MOVIE_TYPE.Gem, MakeFileUrl.Rebuild(AssetControl.VIDEO_GEM), AssetControl.VIDEO_GEM); 
                // The built-in clip is registered separately through SetBuiltIn rather than under
                // a MOVIE_TYPE key.
                movie.SetBuiltIn(MakeFileUrl.Rebuild(AssetControl.VIDEO_BUILTIN), AssetControl.VIDEO_BUILTIN);
            }
            else
            {
                // nothing
            }

            var user = GamePanels.Instance.User;
            
            // Each top-bar button first turns off GroupPanelView.AutoScrollPage, then routes to
            // the profile popup or to the shop opened with the matching ShopPopup type (cash, gold
            // or ticket).
            user.AddEvent((int)UserInfo.Event.ON_BUTTON_PROFILE, (evt, go) => { GroupPanelView.AutoScrollPage = false; OnProfile(); });
            user.AddEvent((int)UserInfo.Event.ON_BUTTON_CASH, (evt, go) => { GroupPanelView.AutoScrollPage = false; OnShop(ShopPopup.TYPE.Cash); });
            user.AddEvent((int)UserInfo.Event.ON_BUTTON_GOLD, (evt, go) => { GroupPanelView.AutoScrollPage = false; OnShop(ShopPopup.TYPE.Gold); });
            user.AddEvent((int)UserInfo.Event.ON_BUTTON_TICKET, (evt, go) => { GroupPanelView.AutoScrollPage = false; OnShop(ShopPopup.TYPE.Ticket); });

            var noti = GamePanels.Instance.Noti;
            
            if (noti != null)
            {
                // The ticker receives a function instead of a string; each call to TextFunc
                // dequeues the next message from NotificationControl.
                noti.TextFunc = () => NotificationControl.Dequeue();
            }

            // Every Regist here has a matching Unregist in Close with the same event id and
            // handler; a pair left out of sync would keep a handler alive after Close.
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_PROFILE_ALL, OnUpdateUserInfo);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_DIAMONDS, OnUpdateDiamonds);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_RHYTHM_POINTS, OnUpdateRhythmPoint);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_HEADPHONE, OnUpdateHeadphone);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_HEADPHONE_TIME, OnUpdateHeadphoneTime);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_NICKNAME, OnUpdateNickname);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_PROFILE_IMAGE, OnUpdateProfileImage);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_MARK, OnUpdateMark);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_EMBLEM, OnUpdateEmblem);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_LEVEL, OnUpdateLevel);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_EXP, OnUpdateExp);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_LEAGUE, OnUpdateLeague);
            ObserverMap.Regist((int)ObserverClass.Event.UPDATE_NOTIFICATION, OnUpdateNotification);
            
            // The five lock events go through one-line wrappers into OnScreenLocked, and scene
            // hide/show are forwarded to SceneControl. Remove in Close works with a fresh
            // method-group delegate because delegates to the same static method compare equal.
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCREEN_LOCKED_POPUP, ScreenLock_Popup);
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCREEN_LOCKED_FADE, ScreenLock_Fade);
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCREEN_LOCKED_LOADING_INDICATOR, ScreenLock_LoadingIndicator);
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCREEN_LOCKED_WAIT, ScreenLock_Wait);
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCREEN_LOCKED_SCENE_CONTROL, ScreenLock_SceneControl);
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCENE_HIDE, OnSceneHide);
            BroadcastTunnel<int, bool>.Add(BroadcastEvent.SCENE_SHOW, OnSceneShow);
        }

        /// <summary>
        /// The tunnel hands handlers only a bool, so each wrapper supplies the event id that
        /// OnScreenLocked needs to choose its flag bit.
        /// </summary>
        private static void ScreenLock_Popup(bool on) { OnScreenLocked(BroadcastEvent.SCREEN_LOCKED_POPUP, on); }
        private static void ScreenLock_Fade(bool on) { OnScreenLocked(BroadcastEvent.SCREEN_LOCKED_FADE, on); }
        private static void ScreenLock_LoadingIndicator(bool on) { OnScreenLocked(BroadcastEvent.SCREEN_LOCKED_LOADING_INDICATOR, on); }
        private static void ScreenLock_Wait(bool on) { OnScreenLocked(BroadcastEvent.SCREEN_LOCKED_WAIT, on); }
        private static void ScreenLock_SceneControl(bool on) { OnScreenLocked(BroadcastEvent.SCREEN_LOCKED_SCENE_CONTROL, on); }
        /// <summary>
        /// The bool value is ignored; which event fired is what decides between hiding and showing
        /// the scene.
        /// </summary>
        private static void OnSceneHide(bool value) { SceneControl.HideScene(); }
        private static void OnSceneShow(bool value) { SceneControl.ShowScene(); }

        /// <summary>
        /// Plays the select sound and opens the info popup with both the weekly and the daily
        /// ranking of the current user; no result callback is attached.
        /// </summary>
        private static void OnProfile()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);

            var param = new UserInfoPopup.Params(
                    LeagueWeeklyControl.MyRanking, 
                    LeagueDailyControl.MyRanking);
            
            Popup.Open("Popup_Info", param, null);
        }

        /// <summary>
        /// Collects product image paths for only the store that matches the requested shop type,
        /// preloads them behind the loading indicator, and opens the shop popup from the preload
        /// callback so it appears after the preload reports completion. A type outside the three
        /// cases leaves the list empty.
        /// </summary>
        private static void OnShop(ShopPopup.TYPE type)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);

            List<WWWFile.DownloadPath> downloadFileList = new List<WWWFile.DownloadPath>();

            switch (type)
            {
            case ShopPopup.TYPE.Cash:
                for (int i = 0; i < DiamondStoreControl.DisplayList.Count; i++)
                {
                    var info = DiamondStoreControl.DisplayList[i];

                    AssetControl.AddPathSafe(downloadFileList, info.ProductImageDownloadPath);
                }
                break;
            case ShopPopup.TYPE.Gold:
                for (int i = 0; i < RhythmPointStoreControl.DisplayList.Count; i++)
                {
                    var info = RhythmPointStoreControl.DisplayList[i];

                    AssetControl.AddPathSafe(downloadFileList, info.ProductImageDownloadPath);
                }
                break;
            case ShopPopup.TYPE.Ticket:
                for (int i = 0; i < HeadphoneStoreControl.DisplayList.Count; i++)
                {
                    var info = HeadphoneStoreControl.DisplayList[i];

                    AssetControl.AddPathSafe(downloadFileList, info.ProductImageDownloadPath);
                }
                break;
            }
            
            // The indicator is turned on before the preload starts and turned off first thing
            // inside its completion callback, so it covers the whole download.
            LoadingIndicator.Active();

            AssetControl.PreloadTexture(downloadFileList, () =>
            {
                LoadingIndicator.Complete();
                
                // Icon and title come from fixed locale codes; the requested type is passed
                // through so the popup knows which store to show.
                var param = new ShopPopup.Params();
                param.icon = LocaleControl.GetString(LocaleCode._60101001);
                param.title = LocaleControl.GetString(LocaleCode._60102001);
                param.type = type;

                // The empty result handler means closing the shop needs no follow-up from here.
                Popup.OpenByScene("Popup_Shop", param, (pop, btn) =>
                {
                });
            });
        }

        /// <summary>
        /// Full refresh of the user info panel. It returns early when GamePanels or its user panel
        /// is missing (Unity truthiness), then gathers every displayed value from UserControl and
        /// the league controls into one UserInfo.Param.
        /// </summary>
        private static void OnUpdateUserInfo(int evt, object action)
        {
            if(!GamePanels.Instance)
            {
                return;
            }

            var user = GamePanels.Instance.User;

            if(!user)
            {
                return;
            }

            var param = new UserInfo.Param();
            
            // -1 marks "no profile artist"; ToProfilePath treats any negative code as a request
            // for the empty face texture.
            var profileArtistCode = (UserControl.ProfileArtist != null) ? UserControl.ProfileArtist.Code : (short)-1;

            param.nickname = UserControl.Nickname;
            param.faceTexturePath = ToProfilePath(profileArtistCode);
            param.isMark = UserControl.IsSuper;
            param.leagueTexture = LeagueWeeklyControl.TinyTrophy;
            param.level = UserControl.Level;
            // The ratio of current exp to the level's requirement is clamped into 0..1, so exp at
            // or above the requirement still shows a full bar and never overflows it.
            param.exp = Mathf.Clamp01(UserControl.Exp / UserControl.LevelData.Exp);
            param.rhythmPoint = UserControl.RhythmPoint;
            param.diamond = UserControl.Diamond;
            param.headphone = UserControl.Headphone;
            // True while current headphones are below the rechargeable cap: 3 of 5 gives true, 5
            // of 5 gives false.
            param.isRemaining = UserControl.Headphone < UserControl.MaxRechagableHeadphone;

            // Stays -1, which gives the empty emblem, unless the weekly ranking has a card item
            // and the inventory holds a group item for that card's group.
            short groupCode = -1;
            var myRanking = LeagueWeeklyControl.MyRanking;
            // The null-conditional yields null when there is no weekly ranking, so the emblem
            // lookup below is skipped instead of throwing.
            var myCardItem = myRanking?.CardItem;
            
            if (myCardItem != null)
            {
                var myCard = myCardItem.Card;
                var myGroupCode = myCard.GroupCode;
                var findGroup = InventoryControl.FindToGroupItem(myGroupCode);

                if (findGroup != null)
                {
                    groupCode = findGroup.Group.Code;
                }
            }
            
            param.emblemTexturePath = ToEmblemPath(groupCode);

            user.UpdateProfileAll(param);
        }

        /// <summary>
        /// Like the other single-field handlers, this ignores both arguments and reads the current
        /// value from UserControl, so it always shows the latest state whatever the event carried.
        /// </summary>
        private static void OnUpdateDiamonds(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                user.UpdateDiamond(UserControl.Diamond);
            }
        }

        private static void OnUpdateRhythmPoint(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                user.UpdateRhythmPoint(UserControl.RhythmPoint);
            }
        }

        private static void OnUpdateHeadphone(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                // Passes the same "below the rechargeable cap" flag that the full refresh
                // computes, so both paths agree.
                user.UpdateHeadphone(UserControl.Headphone, UserControl.Headphone < UserControl.MaxRechagableHeadphone);
            }
        }

        private static void OnUpdateHeadphoneTime(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                user.UpdateTicketRemainingTime(UserControl.HeadphoneRemainingTime);
            }
        }

        private static void OnUpdateNickname(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                user.UpdateName(UserControl.Nickname);
            }
        }

        private static void OnUpdateProfileImage(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if(user != null)
            {
                // Uses the same -1 fallback as the full refresh when no profile artist is set.
                user.UpdateFace(ToProfilePath((UserControl.ProfileArtist != null) ? UserControl.ProfileArtist.Code : (short)-1));
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one reads the action argument, unboxing it to int before
        /// the comparison.
        /// </summary>
        private static void OnUpdateMark(int evt, object action)
        {
            // 마크 타입 변경시에만 동작함
            if ((int)action == (int)Command.TYPE.MARK)
            {
                var user = GamePanels.Instance.User;

                if (user != null)
                {
                    user.UpdateMark(UserControl.IsSuper);
                }
            }
        }

        /// <summary>
        /// Updates the emblem only when ranking, card item and group item all resolve; otherwise
        /// the panel keeps its current emblem, whereas the full refresh would fall back to the
        /// empty emblem.
        /// </summary>
        private static void OnUpdateEmblem(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                var myRanking = LeagueWeeklyControl.MyRanking;
                var myCardItem = myRanking?.CardItem;
                
                if (myCardItem != null)
                {
                    var myCard = myCardItem.Card;
                    var myGroupCode = myCard.GroupCode;
                    var myGroupItem = InventoryControl.FindToGroupItem(myGroupCode);
                    
                    if (myGroupItem != null)
                    {
                        user.UpdateEmblem(ToEmblemPath(myGroupItem.Group.Code));
                    }
                }
            }
        }

        private static void OnUpdateLevel(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                user.UpdateLevel(UserControl.Level);
            }
        }

        private static void OnUpdateExp(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                // Same clamped ratio as the full refresh, so a level-up refresh never draws past a
                // full bar.
                user.UpdateExp(Mathf.Clamp01(UserControl.Exp / UserControl.LevelData.Exp));
            }
        }

        private static void OnUpdateLeague(int evt, object action)
        {
            var user = GamePanels.Instance.User;

            if (user != null)
            {
                // Trophy texture and class name are sent together so the two never show different
                // leagues.
                user.UpdateLeague(LeagueWeeklyControl.TinyTrophy, LeagueWeeklyControl.ClassName);
            }
        }

        /// <summary>
        /// Pushes speed and interval only while the ticker's own GameObject is active (activeSelf,
        /// not the parent hierarchy); an inactive ticker keeps its previous settings until this
        /// runs again.
        /// </summary>
        public static void OnUpdateNotification(int evt, object action)
        {
            var notification = GamePanels.Instance.Noti;
            
            if (notification != null && notification.gameObject.activeSelf)
            {
                notification.ScrollSpeed = NotificationControl.ScrollSpeed;
                notification.Interval = NotificationControl.PositionInterval;
                notification.SetActivation();
            }
        }

        /// <summary>
        /// Mirror of Open: purges popups, destroys panels, unloads the same five texture sets and
        /// unregisters every handler Open added. The IsOpened guard makes repeated calls no-ops.
        /// </summary>
        public static void Close()
        {
            if (IsOpened)
            {
                // Cleared before teardown, so a Close reached again during teardown stops at the
                // guard instead of running twice.
                IsOpened = false;
                
                Popup.Purge();
                GamePanels.DestroyAll();
                CardControl.UnloadTextures();
                GroupControl.UnloadTextures();
                UserControl.UnloadTextures();
                InventoryControl.UnloadTextures();
                LeagueWeeklyControl.UnloadTextures();

                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_PROFILE_ALL, OnUpdateUserInfo);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_DIAMONDS, OnUpdateDiamonds);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_RHYTHM_POINTS, OnUpdateRhythmPoint);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_HEADPHONE, OnUpdateHeadphone);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_HEADPHONE_TIME, OnUpdateHeadphoneTime);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_NICKNAME, OnUpdateNickname);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_PROFILE_IMAGE, OnUpdateProfileImage);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_MARK, OnUpdateMark);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_EMBLEM, OnUpdateEmblem);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_LEVEL, OnUpdateLevel);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_EXP, OnUpdateExp);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_LEAGUE, OnUpdateLeague);
                ObserverMap.Unregist((int)ObserverClass.Event.UPDATE_NOTIFICATION, OnUpdateNotification);
                
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCREEN_LOCKED_POPUP, ScreenLock_Popup);
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCREEN_LOCKED_FADE, ScreenLock_Fade);
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCREEN_LOCKED_LOADING_INDICATOR, ScreenLock_LoadingIndicator);
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCREEN_LOCKED_WAIT, ScreenLock_Wait);
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCREEN_LOCKED_SCENE_CONTROL, ScreenLock_SceneControl);
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCENE_HIDE, OnSceneHide);
                BroadcastTunnel<int, bool>.Remove(BroadcastEvent.SCENE_SHOW, OnSceneShow);
                
                // The camera reference is dropped last, after all handlers that might use it are
                // removed.
                MainCam = null;
            }
        }

        /// <summary>
        /// Rebuilds the overlay for a new scene: resets every panel, switches on the set that
        /// belongs to the scene type, attaches the panels to the scene's view under the key "gp",
        /// and then decides whether the floating button is shown. Scene types not listed, such as
        /// Entry, get only the reset.
        /// </summary>
        public static void UpdateScene(SceneControl.SCENE_TYPE sceneType)
        {
            var panels = GamePanels.Instance;

            if (panels)
            {
                // Resetting first gives every layout the same starting state, so each Show method
                // only has to switch on what it needs.
                panels.ResetAll();

                switch (sceneType)
                {
                    case SceneControl.SCENE_TYPE.Lobby:
                    case SceneControl.SCENE_TYPE.Inventory:
                    case SceneControl.SCENE_TYPE.SelectMusic:
                    case SceneControl.SCENE_TYPE.Result:
                        ShowOutGameLayout(sceneType);
                        break;

                    case SceneControl.SCENE_TYPE.Title:
                    case SceneControl.SCENE_TYPE.IngameLoading:
                        ShowOutGameLayoutWithoutUserInfo(sceneType);
                        break;

                    case SceneControl.SCENE_TYPE.Ingame:
                        ShowIngameLayout();
                        break;
                }
            }

            // 씬 설정 이후 
            // 씬에 포함되는 객체기 때문에 씬 오브젝트에 포함되어야 함.
            if (SceneControl.SceneInstance != null)
            {
                SceneControl.SceneInstance.MainViewComponent.AddView("gp", panels);
            }

            // FloatBtn 설정
            var capabilities = (SceneControl.SceneInstance != null) ? SceneControl.SceneInstance.Capabilities : null;
            // A null scene instance or null capabilities counts as "no floating-btn", so the
            // button is cleared in that case.
            bool isFloatingState = capabilities != null && capabilities.ContainsKey("floating-btn");

            // The button is shown only when the scene asks for it and the tutorial is finished;
            // any other combination clears it.
            if (isFloatingState && TutorialControl.IsCompleted)
            {
                AnySdkControl.FBtn.Enable(true);
                AnySdkControl.FBtn.Reset();
                AnySdkControl.FBtn.Show();
            }
            else
            {
                AnySdkControl.FBtn.Clear();
            }
        }

        /// <summary>
        /// Values are implicit: Empty 0, Main 1, Easy 2, Normal 3, Hard 4, Gem 5. They are used as
        /// integer keys for Movie.Add and Movie.Open, so reordering changes which clip each key
        /// plays.
        /// </summary>
        public enum MOVIE_TYPE
        {
            Empty = 0, // default
            Main,
            Easy,
            Normal,
            Hard,
            Gem,
        }

        /// <summary>
        /// Out-game layout for Lobby, Inventory, SelectMusic and Result: user panel and the scene's
        /// movie on. While the tutorial is unfinished the mask is shown once the step has reached
        /// LOBBY; once it is finished the ticker is shown only in Lobby and SelectMusic. User info
        /// is enabled last on every path.
        /// </summary>
        private static void ShowOutGameLayout(SceneControl.SCENE_TYPE sceneType)
        {
            var movieType = GetMovieType(sceneType);
            var panels = GamePanels.Instance;
            
            if (panels)
            {
                panels.User.gameObject.SetActive(true);
                panels.Movie.Open((int)movieType, true);
                panels.Movie.Show();

                if (!TutorialControl.IsCompleted)
                {
                    // The >= comparison depends on tutorial steps being ordered, so every step at
                    // or after LOBBY shows the mask.
                    if (TutorialControl.Step >= TutorialStep.LOBBY)
                    {
                        panels.tutorialMask.gameObject.SetActive(true);
                        
                        // ShowIngameLayout pauses the mask at the BOA_CARD_EQUIP step; coming back
                        // to an out-game scene unpauses it here.
                        if (panels.tutorialMask.pause)
                        {
                            panels.tutorialMask.setPauseState(false);
                        }
                    }
                }
                else
                {
                    // 만일 튜토리얼을 이미 시청한 상태에서 진행해야 하는 상황이라면

                    switch (sceneType)
                    {
                    case SceneControl.SCENE_TYPE.Lobby:
                    case SceneControl.SCENE_TYPE.SelectMusic:
                        panels.Noti.gameObject.SetActive(true);
                        break;
                    }
                }

                panels.User.InfoEnable(true);
            }
        }

        /// <summary>
        /// Used for Title and IngameLoading: only the movie is opened, and the user and ticker
        /// panels stay as ResetAll left them.
        /// </summary>
        private static void ShowOutGameLayoutWithoutUserInfo(SceneControl.SCENE_TYPE sceneType)
        {
            var movieType = GetMovieType(sceneType);
            var panels = GamePanels.Instance;

            if (panels)
            {
                panels.Movie.Open((int)movieType, true);
                panels.Movie.Show();
            }
        }

        /// <summary>
        /// In-game layout: the front panel is hidden and the movie closed. The tutorial mask is
        /// paused only while the tutorial is unfinished, the mask exists and the step is exactly
        /// BOA_CARD_EQUIP.
        /// </summary>
        private static void ShowIngameLayout()
        {
            var panels = GamePanels.Instance;

            if (panels)
            {
                panels.FrontPanel.gameObject.SetActive(false);
                
                if (!TutorialControl.IsCompleted 
                && (panels.tutorialMask) 
                && TutorialControl.Step == TutorialStep.BOA_CARD_EQUIP)
                {
                    panels.tutorialMask.setPauseState(true);
                }

                panels.Movie.Close();
            }
        }

        /// <summary>
        /// Entry and Title give Empty; SelectMusic picks by the selected difficulty and falls back
        /// to Easy for any other value; every other scene gives Main. Gem is never returned by this
        /// method.
        /// </summary>
        public static MOVIE_TYPE GetMovieType(SceneControl.SCENE_TYPE scene)
        {
            switch (scene)
            {
                case SceneControl.SCENE_TYPE.Entry:
                case SceneControl.SCENE_TYPE.Title:
                    return MOVIE_TYPE.Empty;
                case SceneControl.SCENE_TYPE.SelectMusic:
                    var mode = GameControl.SelectedDifficult;

                    if (mode == Difficult.EASY)			return MOVIE_TYPE.Easy;
                    if (mode == Difficult.NORMAL)		return MOVIE_TYPE.Normal;
                    if (mode == Difficult.HARD)			return MOVIE_TYPE.Hard;
                    return MOVIE_TYPE.Easy; // default
                default:
                    return MOVIE_TYPE.Main;
            }
        }
        
        /// <summary>
        /// Clears the scene-control lock bit, then turns on the user and notification panels only
        /// for capability keys the current scene declares. It never turns a panel off;
        /// HideSceneLayout is its counterpart.
        /// </summary>
        public static void ShowSceneLayout()
        {
            // Once Open has registered ScreenLock_SceneControl, this notify reaches OnScreenLocked
            // and clears FLAG_SCREEN_LOCK_SCEN.
            BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_SCENE_CONTROL, false);

            Dictionary<string, string> capabilities = SceneControl.SceneInstance != null ? SceneControl.SceneInstance.Capabilities : null;
            
            var panels = GamePanels.Instance;

            if(panels)
            {
                if(capabilities != null && capabilities.ContainsKey("user-info"))     panels.User.gameObject.SetActive(true);
                if(capabilities != null && capabilities.ContainsKey("notification"))  panels.Noti.gameObject.SetActive(true);
            }
        }
        
        public static void HideSceneLayout()
        {
            // Sets the scene-control lock bit through the same broadcast path, then hides both
            // panels without checking capabilities.
            BroadcastTunnel<int, bool>.Notify(BroadcastEvent.SCREEN_LOCKED_SCENE_CONTROL, true);
            
            var panels = GamePanels.Instance;

            if (panels)
            {
                panels.User.gameObject.SetActive(false);
                panels.Noti.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides only the ticker, leaving the user panel and the lock flags untouched.
        /// </summary>
        public static void HideNotification()
        {
            var panels = GamePanels.Instance;
            
            if (panels)
            {
                panels.Noti.gameObject.SetActive(false);
            }
        }

        #region SCREEN LOCKED

        /// <summary>
        /// Locked while any bit is set: popup and fade on gives 0b11 = 3, locked; fade off gives 1,
        /// still locked; popup off gives 0, unlocked.
        /// </summary>
        public static bool IsScreenLocked
        {
            get
            {
                return (0 != ScreenLockFlags);
            }
        }

        /// <summary>
        /// One bit per source, not a counter: two "on" calls from the same source followed by one
        /// "off" clear that source's bit.
        /// </summary>
        private static uint ScreenLockFlags = (0);

        /// <summary>
        /// Maps an event id to its flag bit and sets or clears it. An unknown id leaves the flag at
        /// 0, and both |= 0 and &amp;= ~0 leave the mask unchanged.
        /// </summary>
        public static void OnScreenLocked(int evt, bool on)
        {
            uint flag = 0;

            switch (evt)
            {
                case BroadcastEvent.SCREEN_LOCKED_POPUP:
                    flag = FLAG_SCREEN_LOCK_POPU;
                    break;
                case BroadcastEvent.SCREEN_LOCKED_FADE:
                    flag = FLAG_SCREEN_LOCK_FADE;
                    break;
                case BroadcastEvent.SCREEN_LOCKED_LOADING_INDICATOR:
                    flag = FLAG_SCREEN_LOCK_LOAD;
                    break;
                case BroadcastEvent.SCREEN_LOCKED_WAIT:
                    flag = FLAG_SCREEN_LOCK_WAIT;
                    break;
                case BroadcastEvent.SCREEN_LOCKED_SCENE_CONTROL:
                    flag = FLAG_SCREEN_LOCK_SCEN;
                    break;
            }

            if(on)
            {
                ScreenLockFlags |= flag;
            }
            else
            {
                // ~flag keeps every bit except this one: mask 0b10110 (22) with the fade bit
                // 0b00010 becomes 0b10100 (20).
                ScreenLockFlags &= ~flag;
            }
        }

        #endregion

        #region VIEW DATA EXCHANGE

        /// <summary>
        /// A negative code or an unknown artist yields a TexturePath holding only the empty face
        /// texture; a found artist yields its download path with the empty face texture as the
        /// second argument.
        /// </summary>
        public static TexturePath ToProfilePath(short artCode)
        {
            if(0 <= artCode)
            {
                var artistData = ArtistControl.Find(artCode);

                if(artistData != null)
                {
                    return new TexturePath(artistData.ProfileImageDownloadPath, UserControl.EmptyFaceTexture);
                }
            }

            return new TexturePath(UserControl.EmptyFaceTexture);
        }

        /// <summary>
        /// Same pattern as ToProfilePath: a negative or unknown group code gives the empty emblem
        /// alone, and a found group gives its emblem path plus the empty emblem.
        /// </summary>
        public static TexturePath ToEmblemPath(short groupCode)
        {
            if(0 <= groupCode)
            {
                var groupData = GroupControl.Find(groupCode);

                if(groupData != null)
                {
                    return new TexturePath(groupData.EmblemImageDownloadPath, GroupControl.EmptyEmblemTexture);
                }
            }

            return new TexturePath(GroupControl.EmptyEmblemTexture);
        }

        #region WEB

        /// <summary>
        /// Optionally shows the loading indicator, waits through Wait.Active for the given delay,
        /// then opens the web view. The indicator is completed inside the same callback, so it
        /// stays visible for the whole wait.
        /// </summary>
        public static void OpenWebBrowser(string url, float delay = 1f, bool useIndicator = true)
        {
            if (useIndicator)
            {
                LoadingIndicator.Active();
            }
            
            Wait.Active(delay, true, _ =>
            {
                if (useIndicator)
                {
                    LoadingIndicator.Complete();
                }

                WebViewControl.Show(url);
            });
        }

        #endregion
        
        #region MUSIC

        // 곡 이미지,  곡 이름 및 배경 및 폰트 색상, 별, 난이도(미사용).
        // 1 object

        public static MusicObject.Params GetMusicObjectViewData(MusicControl.Data musicData, MusicObject.Params shared = null)
        {
            // When the caller passes a shared Params it is overwritten in place and returned, so
            // lists can reuse one object per row; fields not assigned below keep their earlier
            // values. With null music data only the difficulty is written.
            MusicObject.Params musicObjectParam = (shared != null) ? shared : new MusicObject.Params();

            if (musicData != null)
            {
                musicObjectParam.albumPath = musicData.AlbumImageDownloadPath;
                musicObjectParam.bgColor = musicData.AlbumColorBg;
                musicObjectParam.fontColor = musicData.AlbumColorFont;
                musicObjectParam.musicName = musicData.MusicName;
                musicObjectParam.groupName = musicData.DisplayGroupName;
                // Stars are looked up for the currently selected difficulty, so the same song can
                // show different star counts after the difficulty changes.
                musicObjectParam.starCount = GameControl.GetMusicStarCount(musicData.Code, GameControl.SelectedDifficult);
                musicObjectParam.memberGrade = (int)musicData.MusicType;
            }

            // Written even when musicData is null, so the difficulty display always follows
            // GameControl.SelectedDifficult.
            musicObjectParam.difficult = (int)GameControl.SelectedDifficult;

            return musicObjectParam;
        }

        #endregion

        #region REWARDS

        // 19.09.19 : 주간 : 보상 
        public static RankingPanel.RewardData GetWeeklyRankReward(LeagueWeeklyRewardControl.Data data)
        {
            // Count comes from Quantity, and the item category maps as DIAMOND to Cash, HEADPHONE
            // to Ticket and RHYTHM_POINT to Gold. Any other category leaves rewardType at the
            // value a new RewardData starts with.
            var rewardData = new RankingPanel.RewardData();
            rewardData.count = data.Quantity;

            switch (data.ItemType)
            {
                case ItemCategory.DIAMOND:
                    rewardData.rewardType = RankingPanel.REWARD_TYPE.Cash;
                    break;

                case ItemCategory.HEADPHONE:
                    rewardData.rewardType = RankingPanel.REWARD_TYPE.Ticket;
                    break;

                case ItemCategory.RHYTHM_POINT:
                    rewardData.rewardType = RankingPanel.REWARD_TYPE.Gold;
                    break;
            }

            return rewardData;
        }

        /// <summary>
        /// Same mapping as the weekly version; a category added to one should be added to the other
        /// so both panels agree.
        /// </summary>
        public static RankingPanel.RewardData GetDailyRankReward(LeagueDailyRewardControl.Data data)
        {
            var rewardData = new RankingPanel.RewardData();
            rewardData.count = data.Quantity;

            switch (data.ItemType)
            {
                case ItemCategory.DIAMOND:
                    rewardData.rewardType = RankingPanel.REWARD_TYPE.Cash;
                    break;

                case ItemCategory.HEADPHONE:
                    rewardData.rewardType = RankingPanel.REWARD_TYPE.Ticket;
                    break;

                case ItemCategory.RHYTHM_POINT:
                    rewardData.rewardType = RankingPanel.REWARD_TYPE.Gold;
                    break;
            }

            return rewardData;
        }
        #endregion
        
        /// <summary>
        /// Hands out tips in shuffled order, each once per cycle. With count 3 and shuffle [2,0,1],
        /// calls return tip offsets 2, 0, 1; the fourth call sees index 3 &gt;= 3 and reshuffles.
        /// With count 0 the shuffle is empty and every call returns string.Empty.
        /// </summary>
        public static string GetLoadingTip()
        {
            // Three triggers for a reshuffle: no shuffle yet, a changed tip count, or every entry
            // already used.
            if(LoadingTipSuffle == null || LoadingTipCount != LoadingTipSuffle.Length || LoadingTipIndex >= LoadingTipSuffle.Length)
            {
                LoadingTipSuffle = GenerateLoadingTip(LoadingTipCount);
                LoadingTipIndex = 0;
            }

            if (LoadingTipSuffle != null && 0 < LoadingTipSuffle.Length)
            {
                var suffleIndex = LoadingTipSuffle[LoadingTipIndex++];
                // The locale code is the first tip's code plus the shuffled offset, so the tips
                // have to sit on consecutive codes starting at _170103001.
                return LocaleControl.GetString(LocaleCode._170103001 + suffleIndex);
            }

            return string.Empty;
        }

        /// <summary>
        /// Fisher–Yates shuffle: start from 0..count-1 and swap each position i with a random j in
        /// [i, count). Unity's integer Random.Range excludes its upper bound, so j never runs past
        /// the end and every order is equally likely.
        /// </summary>
        private static int[] GenerateLoadingTip(int count)
        {
            if(0 >= count)
            {
                // A non-positive count returns an empty array rather than null, so the caller's
                // Length checks work without a null test.
                return new int[0];
            }

            int[] suffle = new int[count];

            for (int i = 0; i < suffle.Length; i++)
            {
                suffle[i] = i;
            }

            for (int i = 0; i < suffle.Length; i++)
            {
                var j = UnityEngine.Random.Range(i, suffle.Length);
                var temp = suffle[i];

                suffle[i] = suffle[j];
                suffle[j] = temp;
            }
            
            return suffle;
        }

        #region MAKE 'CARD OBJECT' VIEW DATA
        //      카드의 사진,   카드의 등급 틀,    카드의 별 개수,    카드의 별 맵.
        // 1 object

        public static CardObject.Params GetCardViewData(
                CardControl.SIZE size, 
                InventoryControl.CardItem cardItem, 
                ArtistControl.Data artistData = null, 
                CardObject.Params shared = null)
        {
            // For either size there are three cases: an owned card item gives full data, an artist
            // alone gives that artist's empty photo with the empty tier frame, and neither gives
            // NullTexture. A shared Params is reused in place, so fields set for an earlier card
            // stay unless overwritten.
            CardObject.Params cardViewParam = (shared != null) ? shared : new CardObject.Params();

            if (size == CardControl.SIZE.Small)
            {
                if(cardItem != null)
                {
                    GetSmallCardViewData(cardViewParam, cardItem);
                }
                else if (artistData != null)
                {
                    cardViewParam.photoPath = artistData.SmallEmptyImageDownloadPath;
                    cardViewParam.tierTexture = CardControl.EmptySmallTierTexture;
                }
                else
                {
                    cardViewParam.nullTexture =  CardControl.NullTexture;
                }
            }
            else // Lager
            {
                if (cardItem != null)
                {
                    GetLargeCardViewData(cardViewParam, cardItem);
                }
                else if (artistData != null)
                {
                    cardViewParam.photoPath = artistData.LargeEmptyImageDownloadPath;
                    cardViewParam.tierTexture = CardControl.EmptyLargeTierTexture;
                }
                else
                {
                    cardViewParam.nullTexture = CardControl.NullTexture;
                }
            }

            return cardViewParam;
        }

        private static void GetSmallCardViewData(CardObject.Params p, InventoryControl.CardItem cardItem)
        {
            p.photoPath = cardItem.Card.SmallImageDownloadPath;
            // The tier frame is indexed by Grade, so every grade has to fall within the
            // SmallTierTextures range.
            p.tierTexture = CardControl.SmallTierTextures[cardItem.Grade];
            p.isRCard = cardItem.IsRCard;
            p.useReflection = cardItem.IsReflection;
            p.level = cardItem.Level;
            p.levelTextures = CardControl.GetSmallLevelTextures(cardItem.IsRCard, cardItem.Grade);
        }

        /// <summary>
        /// Fills the same fields as the small version from the large textures, then adds the group
        /// emblem, the theme name image and the artist name image; the group is looked up through
        /// the inventory by the card's group code.
        /// </summary>
        private static void GetLargeCardViewData(CardObject.Params p, InventoryControl.CardItem cardItem)
        {
            p.photoPath = cardItem.Card.LargeImageDownloadPath;
            p.tierTexture = CardControl.LargeTierTextures[cardItem.Grade];
            p.isRCard = cardItem.IsRCard;
            p.useReflection = cardItem.IsReflection;
            p.level = cardItem.Level;
            p.levelTextures = CardControl.GetLargeLevelTextures(cardItem.IsRCard, cardItem.Grade);

            var groupItem = InventoryControl.FindToGroupItem(cardItem.Card.GroupCode);

            p.emblemPath = groupItem.Group.EmblemImageDownloadPath;
            p.themePath = cardItem.Card.Theme.SmallNameImageDownloadPath;
            p.artistPath = cardItem.Card.Artist.NameImageDownloadPath;
        }

        /// <summary>
        /// Returns null for a null card item, so callers can bind the result directly. The bar
        /// value is the score's tier value divided by MaxRCardTierRange, and the score color comes
        /// from the score's tier.
        /// </summary>
        public static CardInfoAbility.Params GetAbilityInfoViewData(InventoryControl.CardItem cardItem)
        {
            if (cardItem != null)
            {
                var abilityData = new CardInfoAbility.Params();

                abilityData.isRCard = cardItem.IsRCard;
                abilityData.score = cardItem.Score;
                abilityData.energy = cardItem.Energy;

                var tier = InventoryControl.ScoreRCard(cardItem.Score);
                var tierValue = InventoryControl.ModRCardTierValue(tier);
                abilityData.barValue = tierValue / InventoryControl.MaxRCardTierRange;
                abilityData.scoreColor = InventoryControl.ScoreRCardTier(cardItem.Score);
                abilityData.maxCardScore = InventoryControl.MaxCardScore;
                abilityData.maxCardEnergy = InventoryControl.MaxCardEnergy;

                return abilityData;
            }

            return null;
        }

        /// <summary>
        /// Returns null for a null card item. Member count comes from the card's group data, and
        /// the theme ability values are copied with ToArray so the popup gets its own array.
        /// </summary>
        public static CardInfoTheme.Params GetThemeInfoViewData(InventoryControl.CardItem cardItem)
        {
            if (cardItem != null)
            {
                var groupData = GroupControl.Find(cardItem.Card.GroupCode);

                return new CardInfoTheme.Params()
                {
                    memberCount = groupData.MemberCount,
                    themeValues = InventoryControl.ThemeAbilityValues.ToArray(),
                    themeLevel = cardItem.ThemeLevel,
                    isRCard = cardItem.IsRCard
                };
            }

            return null;
        }
        #endregion
        
        /// <summary>
        /// Builds one result row, scaled by an animation progress value. With score 8000, best
        /// 10000 and progress 0.5, the row shows score 4000 and rate 0.8 × 0.5 = 0.4; at progress 1
        /// or more it shows 8000 and 0.8 exactly.
        /// </summary>
        public static ResultObject.Params GetResultViewData(GameControl.CardScore cardScore, float bestScore, bool isLeader, float progress, ResultObject.Params shared = null)
        {
            var data = (shared != null) ? shared : new ResultObject.Params();

            // The card parameters are built fresh on every call, even when the outer Params is
            // shared.
            data.cardParam = GetCardViewData(CardControl.SIZE.Small, cardScore.CardItem, cardScore.ArtistData);
            data.isLeader = isLeader;
            
            // Without a card item the theme name falls back to a fixed localized string.
            data.themeName = (cardScore.CardItem != null) 
                    ? cardScore.CardItem.Card.Theme.Name 
                    : LocaleControl.GetString(LocaleCode._100703003);
            
            // Set only when artist data exists; otherwise a shared Params keeps whatever artist
            // name it held before.
            if (cardScore.ArtistData != null)
            {
                data.artistName = cardScore.ArtistData.Name;
            }

            var barScaleA = (cardScore.Score / bestScore);
            
            if (progress < 1f)
            {
                data.score = (int)(cardScore.Score * progress);
                data.rate = barScaleA * progress;
            }
            else
            {
                data.score = cardScore.Score;
                data.rate = barScaleA;
            }

            return data;
        }

        public static RankingObject.Params GetLeagueRankingObjectViewData(LeagueWeeklyControl.RewardRanking ranking, RankingObject.Params shared = null)
        {
            if (ranking != null)
            {
                // Constant true, so weekly league rows always show the comma-formatted score and
                // never the placeholder text.
                const bool isNumberScore = true;

                var param = (shared != null) ? shared : new RankingObject.Params();
                
                var profileCode = ranking.ProfileArtistCode;

                param.isMe = ranking.IsMe;
                param.rank = ranking.Rank;
                param.emblemPath = ToEmblemPath(ranking.EmblemGroupCode);
                param.profilePath = ToProfilePath(profileCode);
                param.isMark = ranking.IsSuper;
                param.nickname = ranking.Name;
                param.isNumberScore = isNumberScore;
                param.score = isNumberScore ? ranking.Score.ToCommaSeparatedString() : LocaleControl.GetString(LocaleCode._80303002);
                param.cardParams = GetCardViewData(CardControl.SIZE.Small, ranking.CardItem);
                return param;
            }

            return null;
        }

        /// <summary>
        /// Unlike the league rows, the score is shown as a number only when it is above zero; zero
        /// or a negative value shows the localized placeholder instead.
        /// </summary>
        public static RankingObject.Params GetMusicRankingObjectViewData(MusicRankingControl.Ranking ranking, MusicRankingControl.Data data, RankingObject.Params shared = null)
        {
            if (ranking != null)
            {
                var isNumberScore = (0 < ranking.Score);

                var param = (shared != null) ? shared : new RankingObject.Params();

                param.isMe = ranking.IsMe;
                param.rank = ranking.Rank;
                param.emblemPath = ToEmblemPath(ranking.EmblemGroupCode);
                param.profilePath = ToProfilePath(ranking.ProfileArtistCode);
                param.isMark = ranking.IsSuper;
                param.nickname = ranking.Name;
                param.isNumberScore = isNumberScore;
                param.score = (isNumberScore) ? ranking.Score.ToCommaSeparatedString() : LocaleControl.GetString(LocaleCode._80303002);
                param.cardParams = GetCardViewData(CardControl.SIZE.Small, ranking.CardItem);
                return param;
            }

            return null;
        }

        /// <summary>
        /// Row builder driven by ranking type and list index: Daily reads LeagueDailyControl, any
        /// other type reads LeagueWeeklyControl. A null entry returns null, even when a shared
        /// Params was supplied.
        /// </summary>
        public static RankingObject.Params GetLeagueRankingObjectViewData(RankingPanel.RANKING_TYPE type, int index, RankingObject.Params shared = null)
        {
            var param = (shared != null) ? shared : new RankingObject.Params();
            const bool isNumberScore = true;

            // for Daily
            if (type == RankingPanel.RANKING_TYPE.Daily)
            {
                var ranking = LeagueDailyControl.RankingList[index];
                if (ranking == null) { return null; }

                // ?? binds tighter than ?:, so this reads as IsMe ? (ProfileArtist?.Code ?? -1) :
                // ranking.ProfileArtistCode; for the current user a missing profile artist becomes
                // -1 and ToProfilePath shows the empty face.
                var profileCode = ranking.IsMe ?  UserControl.ProfileArtist?.Code ?? (short)-1 : ranking.ProfileArtistCode;

                param.isMe = ranking.IsMe;
                param.rank = ranking.Rank;
                param.emblemPath = ToEmblemPath(ranking.EmblemGroupCode);
                
                param.profilePath = ToProfilePath(profileCode);
                param.isMark = ranking.IsSuper;
                
                // For the current user's row the nickname comes from UserControl, like the profile
                // code above, not from the ranking entry.
                param.nickname = param.isMe ? UserControl.Nickname : ranking.Name;

                param.isNumberScore = isNumberScore;
                param.score = isNumberScore ? ranking.Score.ToCommaSeparatedString() : LocaleControl.GetString(LocaleCode._80303002);
                
                param.cardParams = GetCardViewData(CardControl.SIZE.Small, ranking.CardItem);
            }
            else
            {
                var ranking = LeagueWeeklyControl.RankingList[index];
                if (ranking == null) { return null; }

                // Same precedence and -1 fallback as the daily branch.
                var profileCode = ranking.IsMe ?  UserControl.ProfileArtist?.Code ?? (short)-1 : ranking.ProfileArtistCode;

                param.isMe = ranking.IsMe;
                param.rank = ranking.Rank;
                param.emblemPath = ToEmblemPath(ranking.EmblemGroupCode);
                
                param.profilePath = ToProfilePath(profileCode);
                param.isMark = ranking.IsSuper;
                
                param.nickname = param.isMe ? UserControl.Nickname : ranking.Name;

                param.isNumberScore = isNumberScore;
                param.score = isNumberScore ? ranking.Score.ToCommaSeparatedString() : LocaleControl.GetString(LocaleCode._80303002);
                
                param.cardParams = GetCardViewData(CardControl.SIZE.Small, ranking.CardItem);
            }

            return param;
        }
        #endregion

        #region ==================== POPUP ====================
        /// <summary>
        /// When AnySdkControl.DoExit returns true no popup is shown and null is returned; otherwise
        /// a two-button popup opens whose result quits the app only when the OK button was pressed.
        /// </summary>
        public static Popup OpenExitPopup()
        {
            if (AnySdkControl.DoExit())
            {
                return null;
            }

            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._120301001);
            param.title = LocaleControl.GetString(LocaleCode._120302001);
            param.message = LocaleControl.GetString(LocaleCode._120303001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._120304001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._120304002);
            param.backBtnIsOk = true;

            return Popup.Open("Popup_Exit", param, (pop, btn) =>
            {
                if (btn.isOk)
                {
                    SystemControl.Quit();
                }
            });
        }

        public static Popup OpenDebugPopup(string text1, string text2, string text3, Popup.OnResultCallback callback)
        {
            // Convenience overload that labels the single button "EXIT".
            return OpenDebugPopup(text1, text2, text3, "EXIT", callback);
        }

        /// <summary>
        /// Logs all three texts as one warning first, so they reach the log even if the popup never
        /// shows, then opens a popup listing them with only the cancel button labeled.
        /// </summary>
        public static Popup OpenDebugPopup(string text1, string text2, string text3, string btnText, Popup.OnResultCallback callback)
        {
            Debug.LogWarning(string.Format("DEBUG_ERROR:\ntext1:\n{0}\ntext2:\n{1}\ntext3:\n{2}", text1, text2, text3));

            var param = new Popup.Params();

            param.icon = "icon_fail";
            param.title = "DEBUG ERROR";
            param.btnCancelText = btnText;
            param.messageList = new string[] { text1, text2, text3 };

            return Popup.Open("Popup_Debug_3Text", param, callback);
        }

        public static Popup OpenSystemErrorPopup(string msg)
        {
            var param = new Popup.Params();

            param.icon = "icon_fail";
            param.title = "SYSTEM ERROR";
            param.message = msg;
            param.btnOkText = "RESTART";

            // Any button result resets the system; the callback does not check which button was
            // pressed.
            return Popup.Open("Popup_Exception_1Btn", param, (pop, btn) =>
            {
                SystemControl.Reset();
            });
        }

        /// <summary>
        /// Two-button network popup; the caller's callback receives the popup and the pressed
        /// button and decides between retry and quit.
        /// </summary>
        public static Popup OpenNetworkNotConnectedPopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._122001001);
            param.title = LocaleControl.GetString(LocaleCode._122002001);
            param.message = LocaleControl.GetString(LocaleCode._122003001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._122004001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._122004002);

            return Popup.Open("Popup_Exception_2Btn", param, callback);
        }

        /// <summary>
        /// One-button variant whose OK label reuses the locale code that the two-button variant
        /// uses for its cancel button.
        /// </summary>
        public static Popup OpenNetworkNotConnectedIrreduciblePopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._122001001);
            param.title = LocaleControl.GetString(LocaleCode._122002001);
            param.message = LocaleControl.GetString(LocaleCode._122003001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._122004002);
            
            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenDownloadByDataWarningPopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._121601001);
            param.title = LocaleControl.GetString(LocaleCode._121602001);
            param.message = LocaleControl.GetString(LocaleCode._121603001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._121604001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._121604002);

            return Popup.Open("Popup_Exception_2Btn", param, callback);
        }

        /// <summary>
        /// Same as OpenDownloadByDataWarningPopup except for the cancel button's locale code.
        /// </summary>
        public static Popup OpenDownloadByDataWarningPopup_WithSetupWifi(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._121601001);
            param.title = LocaleControl.GetString(LocaleCode._121602001);
            param.message = LocaleControl.GetString(LocaleCode._121603001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._121604001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._121604003);

            return Popup.Open("Popup_Exception_2Btn", param, callback);
        }

        public static Popup OpenDownloadFailedPopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._121701001);
            param.title = LocaleControl.GetString(LocaleCode._121702001);
            param.message = LocaleControl.GetString(LocaleCode._121703001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._121704001);
            
            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }
        
        /// <summary>
        /// The second message line is the code alone, or the code and the comment on separate
        /// lines: code 500 with comment "timeout" gives "500\ntimeout", and a null or empty comment
        /// gives "500".
        /// </summary>
        public static Popup OpenNetworkFailedPopup(int code, Popup.OnResultCallback callback, string comment = null)
        {
            var param = new Popup.Params();
            
            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);

            string newMessage = null;

            if (!string.IsNullOrEmpty(comment))
            {
                newMessage = code + "\n" + comment;
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._121303001),
                newMessage,
            };
            
            param.btnOkText = LocaleControl.GetString(LocaleCode._121304001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._121304004);
            
            return Popup.Open("Popup_Exception_2Btn", param, callback);
        }
        
        /// <summary>
        /// One-button version of the network failure popup with a different lead line and button
        /// text; the code and comment are formatted the same way.
        /// </summary>
        public static Popup OpenNetworkIrreducibleFailedPopup(int code, Popup.OnResultCallback callback, string comment = null)
        {
            var param = new Popup.Params();
            
            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);

            string newMessage = null;
            if (!string.IsNullOrEmpty(comment))
            {
                newMessage = code + "\n" + comment;
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._121303002),
                newMessage,
            };
            param.btnOkText = LocaleControl.GetString(LocaleCode._121304002);
            
            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenApiFailedLeavePopup(int code, Popup.OnResultCallback callback, string comment = null)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);
            
            string newMessage = null;

            if (!string.IsNullOrEmpty(comment))
            {
                // string.Format here gives the same "code\ncomment" text as the concatenation used
                // in the network popups.
                newMessage = string.Format("{0}\n{1}", code, comment);
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._121303002),
                newMessage,
            };
            
            param.btnOkText = LocaleControl.GetString(LocaleCode._121304003);
            
            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }
        
        /// <summary>
        /// A null status is printed as empty, giving "(HTTP STATUS:)" instead of failing.
        /// </summary>
        public static Popup OpenHttpErrorPopup(string status, Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);
            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._121303001),
                string.Format("(HTTP STATUS:{0})", (status != null) ? status : string.Empty),
            };
            param.btnOkText = LocaleControl.GetString(LocaleCode._121304001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._121304004);
            
            return Popup.Open("Popup_Exception_2Btn", param, callback);
        }

        /// <summary>
        /// One-button HTTP popup with its own lead line and button text; the status is formatted as
        /// in OpenHttpErrorPopup.
        /// </summary>
        public static Popup OpenHttpIrreducibleErrorPopup(string status, Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);
            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._124403001),
                string.Format("(HTTP STATUS:{0})", (status != null) ? status : string.Empty),
            };
            param.btnOkText = LocaleControl.GetString(LocaleCode._124404001);
            
            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenGameWrongTimePopup(Popup.OnResultCallback callback)
        {
            // The Contains check adds -7005 to SendErrorDuplicated only once, however often this
            // popup opens.
            if(!ApiExceptControl.SendErrorDuplicated.Contains(-7005))
            {
                ApiExceptControl.SendErrorDuplicated.Add(-7005);
            }
            
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._80201001);
            param.title = LocaleControl.GetString(LocaleCode._80202001);
            param.message = LocaleControl.GetString(LocaleCode._80203001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._80204001);

            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenAssetDataUpdatedPopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._121501001);
            param.title = LocaleControl.GetString(LocaleCode._121502001);
            param.message = LocaleControl.GetString(LocaleCode._121503001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._121504001);

            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenClientUpdatedPopup()
        {
            var param = new Popup.Params();
            
            param.icon     = LocaleControl.GetString(LocaleCode._123101001);
            param.title    = LocaleControl.GetString(LocaleCode._123102001);
            param.message  = LocaleControl.GetString(LocaleCode._123103002);
            param.btnOkText  = LocaleControl.GetString(LocaleCode._123104001);
            
            // No caller callback is accepted, and the empty handler means closing the popup
            // triggers nothing here.
            return Popup.Open("Popup_Exception_1Btn", param, (pop, btn) =>
                    {
                    });
        }

        public static Popup OpenDuplicateLoginPopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._120601001);
            param.title = LocaleControl.GetString(LocaleCode._120602001);
            param.message = LocaleControl.GetString(LocaleCode._120603001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._120604001);

            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenServerMainternancePopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._122101001);
            param.title = LocaleControl.GetString(LocaleCode._122102001);
            param.message = LocaleControl.GetString(LocaleCode._122103001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._122104001);

            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        public static Popup OpenClientStorageErrorPopup(int code, Popup.OnResultCallback callback, string comment = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._121901001);
            param.title = LocaleControl.GetString(LocaleCode._121902001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._121904001);

            string newMessage = null;

            if (!string.IsNullOrEmpty(comment))
            {
                newMessage = string.Format("{0}\n{1}", code, comment);
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._121903001),
                newMessage,    
            };

            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        /// <summary>
        /// Uses hard-coded English strings instead of locale codes, and any button result resets
        /// the system.
        /// </summary>
        public static Popup OpenClientErrorPopup()
        {
            var param = new Popup.Params();

            param.icon = "icon_fail";
            param.title = "ERROR";
            param.message = "CLIEN ERROR";
            param.btnOkText = "OK";

            return Popup.Open("Popup_Exception_1Btn", param, (pop, btn) =>
            {
                SystemControl.Reset();
            });
        }

        public static Popup OpenRestartWithSyncPopup()
        {
            var param = new Popup.Params();
            
            param.icon = LocaleControl.GetString(LocaleCode._124301001);
            param.title = LocaleControl.GetString(LocaleCode._124302001);
            param.message = LocaleControl.GetString(LocaleCode._124303001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._124304001);

            // Takes no callback; whatever button is pressed leads straight to SystemControl.Reset.
            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                // 타이틀 화면으로 초기화
                SystemControl.Reset();
            });
        }

        public static Popup OpenLoginSuccessPopup()
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._110101001);
            param.title = LocaleControl.GetString(LocaleCode._110102001);
            param.message = LocaleControl.GetString(LocaleCode._110203001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._110204001);

            // Login success always ends in SystemControl.Reset, whatever button was pressed.
            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                SystemControl.Reset();
            });
        }

        /// <summary>
        /// The Action-based helpers from here on wrap the caller's callback: the pressed button is
        /// ignored, and the callback runs only when it is non-null.
        /// </summary>
        public static Popup OpenLoginFailedPopup(Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._110301001);
            param.title = LocaleControl.GetString(LocaleCode._110102001);
            param.message = LocaleControl.GetString(LocaleCode._110303001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._110304001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenLoginServerErrorPopup(Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._110801001);
            param.title = LocaleControl.GetString(LocaleCode._110802001);
            param.message = LocaleControl.GetString(LocaleCode._110803001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._110804001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenSignUpSuccessPopup(Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._110401001);
            param.title = LocaleControl.GetString(LocaleCode._110402001);
            param.message = LocaleControl.GetString(LocaleCode._110703001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._110704001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Shared icon, title and button for the sign-up error popups; each caller sets its own
        /// message after this.
        /// </summary>
        private static void SetSignUpErrorParam(Popup.Params param)
        {
            param.icon = LocaleControl.GetString(LocaleCode._111201001);
            param.title = LocaleControl.GetString(LocaleCode._110402001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._111204001);
        }

        public static Popup OpenSignUpEmailDuplicatedPopup(string email, Action callback)
        {
            var param = new Popup.Params();
            SetSignUpErrorParam(param);
            // The address is placed before the localized text, separated by one space.
            param.message = string.Format("{0} {1}", email, LocaleControl.GetString(LocaleCode._111203002));

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenSignUpEmailInvalidPopup(Action callback)
        {
            var param = new Popup.Params();
            SetSignUpErrorParam(param);
            param.message = LocaleControl.GetString(LocaleCode._111703002);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenSignUpServerErrorPopup(Action callback)
        {
            var param = new Popup.Params();
            SetSignUpErrorParam(param);
            param.message = LocaleControl.GetString(LocaleCode._110803001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenRestartWithAlreadyPurchase()
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60601001);
            param.title = LocaleControl.GetString(LocaleCode._60602001);
            param.message = LocaleControl.GetString(LocaleCode._60603002);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60604001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                // 타이틀 화면으로 초기화
                SystemControl.Reset();
            });
        }

        public static Popup OpenChangeEmailSucceedPopup(System.Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._111101001);
            param.title = LocaleControl.GetString(LocaleCode._111002001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._111104001);
            param.message = LocaleControl.GetString(LocaleCode._111103001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Fills the same icon, title and button codes as SetSignUpErrorParam, so the two error
        /// families look the same.
        /// </summary>
        private static void SetChangeEmailErrorParam(Popup.Params param)
        {
            param.icon = LocaleControl.GetString(LocaleCode._111201001);
            param.title = LocaleControl.GetString(LocaleCode._110402001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._111204001);
        }

        public static Popup OpenChangeEmailDuplicatedPopup(string email, System.Action callback)
        {
            var param = new Popup.Params();
            SetChangeEmailErrorParam(param);
            // Same "address, space, localized text" layout as the sign-up duplicate popup.
            param.message = string.Format("{0} {1}", email, LocaleControl.GetString(LocaleCode._111203002));

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenChangeEmailInvalidEmailPopup(System.Action callback)
        {
            var param = new Popup.Params();
            SetChangeEmailErrorParam(param);
            param.message = LocaleControl.GetString(LocaleCode._111703002);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenChangeEmailInvalidPasswordPopup(System.Action callback)
        {
            var param = new Popup.Params();
            SetChangeEmailErrorParam(param);
            param.message = LocaleControl.GetString(LocaleCode._111203001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenChangePasswordSucceedPopup(System.Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._111401001);
            param.title = LocaleControl.GetString(LocaleCode._111302001);
            param.message = LocaleControl.GetString(LocaleCode._111403001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._111404001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenChangePasswordFailedPopup(System.Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._111501001);
            param.title = LocaleControl.GetString(LocaleCode._111302001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._111504001);
            param.message = LocaleControl.GetString(LocaleCode._111503001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenChangeNicknameDuplicatedPopup(string nickname, System.Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._124201001);
            param.title = LocaleControl.GetString(LocaleCode._124202001);
            // The nickname is placed before the localized text, separated by one space.
            param.message = string.Format("{0} {1}", nickname, LocaleControl.GetString(LocaleCode._124203002));
            param.btnOkText = LocaleControl.GetString(LocaleCode._124204001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenChangeNicknameBadPopup(System.Action callback)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._124201001);
            param.title = LocaleControl.GetString(LocaleCode._124202001);
            param.message = LocaleControl.GetString(LocaleCode._124203001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._124204001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Guest-only accounts get callback(false) and no popup; channel accounts get callback with
        /// the channel's logout or switch-account state and no popup; both return null. Only
        /// otherwise does a two-button popup ask, passing btn.isOk to the callback.
        /// </summary>
        public static Popup OpenLogoutPopup(System.Action<bool> callback)
        {
            var param = new Popup.Params();

            if (AnySdkControl.UseGuestOnly)
            {
                if (callback != null)
                {
                    callback(false);
                }

                return null;
            }
            else if(AnySdkControl.UseChannel)
            {
                if (callback != null)
                {
                    callback(AnySdkControl.IsChannelLogout || AnySdkControl.IsChannelSwitchAccount);
                }

                return null;
            }

            param.icon = LocaleControl.GetString(LocaleCode._114001001);
            param.title = LocaleControl.GetString(LocaleCode._114002001);
            param.message = LocaleControl.GetString(LocaleCode._114003001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._114004001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._114004002);
            
            return Popup.Open("Popup_Notice_2Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback(btn.isOk);
                }
            });
        }

        public static Popup OpenIapSimNotMatchPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._150001001);
            param.title = LocaleControl.GetString(LocaleCode._150002001);
            param.message = LocaleControl.GetString(LocaleCode._127103003);
            param.btnOkText = LocaleControl.GetString(LocaleCode._150004001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenBuySucceedPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60301001);
            param.title = LocaleControl.GetString(LocaleCode._60302001);
            param.message = LocaleControl.GetString(LocaleCode._60303001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60304001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenCashShortagePopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60401001);
            param.title = LocaleControl.GetString(LocaleCode._60402001);
            param.message = LocaleControl.GetString(LocaleCode._60403001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60404001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenGoldShortagePopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60401001);
            param.title = LocaleControl.GetString(LocaleCode._60402001);
            param.message = LocaleControl.GetString(LocaleCode._60403002);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60404001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenBuyFailedByInvenFullPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60401001);
            param.title = LocaleControl.GetString(LocaleCode._60402001);
            param.message = LocaleControl.GetString(LocaleCode._60403004);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60404001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenBuyFailedByMaxCardInvenExpandPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60401001);
            param.title = LocaleControl.GetString(LocaleCode._60402001);
            param.message = LocaleControl.GetString(LocaleCode._60403005);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60404001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenItemUpdatePopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60401001);
            param.title = LocaleControl.GetString(LocaleCode._60402001);
            param.message = LocaleControl.GetString(LocaleCode._60403006);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60404001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenBuyFailedByCanceledPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._61301001);
            param.title = LocaleControl.GetString(LocaleCode._61302001);
            param.message = LocaleControl.GetString(LocaleCode._61303001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._61304001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenBuyFailedByIAPMarketPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60601001);
            param.title = LocaleControl.GetString(LocaleCode._60602001);
            param.message = LocaleControl.GetString(LocaleCode._60603001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60604001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// The caller's message fills the locale template's {0} slot; string.Format throws a
        /// FormatException if the template has a malformed placeholder.
        /// </summary>
        public static Popup OpenBuyFailedByIAPMarketWithMessagePopup(string message, System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._60601001);
            param.title = LocaleControl.GetString(LocaleCode._60602001);
            param.message = string.Format(LocaleControl.GetString(LocaleCode._60603003), message);
            param.btnOkText = LocaleControl.GetString(LocaleCode._60604001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static Popup OpenBuyFailedFromChannelPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._62601001);
            param.title = LocaleControl.GetString(LocaleCode._62602001);
            param.message = LocaleControl.GetString(LocaleCode._62603001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._62604001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// With no callback, closing the popup resets the system; with one, only the callback runs
        /// and nothing is reset.
        /// </summary>
        public static Popup OpenBuyFailedByExceptPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._62301001);
            param.title = LocaleControl.GetString(LocaleCode._62302001);
            param.message = LocaleControl.GetString(LocaleCode._62303001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._62304001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    SystemControl.Reset();
                }
            });
        }

        /// <summary>
        /// Critical purchase popup: the code and optional comment are formatted as in the network
        /// popups, and the result callback is passed straight to Popup.Open.
        /// </summary>
        public static Popup OpenIapCriticalErrorPopup(int code, Popup.OnResultCallback callback, string comment = null)
        {
            var param = new Popup.Params();
            
            param.icon = LocaleControl.GetString(LocaleCode._61101001);
            param.title = LocaleControl.GetString(LocaleCode._61102001);
            
            string newMessage = null;

            if (!string.IsNullOrEmpty(comment))
            {
                newMessage = string.Format("{0}\n{1}", code, comment);
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._61103001),
                newMessage,
            };
            param.btnOkText = LocaleControl.GetString(LocaleCode._61104001);
            
            return Popup.Open("Popup_Exception_1Btn", param, callback);
        }

        /// <summary>
        /// Two-button retry prompt; the caller's callback inspects the pressed button to decide
        /// whether to retry.
        /// </summary>
        public static Popup OpenIapRetryPopup(Popup.OnResultCallback callback)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._62441001);
            param.title = LocaleControl.GetString(LocaleCode._62442001);
            param.message = LocaleControl.GetString(LocaleCode._62443001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._62444001);
            param.btnCancelText = LocaleControl.GetString(LocaleCode._62444002);
            
            return Popup.Open("Popup_Notice_2Btn", param, callback);
        }

        /// <summary>
        /// The code and comment are formatted as in the network popups; the caller's Action runs,
        /// if given, whatever button was pressed.
        /// </summary>
        public static Popup OpenGetDataFailedPopup(int code, System.Action callback, string comment = null)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._126101001);
            param.title = LocaleControl.GetString(LocaleCode._126102001);

            string newMessage = null;

            if(!string.IsNullOrEmpty(comment))
            {
                newMessage = code + "\n" + comment;
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._126103001),
                newMessage,  
            };

            param.btnOkText = LocaleControl.GetString(LocaleCode._126104001);

            return Popup.Open("Popup_Exception_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Same structure as OpenGetDataFailedPopup with its own locale codes.
        /// </summary>
        public static Popup OpenSdkType1ErrorPopup(int code, System.Action callback, string comment = null)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._126111001);
            param.title = LocaleControl.GetString(LocaleCode._126112001);

            string newMessage = null;

            if(!string.IsNullOrEmpty(comment))
            {
                newMessage = code + "\n" + comment;
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._126113001),
                newMessage,
            };

            param.btnOkText = LocaleControl.GetString(LocaleCode._126114001);

            return Popup.Open("Popup_Exception_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Same structure as OpenGetDataFailedPopup with locale codes for an expired login session.
        /// </summary>
        public static Popup OpenLoginSessionExpiredPopup(int code, System.Action callback, string comment = null)
        {
            var param = new Popup.Params();

            param.icon = LocaleControl.GetString(LocaleCode._126121001);
            param.title = LocaleControl.GetString(LocaleCode._126122001);

            string newMessage = null;

            if(!string.IsNullOrEmpty(comment))
            {
                newMessage = code + "\n" + comment;
            }
            else
            {
                newMessage = code.ToString();
            }

            param.messageList = new string[]
            {
                LocaleControl.GetString(LocaleCode._126123001),
                newMessage,
            };
            param.btnOkText = LocaleControl.GetString(LocaleCode._126124001);

            return Popup.Open("Popup_Exception_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Like OpenBuyFailedByExceptPopup, a missing callback turns closing the popup into a
        /// system reset.
        /// </summary>
        public static Popup OpenNonexistentMissionPopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);
            param.message = LocaleControl.GetString(LocaleCode._32033001);
            param.btnOkText = LocaleControl.GetString(LocaleCode._32034001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    SystemControl.Reset();
                }
            });
        }

        /// <summary>
        /// Same reset-when-no-callback rule, with its own message code.
        /// </summary>
        public static Popup OpenInvalidSubscribePopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._121801001);
            param.title = LocaleControl.GetString(LocaleCode._121802001);
            param.message = LocaleControl.GetString(LocaleCode._32033002);
            param.btnOkText = LocaleControl.GetString(LocaleCode._32034001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    SystemControl.Reset();
                }
            });
        }

        /// <summary>
        /// Same reset-when-no-callback rule, with its own icon, title and message codes.
        /// </summary>
        public static Popup OpenExpireSubscribePopup(System.Action callback = null)
        {
            var param = new Popup.Params();
            param.icon = LocaleControl.GetString(LocaleCode._32011001);
            param.title = LocaleControl.GetString(LocaleCode._32012001);
            param.message = LocaleControl.GetString(LocaleCode._32033003);
            param.btnOkText = LocaleControl.GetString(LocaleCode._32034001);

            return Popup.Open("Popup_Notice_1Btn", param, (pop, btn) =>
            {
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    SystemControl.Reset();
                }
            });
        }
        #endregion
    }
}
