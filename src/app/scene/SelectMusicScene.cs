/*
 * Runs the song-select screen as three states: Load asks the server for the music list, Intro
 * fills the list and waits for the opening animation, and Select lets touches through. Every
 * handler changes SelectedIndex or GameControl.SelectedDifficult and then calls RefreshSelected,
 * which redraws the tabs, buttons and panels from those two values. The song code and difficulty
 * live in GameControl, so the list opens on the song chosen before, and Next leaves them there for
 * IngameLoadingScene to load the chart. Touches stay blocked from OnOpen until the Intro task sees
 * the animation stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.app.view.selectmusic;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.scene
{
    /// <summary>
    /// Drives SelectMusicView: the song list with its locked songs, the difficulty, the record,
    /// info and star panels, unlocking and the shop; Next starts the selected song.
    /// </summary>
    public class SelectMusicScene : Scene
    {
        /// <summary>
        /// Load and Intro run once per opening, except that a retried Load enters Load again;
        /// Select is reached only from the Intro task.
        /// </summary>
        public enum STATE
        {
            Load,
            Intro,
            Select,
        }

        /// <summary>
        /// Set with as in OnOpen, so it is null if the root view is of another type, and the first
        /// AddEvent then throws.
        /// </summary>
        private SelectMusicView MainView;

        /// <summary>
        /// The songs offered, in list order: during the tutorial only the tutorial's song.
        /// </summary>
        private List<MusicControl.Data> Musics = new List<MusicControl.Data>();

        /// <summary>
        /// An index into Musics, not a song code; Intro clamps it to 0 or more, and OnSelect takes
        /// it from a slot that OnMusicUpdateData numbered.
        /// </summary>
        private int SelectedIndex;

        protected override void OnOpen()
        {
            Capabilities.Add("user-info", string.Empty);
            Capabilities.Add("notification", string.Empty);

            MainView = MainViewComponent as SelectMusicView;
            MainView.AddEvent(SelectMusicView.EVENT.Difficult, (evt, go) => { OnDifficult(go); });
            MainView.AddEvent(SelectMusicView.EVENT.Select, (evt, go) => { OnSelect(go); });
            MainView.AddEvent(SelectMusicView.EVENT.MusicRecord, (evt, go) => { ShowRecord(true); });
            MainView.AddEvent(SelectMusicView.EVENT.Info, (evt, go) => { ShowRecord(false); });
            MainView.AddEvent(SelectMusicView.EVENT.Next, (evt, go) => { OnNext(); });
            MainView.AddEvent(SelectMusicView.EVENT.Shop, (evt, go) => { OnShop(); });
            MainView.AddEvent(SelectMusicView.EVENT.Unlock, (evt, go) => { OnUnlock(); });
            // The circular panel calls OnMusicUpdateData to fill one of its reused slot objects
            // for a list index.
            MainView.MusicListPanel.OnEventUpdateData = OnMusicUpdateData;

            // The tabs are read by position: RefreshSelected and OnDifficult take tab i as the
            // Difficult value i, so these three texts must keep the enum's order.
            MainView.SetDifficultTexts(new string[] { LocaleControl.GetString(35101001), LocaleControl.GetString(35101002), LocaleControl.GetString(35101003) });
            MainView.BtnUnlock.Text = LocaleControl.GetString(35103001);
            MainView.BtnShop.Text = LocaleControl.GetString(35103002);
            MainView.BtnNext.Text = LocaleControl.GetString(35103003);

            MainView.HideAll();
            // Blocking lasts through Load, retries included, and is lifted only by the Intro task.
            MainView.IsTouchBlocking = true;
            SetStateLoad();
        }

        /// <summary>
        /// Takes the records and the locked songs; the indicator that the scene before left on
        /// goes off once they are in.
        /// </summary>
        private void SetStateLoad()
        {
            SetState(STATE.Load);
            {
                // On failure the popup's OK runs Load again and any other button goes back to the
                // lobby; the early return keeps the indicator on meanwhile.
                GameControl.GetMusicList((result) =>
                {
                    if (result != GameControl.GET_MUSIC_LIST_RESULT.Ok)
                    {
                        ViewControl.OpenNetworkFailedPopup(Client.NetworkHandler.lastErrorCode, (pop, btn) =>
                        {
                            if (btn.isOk)
                            {
                                SetStateLoad();
                            }
                            else
                            {
                                SetStateOpenScene(SceneControl.SCENE_TYPE.Lobby);
                            }
                        });
                        return;
                    }
                    LoadingIndicator.Complete();
                    SetStateIntro();
                });
            }
        }

        /// <summary>
        /// Fills the list around the song selected before (the first one when none is), then
        /// takes touches once the intro has played.
        /// </summary>
        private void SetStateIntro()
        {
            SetState(STATE.Intro);
            {
                // Cleared first, so entering Intro again rebuilds the list instead of appending to
                // it.
                Musics.Clear();
                if (TutorialControl.IsCompleted)
                {
                    Musics.AddRange(Storage<short, MusicControl.Data>.Values);
                }
                else
                {
                    // Before the tutorial is completed the list holds just the selected song code,
                    // so SelectedIndex comes out 0.
                    Musics.Add(MusicControl.GetData(GameControl.SelectedMusicCode));
                }
                // FindIndex gives -1 when the code is not in the list, and Math.Max turns that
                // into 0; a code at position 4 gives 4.
                SelectedIndex = Math.Max(0, Musics.FindIndex(music => music.Code == GameControl.SelectedMusicCode));

                MainView.MusicListPanel.SetItemCount(Musics.Count, 0f, false);
                // Jumps to the selected song without animation, after SetItemCount has sized the
                // list.
                MainView.ScrollTo(SelectedIndex, false);
                MainView.ShowOpen();
                MainView.BtnShop.gameObject.SetActive(true);
                MainView.BtnNext.gameObject.SetActive(true);
                ShowRecord(true);
                RefreshSelected();

                // Scene.Update runs this task every frame; SetState(Select) starts a new task
                // list, so the task stops once the animation has ended.
                StateTask(() =>
                {
                    if (!MainView.IsAnimationPlaying)
                    {
                        MainView.IsTouchBlocking = false;
                        SetState(STATE.Select);
                    }
                });
            }
        }

        private void OnMusicUpdateData(UIDraggableCircularPanel.OnEventUpdateDataParam e)
        {
            // offsetIndex is the position in Musics, and controlOriginalArrayIndex picks which
            // reused slot object shows it.
            MusicControl.Data music = Musics[e.offsetIndex];
            SelectMusicSlot slot = MainView.Slots[e.controlOriginalArrayIndex];
            // The slot keeps its list index for OnSelect and is highlighted only when it shows the
            // selected song.
            slot.Refresh(e.offsetIndex, ViewControl.GetMusicObjectViewData(music), GameControl.IsLocked(music.Code), e.offsetIndex == SelectedIndex);
        }

        /// <summary>
        /// Shows the selected song and difficulty everywhere: the list, the tabs, Unlock in place
        /// of a start for a locked song, the record, info and star panels.
        /// </summary>
        private void RefreshSelected()
        {
            MusicControl.Data music = Musics[SelectedIndex];
            bool isLocked = GameControl.IsLocked(music.Code);

            MainView.Refresh();
            for (int i = 0; i < MainView.Difficult.Length; i++)
            {
                MainView.Difficult[i].SetSelected(i == (int)GameControl.SelectedDifficult);
            }
            // A locked song shows Unlock with its price and a disabled start; an open song hides
            // Unlock and enables start.
            MainView.BtnUnlock.gameObject.SetActive(isLocked);
            MainView.BtnUnlock.PriceLabel.text = music.UnlockPrice.ToCommaSeparatedString();
            MainView.EnableStartButton(!isLocked);

            RefreshRecord(music);
            // The selected difficulty's star conditions become texts through ToConditionText for
            // the info panel.
            MainView.MusicInfo.Refresh(Array.ConvertAll(music.GetStarDatas(GameControl.SelectedDifficult), ToConditionText));

            // Totals the stars of every listed song at the selected difficulty against three per
            // song; ten songs with 14 stars show 14 of 30, and the tutorial's single song shows
            // out of 3.
            int starCount = 0;
            foreach (MusicControl.Data one in Musics)
            {
                starCount += GameControl.GetMusicStarCount(one.Code, GameControl.SelectedDifficult);
            }
            MainView.StarTotal.Refresh(starCount, Musics.Count * 3);
        }

        /// <summary>
        /// The song's first of the world comes from the server the first time, and the panel is
        /// shown again when it is in, if the song is still selected.
        /// </summary>
        private void RefreshRecord(MusicControl.Data music)
        {
            // A null record or no loaded ranking fills the score and the world ranker with the
            // same none text.
            MusicRecord record = GameControl.GetRecord(music.Code);
            MusicRankingControl.Data rankData = MusicRankingControl.Get(music.Code);
            MusicRankingControl.Ranking ranker = (rankData != null) ? rankData.WorldRanker : null;
            string none = LocaleControl.GetString(LocaleCode._80303002);

            SelectMusicRecord.Params p = new SelectMusicRecord.Params();
            p.score = (record != null) ? record.score.ToCommaSeparatedString() : none;
            // The star counts cover all three difficulties, whatever difficulty is selected.
            p.starCounts = new int[]
            {
                GameControl.GetMusicStarCount(music.Code, Difficult.EASY),
                GameControl.GetMusicStarCount(music.Code, Difficult.NORMAL),
                GameControl.GetMusicStarCount(music.Code, Difficult.HARD),
            };
            p.rankerName = (ranker != null) ? ranker.Name : none;
            p.rankerScore = (ranker != null) ? ranker.Score.ToCommaSeparatedString() : none;
            MainView.MusicRecord.Refresh(p);

            if (rankData == null)
            {
                MusicRankingControl.LoadRankData(music.Code, false, (data) =>
                {
                    // MainView's Unity truth test is false once the view is destroyed, so a reply
                    // after leaving the scene is dropped; a null reply is dropped too.
                    if (data != null && MainView && Musics[SelectedIndex] == music)
                    {
                        RefreshRecord(music);
                    }
                });
            }
        }

        private static string ToConditionText(MusicControl.Data.StarAcquireData star)
        {
            LocaleControl.LOCALE_CODE code;
            // Each listed condition picks a locale format, and the return fills its placeholder
            // with the star's Value.
            switch (star.Condition)
            {
                case StarAchieveType.CLEAR:
                    code = LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_CLEAR;
                    break;
                case StarAchieveType.COMBO:
                    code = LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_COMBO;
                    break;
                case StarAchieveType.SCORE:
                    code = LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_SCORE;
                    break;
                case StarAchieveType.SPERFECT:
                    code = LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_SPERFECT;
                    break;
                case StarAchieveType.PERFECT:
                    code = LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_PERFECT;
                    break;
                case StarAchieveType.GOOD:
                    code = LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_GOOD;
                    break;
                // Every condition not listed above, the miss limit among them, lands here.
                default:
                    // A miss limit of 0 is no miss at all, as on the result screen.
                    code = (0 < star.Value) ? LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_MISS : LocaleControl.LOCALE_CODE.RESULT_SCORE_LIST_NOMISS;
                    break;
            }
            return string.Format(LocaleControl.GetString(code), star.Value.ToCommaSeparatedString());
        }

        /// <summary>
        /// The record panel and the info panel take turns.
        /// </summary>
        private void ShowRecord(bool isRecord)
        {
            MainView.MusicRecord.gameObject.SetActive(isRecord);
            MainView.MusicInfo.gameObject.SetActive(!isRecord);
        }

        private void OnSelect(GameObject go)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            // The Index was set by OnMusicUpdateData; the scroll to it is animated, unlike the
            // jump in Intro.
            SelectedIndex = go.GetComponent<SelectMusicSlot>().Index;
            MainView.ScrollTo(SelectedIndex, true);
            RefreshSelected();
        }

        /// <summary>
        /// The background movie follows the difficulty.
        /// </summary>
        private void OnDifficult(GameObject go)
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            // The tab's position in MainView.Difficult is cast to Difficult, so tab 0 selects the
            // enum's 0 value.
            GameControl.SelectedDifficult = (Difficult)Array.IndexOf(MainView.Difficult, go.GetComponent<SelectMusicDifficult>());
            GamePanels.Instance.Movie.Open((int)ViewControl.GetMovieType(SceneControl.SCENE_TYPE.SelectMusic), true);
            RefreshSelected();
        }

        private void OnUnlock()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            // The indicator stays on until the purchase answers, and goes off before any popup
            // opens.
            LoadingIndicator.Active();
            StoreControl.BuyForceUnlock(Musics[SelectedIndex], (result) =>
            {
                LoadingIndicator.Complete();
                switch (result)
                {
                    case StoreControl.FORCEUNLOCK_RESULT.Ok:
                        // On success only a redraw is done, which reads IsLocked again to swap
                        // Unlock for the start button.
                        RefreshSelected();
                        break;
                    // A cash shortage has its own popup; every other result opens the generic
                    // purchase failure popup.
                    case StoreControl.FORCEUNLOCK_RESULT.CashShortage:
                        ViewControl.OpenCashShortagePopup();
                        break;
                    default:
                        ViewControl.OpenBuyFailedByExceptPopup();
                        break;
                }
            });
        }

        /// <summary>
        /// The shop opens on the headphones that a play takes.
        /// </summary>
        private void OnShop()
        {
            SoundFx.Play(AssetControl.SOUND_SELECT);
            ShopPopup.Params param = new ShopPopup.Params();
            param.icon = LocaleControl.GetString(60101001);
            param.title = LocaleControl.GetString(60102001);
            param.type = ShopPopup.TYPE.Ticket;
            // No close callback, so nothing is redrawn when the shop closes.
            Popup.OpenByScene("Popup_Shop", param, null);
        }

        /// <summary>
        /// The start button of a locked song is off, so only a playable song gets here.
        /// </summary>
        private void OnNext()
        {
            SoundFx.Play(AssetControl.SOUND_DECIDE);
            // The code is written back from the list so that IngameLoadingScene, which reads
            // GameControl.SelectedMusicCode and SelectedDifficult, loads this song's chart.
            GameControl.SelectedMusicCode = Musics[SelectedIndex].Code;
            SetStateOpenScene(SceneControl.SCENE_TYPE.IngameLoading);
        }

        protected override void OnBack()
        {
            // Back goes to the lobby in every state, Load and Intro included.
            SetStateOpenScene(SceneControl.SCENE_TYPE.Lobby);
        }
    }
}
