/*
 * Shows a player's info popup, built from a weekly and a daily ranking entry, or from the local
 * user's own data when either entry is marked as the player's own. OnBuild sets the fixed
 * localized labels once and then calls UpdateLayout. UpdateLayout refreshes the trophy, profile,
 * level, leader card, emblem and both top-score lists, then shows either the own-player block
 * (settings and account buttons) or the other-player block. Most button handlers hide this popup
 * while a child popup is open and show it again from the child's close callback. Account-changing
 * children also rerun UpdateLayout so the account buttons match the new login state, while the
 * touch-sync button fades out and switches to the in-game loading scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// Every update method casts ParamBuffer to the nested Params type, so the popup must be opened
    /// with an instance of it; any other Popup.Params would fail that cast.
    /// </summary>
    public class UserInfoPopup : Popup
    {
        /// <summary>
        /// Carries the two ranking entries, and either may be null. The popup uses the local user
        /// when isMe is true, otherwise the weekly entry, otherwise the daily entry, and otherwise
        /// blank values.
        /// </summary>
        public class Params : Popup.Params
        {
            public com.quaretra.superstar.app.control.contents.LeagueWeeklyControl.Ranking weeklyRanking
            {
                get;
                set;
            }
            public com.quaretra.superstar.app.control.contents.LeagueDailyControl.Ranking dailyRanking
            {
                get;
                set;
            }

            /// <summary>
            /// A null entry counts as not mine, so two null entries give false; either entry
            /// reporting IsMe is enough for true.
            /// </summary>
            public bool isMe
            {
                get
                {
                    if (weeklyRanking != null && weeklyRanking.IsMe)
                    {
                        return true;
                    }
                    if (dailyRanking != null && dailyRanking.IsMe)
                    {
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Returns -1 when there is no weekly entry or when index is at or past the end of its
            /// list; UpdateLayout treats -1 as an empty slot. Example: a list of 3 entries gives
            /// scores for indexes 0 to 2 and -1 for 3 and 4.
            /// </summary>
            public int WeeklyScore(int index)
            {
                if (weeklyRanking != null && index < weeklyRanking.List.Count)
                {
                    return weeklyRanking.List[index].Score;
                }
                return -1;
            }
            /// <summary>
            /// Same rule as WeeklyScore, applied to the daily list.
            /// </summary>
            public int DailyScore(int index)
            {
                if (dailyRanking != null && index < dailyRanking.List.Count)
                {
                    return dailyRanking.List[index].Score;
                }
                return -1;
            }
            /// <summary>
            /// Looks up the song at index in the daily list by its MusicID through
            /// MusicControl.GetData. An index below 0 or at or past Count returns null, and so does
            /// a null list.
            /// </summary>
            public com.quaretra.superstar.app.control.contents.MusicControl.Data DailyMusic(int index)
            {
                if(dailyRanking.List == null)
                {
                    return null;
                }
                if(dailyRanking == null || index >= dailyRanking.List.Count || index < 0)
                {
                    return null;
                }
                short musicId = dailyRanking.List[index].MusicID;
                return com.quaretra.superstar.app.control.contents.MusicControl.GetData(musicId);
            }
            /// <summary>
            /// Mirrors DailyMusic for the weekly list.
            /// </summary>
            public com.quaretra.superstar.app.control.contents.MusicControl.Data WeeklyMusic(int index)
            {
                if(weeklyRanking.List == null)
                {
                    return null;
                }
                if (weeklyRanking == null || index >= weeklyRanking.List.Count || index < 0)
                {
                    return null;
                }
                short musicId = weeklyRanking.List[index].MusicID;
                return com.quaretra.superstar.app.control.contents.MusicControl.GetData(musicId);
            }

            /// <summary>
            /// Both rankings are stored before isMe is read, because the title choice depends on
            /// them. The icon is the same for both titles, and the X close button is always
            /// enabled.
            /// </summary>
            public Params(com.quaretra.superstar.app.control.contents.LeagueWeeklyControl.Ranking wk, com.quaretra.superstar.app.control.contents.LeagueDailyControl.Ranking dk)
            {
                this.weeklyRanking = wk;
                this.dailyRanking = dk;
                this.icon = com.quaretra.superstar.app.control.LocaleControl.GetString(40101001);

                if (isMe)
                {
                    this.title = com.quaretra.superstar.app.control.LocaleControl.GetString(40102001);
                }
                else
                {
                    this.title = com.quaretra.superstar.app.control.LocaleControl.GetString(40102002);
                }

                this.useBtnX = true;
            }
        }

        public UICache My;                          // 제국 - 마이 익스텐션
        public UICache MyBG;
        public UICache Another;                     // 제국 - 애너더 익스텐션
        public UICache AnotherBG;

        public UILabel BgmSyncHeader;               // 제국 - bgm동기화 라벨
        public UILabel BgmSyncTextDefault;          //       선택 텍스트
        public UILabel BgmSyncTextSlower;           //       선택 텍스트
        /// <summary>
        /// Indexed by Setting.NoteSync; OnBGMSync0 to OnBGMSync4 store indexes 0 to 4.
        /// </summary>
        public UICheckbox[] BgmSync;                // 제국   - bgm동기화 체크박스

        public UILabel TouchSyncHeader;             // 제국 - 수동동기화 라벨
        public com.quaretra.superstar.app.view.CommonButton BtnTouchSync;             // 제국 - 수동동기화 버튼
        public UILabel PerformanceHeader;           // 제국 - 성능 라벨
        public UICheckbox PerformanceHigh;          // 제국 - 성능 체크박스
        public UICheckbox PerformanceLow;           // 제국 - 성능 체크박스
        public UILabel PerformanceHighText;         //        텍스트
        public UILabel PerformanceLowText;          //        텍스트


        public UICache Coupon;

        public UICache Login;                       // 계정 외부시스템
        public UICache Guest;                       // 계정 게스트
        public UICache GuestWithLogout;          
        public UICache SupportOnly;                 // 채널
        public UICache SupportAndLogout;
        public UICache SupportInfoLogout;

        public UILabel GuestHeader1;                // 계정 게스트
        public UILabel GuestHeader2;
        public com.quaretra.superstar.app.view.CommonButton BtnGuestSupport;
        public com.quaretra.superstar.app.view.CommonButton BtnGuestLogin;            
        public com.quaretra.superstar.app.view.CommonButton BtnGuestSignUp;           

        public UILabel GuestWithLogoutHeader1;      
        public UILabel GuestWithLogoutHeader2;      
        public com.quaretra.superstar.app.view.CommonButton BtnGuestWithLogoutSupport; 
        public com.quaretra.superstar.app.view.CommonButton BtnGuestWithLogoutLogout; 
        public com.quaretra.superstar.app.view.CommonButton BtnGuestWithLogoutSignUp; 

        public UILabel LoginHeader1;                // 계정 회원
        public UILabel LoginHeader2;
        public com.quaretra.superstar.app.view.CommonButton BtnLoginSupport;
        public com.quaretra.superstar.app.view.CommonButton BtnLoginChangeEmail;
        public com.quaretra.superstar.app.view.CommonButton BtnLoginChangePassword;
        public com.quaretra.superstar.app.view.CommonButton BtnLoginAnotherLogin;

        public UILabel CouponHeader;                // 제국 - 쿠폰
        public com.quaretra.superstar.app.view.CommonButton BtnCoupon;                // 제국 - 쿠폰 버튼

        public com.quaretra.superstar.app.view.CommonButton BtnCenter;         // 개인 중심

        public com.quaretra.superstar.app.view.CommonButton BtnSupportOnly_Support;

        public UILabel SupportAndLogout_Header1;   
        public UILabel SupportAndLogout_Header2;   
        public com.quaretra.superstar.app.view.CommonButton BtnSupportAndLogout_Support;
        public com.quaretra.superstar.app.view.CommonButton BtnSupportAndLogout_Logout;

        public UILabel SupportInfoLogout_Header1;   
        public UILabel SupportInfoLogout_Header2;
        public com.quaretra.superstar.app.view.CommonButton BtnSupportInfoLogout_Support;
        public com.quaretra.superstar.app.view.CommonButton BtnSupportInfoLogout_Info;
        public com.quaretra.superstar.app.view.CommonButton BtnSupportInfoLogout_Logout;

        public com.quaretra.superstar.app.view.Profile Profile;         // 제국 - 프로필
        public UILabel UserName;
        public UILabel Grade;           

        /// <summary>
        /// UpdateTrophy moves both bases to the same x so the trophy and the class label sit side
        /// by side as one centred pair.
        /// </summary>
        public Transform TrophyBaseTrans;
        public Transform ClassBaseTrans;
        public UITexture Trophy;
        public UILabel Class;                       // 제국 - 클래스
        public UILabel LevelText;                   // 제국 - 레벨
        public UIFrameAnimationGauge ExpGauge;           //        게이지
        public UILabel ExpText;
        public UILabel AbilityScoreText;
        public UILabel AbilityScoreBonusText;
        public UILabel AbilityGoldText;
        public UILabel AbilityGoldBonusText;

        public UILabel EmblemHeader;                // 제국 - 앰블램 라벨
        public UILabel EmblemName;
        public UITexture Emblem;                    //        앰블램
        public UILabel LeaderCardHeader;            // 제국 - 리더 카드 라벨
        public UILabel LeaderCardName;              // 제국 - 리더 카드 정보
        public UILabel LeaderCardTheme;             // 제국 - 리더 카드 정보  값
        public com.quaretra.superstar.app.view.CardObject LeaderCard;             //        카드
        public com.quaretra.superstar.app.view.TopRanking TopWeeklyRank;          // 제국 - 진영 top5
        public com.quaretra.superstar.app.view.TopRanking TopDailyRank;          // 아메라 - 연합 top5

        public UICache SyncLayout;                  // 제국 - 동기화 라벨 상위제이어웃
        public UICache PromotionLayout;             // 글로벌 - 프로모션 라벨 상위제이어웃
        public UICache InfoLayout;                  // 제국 - 인포 라벨 상위제이어웃

        public float SyncLayoutSize;                // 동기화 레이아웃 사이즈
        /// <summary>
        /// When the promotion block is hidden, UpdateMyInfo places the info block at InfoLayoutPos
        /// + PromotionLayoutSize and sets the background height to MyBGSize minus
        /// PromotionLayoutSize.
        /// </summary>
        public float PromotionLayoutSize;           // 프로모션 레이아웃 사이즈
        public float InfoLayoutPos;                 // 인포 라벨 위치
        public float MyBGSize;                      // 마이 백그라운드 사이즈

    
        public UILabel FrameSettingHeader;
        public UICheckbox[] FrameSetting;
        public UILabel[] FrameSettingText;
        private long StartTimeStampSec;
        // The trophy base's x offset as the prefab sets it, before UpdateTrophy moves the base.
        private float? TrophyBaseOffset;

        
        /// <summary>
        /// Picks one data source in this order: the local user when isMe is true, then the weekly
        /// entry, then the daily entry, then blank defaults. The -1 profile path is passed wherever
        /// there is no face to show. Runs from UpdateLayout and again after the edit popup closes.
        /// </summary>
        private void UpdateUserProfile()
        {
            Params p = (Params)ParamBuffer;

            if (p.isMe)
            {
                // The local user's face falls back to the -1 path when no profile artist is set or
                // when UserControl.IsOpened is false.
                if (com.quaretra.superstar.app.control.contents.UserControl.ProfileArtist == null||!com.quaretra.superstar.app.control.contents.UserControl.IsOpened)
                {
                    Profile.UpdateFace(com.quaretra.superstar.app.control.ViewControl.ToProfilePath(-1));
                }
                else
                {
                    Profile.UpdateFace(com.quaretra.superstar.app.control.ViewControl.ToProfilePath(com.quaretra.superstar.app.control.contents.UserControl.ProfileArtist.Code));
                }

                Profile.UpdateMark(com.quaretra.superstar.app.control.contents.UserControl.IsSuper);
                UserName.text = com.quaretra.superstar.app.control.contents.UserControl.Nickname;
                UpdateGrade(com.quaretra.superstar.app.control.contents.UserControl.IsSuper, com.quaretra.superstar.app.control.contents.UserControl.IsSpecial);
            }
            else if (p.weeklyRanking != null || p.dailyRanking != null)
            {
                if (p.weeklyRanking != null)
                {
                    Profile.UpdateFace(com.quaretra.superstar.app.control.ViewControl.ToProfilePath(p.weeklyRanking.ProfileArtistCode));

                    Profile.UpdateMark(p.weeklyRanking.IsSuper);
                    UserName.text = p.weeklyRanking.Name;
                    UpdateGrade(p.weeklyRanking.IsSuper, p.weeklyRanking.IsSpecial);
                }
                else
                {
                    Profile.UpdateFace(com.quaretra.superstar.app.control.ViewControl.ToProfilePath(p.dailyRanking.ProfileArtistCode));

                    Profile.UpdateMark(p.dailyRanking.IsSuper);
                    UserName.text = p.dailyRanking.Name;
                    UpdateGrade(p.dailyRanking.IsSuper, p.dailyRanking.IsSpecial);
                }
            }
            else
            {
                Profile.UpdateFace(com.quaretra.superstar.app.control.ViewControl.ToProfilePath(-1));
                UserName.text = string.Empty;
                UpdateGrade(false, false);
            }
        }
        /// <summary>
        /// isSuper wins over isSpecial, so passing both true gives the super grade text and its
        /// colour. Passing neither gives the base grade text in white.
        /// </summary>
        private void UpdateGrade(bool isSuper = false, bool isSpecial = false)
        {
            if (isSuper)
            {
                Grade.text = com.quaretra.superstar.app.control.LocaleControl.GetString(41403003);
                Grade.color = SSColor.Convert(255, 0, 170);
            }
            else if (isSpecial)
            {
                Grade.text = com.quaretra.superstar.app.control.LocaleControl.GetString(41403002);
                Grade.color = SSColor.Convert(0, 255, 60);
            }
            else
            {
                Grade.text = com.quaretra.superstar.app.control.LocaleControl.GetString(41403001);
                Grade.color = Color.white;
            }
        }

        /// <summary>
        /// Starts from level 1, zero exp and no bonuses, then overwrites them from the local user,
        /// or else from the weekly (otherwise daily) entry's User.level. For another player only
        /// the level is known, so exp stays 0 and the progress shown is zero. LevelControl.Find
        /// supplies the exp needed for that level and the score and gold bonus percents; if it
        /// finds nothing these stay 0.
        /// </summary>
        private void UpdateLevel()
        {
            Params p = (Params)ParamBuffer;
            int level = 1;
            float exp = 0f;
            int needExp = 0;
            bool showExp = false;
            float scoreBonus = 0f;
            float goldBonus = 0f;
             
            if(p.isMe)
            {
                level = com.quaretra.superstar.app.control.contents.UserControl.Level;
                exp = com.quaretra.superstar.app.control.contents.UserControl.Exp;
                // Below MaxLevel the exp line shows progress; at or above it a fixed localized
                // string replaces it.
                showExp = level < com.quaretra.superstar.app.control.contents.LevelControl.MaxLevel;
                com.quaretra.superstar.app.control.contents.LevelControl.Data levelData = com.quaretra.superstar.app.control.contents.LevelControl.Find((short)level);
                if (levelData != null)
                {
                    needExp = levelData.Exp;
                    scoreBonus = levelData.ScoreBonusPercent;
                    goldBonus = levelData.GoldBonusPercent;
                }
            }
            else if(p.weeklyRanking != null || p.dailyRanking != null)
            {
                if(p.weeklyRanking != null)
                {
                    level = p.weeklyRanking.User.level;
                }
                else
                {
                    level = p.dailyRanking.User.level;
                }
                showExp = level < com.quaretra.superstar.app.control.contents.LevelControl.MaxLevel;
                com.quaretra.superstar.app.control.contents.LevelControl.Data levelData = com.quaretra.superstar.app.control.contents.LevelControl.Find((short)level);
                if (levelData != null)
                {
                    needExp = levelData.Exp;
                    scoreBonus = levelData.ScoreBonusPercent;
                    goldBonus = levelData.GoldBonusPercent;
                }
            }

            LevelText.text = level.ToString();
            // Example: 150 exp out of 600 needed fills the gauge to 0.25. With no level data the
            // gauge is empty.
            ExpGauge.Value = (0 < needExp) ? (exp / needExp) : 0f;
            if (showExp)
            {
                // The localized format receives exp and then needExp as its two arguments.
                ExpText.text = string.Format(com.quaretra.superstar.app.control.LocaleControl.GetString(42013003), exp, needExp);
            }
            else
            {
                ExpText.text = com.quaretra.superstar.app.control.LocaleControl.GetString(42013004);
            }

            // Bonuses print as, for example, "+ 5%" for a 5 percent bonus.
            AbilityScoreBonusText.text = string.Format("+ {0}%", scoreBonus.ToString());
            AbilityGoldBonusText.text = string.Format("+ {0}%", goldBonus.ToString());
        }

        protected override void OnStart()
        {
            this.transform.HideTransform();
        }

        /// <summary>
        /// The draggable area's height may be changed later: by UpdateGuest, or by UpdateMyBgScale
        /// when the promotion block is hidden. UpdateLayout runs last, after every fixed label has
        /// been set.
        /// </summary>
        protected override void OnBuild()
        {
            StartTimeStampSec = com.quaretra.superstar.app.control.TimeControl.RealTimeMs.MsToSec();

            DraggableAreaBottomPadding = 20f;
            BtnOkVisible = true;

            BtnCoupon.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104011);

            // BtnCenter is activated only for the one AnySdk channel compared here; for other
            // channels its active state is left as the prefab sets it.
            if(com.quaretra.superstar.app.control.external.AnySdkControl.Channel.Equals("001169"))
            {
                BtnCenter.gameObject.SetActive(true);
                BtnCenter.Text = "个人中心";
            }

            BtnCenter.Text = "个人中心";


            AbilityScoreText.text = com.quaretra.superstar.app.control.LocaleControl.GetString(42013001);
            AbilityGoldText.text = com.quaretra.superstar.app.control.LocaleControl.GetString(42013002);

            EmblemHeader.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103002);

            LeaderCardHeader.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103001);



            // Each top-ranking list receives its localized music and score column headers here,
            // before UpdateLayout fills its slots.
            string weeklyMusic = com.quaretra.superstar.app.control.LocaleControl.GetString(40103003);
            string weeklyScore = com.quaretra.superstar.app.control.LocaleControl.GetString(40103004);
            TopWeeklyRank.Init(weeklyMusic, weeklyScore);

            string dailyMusic = com.quaretra.superstar.app.control.LocaleControl.GetString(40103019);
            string dailyScore = com.quaretra.superstar.app.control.LocaleControl.GetString(40103020);
            TopDailyRank.Init(dailyMusic, dailyScore);

            BgmSyncHeader.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103005);
            BgmSyncTextDefault.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103006);
            BgmSyncTextSlower.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103007);

            BtnTouchSync.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104007);
            TouchSyncHeader.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103008);

            PerformanceHeader.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103014);
            PerformanceHighText.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103015);
            PerformanceLowText.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103016);

            CouponHeader.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103021);
            
            

             UpdateLayout();
        }

        /// <summary>
        /// Rebuilds all data-dependent parts from ParamBuffer, so it can run again after sign-up,
        /// email change or password change. The leader card comes only from the weekly entry. With
        /// no weekly entry, the card view is built from a null card and the card name, theme and
        /// emblem name are hidden.
        /// </summary>
        private void UpdateLayout()
        {
            Params p = (Params)ParamBuffer;

            UpdateTrophy();
            UpdateUserProfile();
            UpdateLevel();

            com.quaretra.superstar.app.control.contents.InventoryControl.CardItem card = (p.weeklyRanking != null) ? p.weeklyRanking.CardItem : null;
            com.quaretra.superstar.app.view.CardObject.Params cardParam = com.quaretra.superstar.app.control.ViewControl.GetCardViewData(control.contents.CardControl.SIZE.Small, card);
            LeaderCard.Refresh(cardParam);

            if (card != null && card.Card != null)
            {
                // The emblem comes from the card's group in the inventory. Without a matching
                // group item, the -1 emblem path is used and the emblem name is hidden.
                com.quaretra.superstar.app.control.contents.InventoryControl.GroupItem groupItem = control.contents.InventoryControl.FindToGroupItem(card.Card.GroupCode);

                LeaderCardName.text = card.Card.Artist.Name;
                LeaderCardTheme.text = card.Card.Theme.Name;

                if (groupItem != null)
                {
                    EmblemName.gameObject.SetActive(true);
                    EmblemName.text = groupItem.Group.Name;
                    Emblem.SetTexture(com.quaretra.superstar.app.control.ViewControl.ToEmblemPath(groupItem.Group.Code));
                }
                else
                {
                    EmblemName.gameObject.SetActive(false);
                    Emblem.SetTexture(com.quaretra.superstar.app.control.ViewControl.ToEmblemPath(-1));
                }
            }
            else
            {
                LeaderCardName.gameObject.SetActive(false);
                LeaderCardTheme.gameObject.SetActive(false);
                EmblemName.gameObject.SetActive(false);
                Emblem.SetTexture(com.quaretra.superstar.app.control.ViewControl.ToEmblemPath(-1));
            }

            if(p.dailyRanking != null)
            {
                // A slot shows album art, name and a comma-separated score only when the music
                // lookup succeeds, the name is non-empty and DailyScore is not -1; otherwise it is
                // reset to default. Example: a daily list of 2 entries with 5 slots fills slots 0
                // and 1 and resets slots 2 to 4.
                for(int i = 0; i < TopDailyRank.Slots.Length; i++)
                {
                    com.quaretra.superstar.app.control.contents.MusicControl.Data music = p.DailyMusic(i);
                    if(music == null)
                    {
                        TopDailyRank.Slots[i].SetSlotDefault();
                        continue;
                    }

                    if(string.IsNullOrEmpty(music.MusicName) || p.DailyScore(i) == -1)
                    {
                        TopDailyRank.Slots[i].SetSlotDefault();
                    }
                    else
                    {
                        TopDailyRank.Slots[i].SetSlotInfo(music.AlbumImageDownloadPath, music.MusicName, p.DailyScore(i).ToCommaSeparatedString());
                    }
                }
                TopDailyRank.SetTotalScore(p.dailyRanking.Score.ToCommaSeparatedString());
            }
            else
            {
                // With no daily entry, every slot is reset and the total shows "0".
                for (int i = 0; i < TopDailyRank.Slots.Length; i++)
                {
                    TopDailyRank.Slots[i].SetSlotDefault();
                }
                TopDailyRank.SetTotalScore("0");
            }

            if(p.weeklyRanking != null)
            {
                // The weekly list follows the same slot rules as the daily list above.
                for(int i = 0; i < TopWeeklyRank.Slots.Length; i++)
                {
                    com.quaretra.superstar.app.control.contents.MusicControl.Data music = p.WeeklyMusic(i);
                    if(music == null)
                    {
                        TopWeeklyRank.Slots[i].SetSlotDefault();
                        continue;
                    }

                    if(string.IsNullOrEmpty(music.MusicName) || p.WeeklyScore(i) == -1)
                    {
                        TopWeeklyRank.Slots[i].SetSlotDefault();
                    }
                    else
                    {
                        TopWeeklyRank.Slots[i].SetSlotInfo(music.AlbumImageDownloadPath, music.MusicName, p.WeeklyScore(i).ToCommaSeparatedString());
                    }
                }
                TopWeeklyRank.SetTotalScore(p.weeklyRanking.Score.ToCommaSeparatedString());
            }
            else
            {
                for(int i = 0; i < TopWeeklyRank.Slots.Length; i++)
                {
                    TopWeeklyRank.Slots[i].SetSlotDefault();
                }
                TopWeeklyRank.SetTotalScore("0");
            }

            // Both blocks are hidden first, so only the one chosen by isMe is active afterwards.
            My.gameObject.SetActive(false);
            Another.gameObject.SetActive(false);

            if (p.isMe)
            {
                UpdateMyInfo();
            }
            else
            {
                UpdateGuest();
            }
        }

        /// <summary>
        /// Places the league's large trophy and class name as a centred pair. The trophy is
        /// right-pivoted and the label left-pivoted, and both bases move to the same x, so the
        /// trophy extends left of that point and the label extends right of it.
        /// </summary>
        public void UpdateTrophy()
        {
            Trophy.mainTexture = control.contents.LeagueWeeklyControl.LargeTrophy;
            Trophy.MakePixelPerfect();

            Class.gameObject.SetActive(true);
            Class.text = control.contents.LeagueWeeklyControl.ClassName;

            Trophy.pivot = UIWidget.Pivot.Right;
            Class.pivot = UIWidget.Pivot.Left;

            Vector2 size = Class.relativeSize;
            // The trophy's width is taken as its x scale plus the base's x offset in the prefab.
            // Together with the label width this gives the full width of the pair that is centred
            // below.
            if (TrophyBaseOffset == null)
            {
                // This is read only on the first call, before this method has moved the base.
                // Later calls through UpdateLayout reuse it, so the result does not drift.
                TrophyBaseOffset = TrophyBaseTrans.localPosition.x;
            }
            // Example: label width 100, trophy x scale 80 and prefab offset 10 give
            // trophyTransSize 90 and a total width of 190. Both bases then go to -95 + 90 = -5.
            float trophyTransSize = Trophy.transform.localScale.x+ TrophyBaseOffset.Value;
            size.x += trophyTransSize;

            Vector3 lp = TrophyBaseTrans.localPosition;
            Vector3 lp2 = ClassBaseTrans.localPosition;
            lp.x =-(size.x/2f) + trophyTransSize;
            lp2.x = -(size.x/2f) + trophyTransSize;
            TrophyBaseTrans.localPosition = lp;
            ClassBaseTrans.localPosition = lp2;
        }

        /// <summary>
        /// Shows the other-player block and sets the draggable area's height to that block's
        /// background height plus 50, the same margin UpdateMyBgScale uses.
        /// </summary>
        private void UpdateGuest()
        {
            Another.gameObject.SetActive(true);

            Vector3 ds = DraggableArea.transform.localScale;
            ds.y = AnotherBG.transform.localScale.y + 50f;
            DraggableArea.transform.localScale = ds;
        }

        /// <summary>
        /// Fills the own-player block. It ticks the stored quality and note-sync checkboxes, shows
        /// or collapses the promotion block, then rebuilds the account buttons.
        /// </summary>
        private void UpdateMyInfo()
        {
            My.gameObject.SetActive(true);

            // Only Quality 0 ticks the low box. Any other value, including the -1 that OnHighQ
            // stores, ticks the high box.
            if (Setting.Quality == 0)
            {
                PerformanceLow.isChecked = true;
            }
            else
            {
                PerformanceHigh.isChecked = true;
            }

            SyncLayout.gameObject.SetActive(true);
            int noteSyncIndex = Setting.NoteSync;
            // Setting.NoteSync is used directly as an index into BgmSync, so it must lie within 0
            // to BgmSync.Length - 1.
            BgmSync[noteSyncIndex].isChecked = true;

            // Only the value 1 counts as visible; any other value collapses the promotion block.
            if (control.contents.PromotionControl.IsCouponVisible == 1)
            {
                PromotionLayout.gameObject.SetActive(true);
            }
            else
            {
                PromotionLayout.gameObject.SetActive(false);
                // When the promotion block is hidden, the info block moves up by the promotion
                // height and the background and its draggable area shrink by the same amount.
                // This keeps the layout closed up with no gap.
                Vector3 lp = InfoLayout.transform.localPosition;
                // Example: InfoLayoutPos -300 and PromotionLayoutSize 120 put the info block at y
                // -180, and UpdateMyBgScale(-120) shrinks the background by 120.
                lp.y = InfoLayoutPos + PromotionLayoutSize;
                InfoLayout.transform.localPosition = lp;

                UpdateMyBgScale(-PromotionLayoutSize);
            }

            // All six account layouts are hidden first, so the AnySdk branch only has to activate
            // its own layout.
            HideAuthButtonLayout();
            ShowAuthButtonLayout_AnySdk();

        }


        /// <summary>
        /// Regular members get the login layout, with the account code and change buttons; everyone
        /// else gets the guest layout, with log-in and sign-up buttons.
        /// </summary>
        private void ShowAuthButtonLayout_SSNet()
        {
            if (control.LoginControl.IsRegularMember)
            {
                ShowAuthButtonLayout_SSNetRegular();
            }
            else
            {
                ShowAuthButtonLayout_SSNetGuest();
            }
        }

        /// <summary>
        /// Guest-only mode always gives the support-only layout. With a channel, a logout or
        /// switch-account capability adds the logout button; without either, only support is shown.
        /// Without guest-only mode or a channel, the SSNet member and guest layouts are used.
        /// </summary>
        private void ShowAuthButtonLayout_AnySdk()
        {
            if(com.quaretra.superstar.app.control.external.AnySdkControl.UseGuestOnly)
            {
                ShowAuthButtonLayout_SupportOnly();
            }
            else if(control.external.AnySdkControl.UseChannel)
            {
                if(control.external.AnySdkControl.IsChannelLogout ||
                   control.external.AnySdkControl.IsChannelSwitchAccount)
                {
                    ShowAuthButtonLayout_SupportAndLogout();
                }
                else
                {
                    ShowAuthButtonLayout_SupportOnly();
                }
            }
            else
            {
                ShowAuthButtonLayout_SSNet();
            }
        }

        private void HideAuthButtonLayout()
        {
            Login.gameObject.SetActive(false);
            Guest.gameObject.SetActive(false);
            GuestWithLogout.gameObject.SetActive(false);
            SupportOnly.gameObject.SetActive(false);
            SupportAndLogout.gameObject.SetActive(false);
            SupportInfoLogout.gameObject.SetActive(false);
        }


        private void ShowAuthButtonLayout_SupportOnly()
        {
            BtnSupportOnly_Support.Text = control.LocaleControl.GetString(40104001);
            SupportOnly.gameObject.SetActive(true);
        }

        private void ShowAuthButtonLayout_SupportAndLogout()
        {
            // Both headers are cleared, so this layout shows only the support and logout buttons.
            SupportAndLogout_Header1.text = string.Empty;
            SupportAndLogout_Header2.text = string.Empty;
            
            BtnSupportAndLogout_Support.Text = control.LocaleControl.GetString(40104001);
            BtnSupportAndLogout_Logout.Text = control.LocaleControl.GetString(40104010);

            SupportAndLogout.gameObject.SetActive(true);
        }

        private void ShowAuthButtonLayout_SupportInfoLogout()
        {
            SupportInfoLogout_Header1.text = string.Empty;
            SupportInfoLogout_Header2.text = string.Empty;

            BtnSupportInfoLogout_Support.Text = control.LocaleControl.GetString(40104001);
            BtnSupportInfoLogout_Info.Text = control.LocaleControl.GetString(40104012);
            BtnSupportInfoLogout_Logout.Text = control.LocaleControl.GetString(40104010);

            SupportInfoLogout.gameObject.SetActive(true);
        }

        private void ShowAuthButtonLayout_SSNetRegular()
        {
            // The first header is the raw account code, not a localized string.
            LoginHeader1.text = com.quaretra.superstar.app.control.LoginControl.AccountCode;
            LoginHeader2.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103013);

            BtnLoginSupport.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104001);
            BtnLoginChangeEmail.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104004);
            BtnLoginChangePassword.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104005);
            BtnLoginAnotherLogin.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104006);

            Login.gameObject.SetActive(true);
        }

        private void ShowAuthButtonLayout_SSNetGuest()
        {
            GuestHeader1.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103011);
            GuestHeader2.text = com.quaretra.superstar.app.control.LocaleControl.GetString(40103012);

            BtnGuestSupport.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104001);
            BtnGuestLogin.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104002);
            BtnGuestSignUp.Text = com.quaretra.superstar.app.control.LocaleControl.GetString(40104003);

            Guest.gameObject.SetActive(true);
        }

        private void ShowAuthButtonLayout_Kameleon5dsyRegular()
        {
            SupportAndLogout_Header1.text = control.LocaleControl.GetString(40103024);
            SupportAndLogout_Header2.text = string.Format(control.LocaleControl.GetString(40103025), control.LoginControl.AccountCode);
            BtnSupportAndLogout_Support.Text = control.LocaleControl.GetString(40104001);
            BtnSupportAndLogout_Logout.Text = control.LocaleControl.GetString(40104010);
            SupportAndLogout.gameObject.SetActive(true);
        }

        private void ShowAuthButtonLayout_Kameleon5dsyGuest()
        {
            GuestWithLogoutHeader1.text = control.LocaleControl.GetString(40103022);
            GuestWithLogoutHeader2.text = string.Format(control.LocaleControl.GetString(40103023), control.LoginControl.AccountCode);

            BtnGuestWithLogoutSupport.Text = control.LocaleControl.GetString(40104001);
            BtnGuestWithLogoutLogout.Text = control.LocaleControl.GetString(40104010);
            BtnGuestWithLogoutSignUp.Text = control.LocaleControl.GetString(40104003);

            GuestWithLogout.gameObject.SetActive(true);
        }


        //  제국 - 프로모션이 없을 경우 진영 백그라운드 사이즈 조정
        private void UpdateMyBgScale(float modify)
        {
            // MyBGSize is the full background height, so each call sets an absolute height rather
            // than adding to the current one; calling again with the same modify gives the same
            // result. The draggable area gets the new height plus 50.
            Vector3 ms = MyBG.transform.localScale;
            ms.y = MyBGSize + modify;
            MyBG.transform.localScale = ms;

            Vector3 ds = DraggableArea.transform.localScale;
            ds.y = ms.y + 50f;
            DraggableArea.transform.localScale = ds;
        }

        // 닉네임 개명
        private void OnModify(GameObject go)
        {
            // The info popup stays hidden while the edit popup is open. The close callback shows
            // it again and refreshes only the face, name and grade, not the rest of the layout.
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
            Hide();

            EditPopup.Params p = new EditPopup.Params();
            p.icon = control.LocaleControl.GetString(40201001);
            p.title = control.LocaleControl.GetString(40202001);
            p.message = control.LocaleControl.GetString(40203001);
            p.btnNameText = control.LocaleControl.GetString(40204001);
            p.btnProfileText = control.LocaleControl.GetString(40204002);

            Popup.Open("Popup_Info_Edit", p, (pop, btn) =>
            {
                Show();
                UpdateUserProfile();
            });
        }


        // bgm - 기본(0) / 느리게(1)
        private void OnBGMSync0(UICheckbox.FLAG flag) { OnBGMSync(flag, 0); }
        private void OnBGMSync1(UICheckbox.FLAG flag) { OnBGMSync(flag, 1); }
        private void OnBGMSync2(UICheckbox.FLAG flag) { OnBGMSync(flag, 2); }
        private void OnBGMSync3(UICheckbox.FLAG flag) { OnBGMSync(flag, 3); }
        private void OnBGMSync4(UICheckbox.FLAG flag) { OnBGMSync(flag, 4); }
        /// <summary>
        /// The index is stored only when FlagHelper.Check finds CLICK_UP and FlagHelper.Uncheck
        /// finds CLICK_STEADY; for other checkbox events Setting.NoteSync is unchanged.
        /// UpdateMyInfo later uses the stored index to tick BgmSync.
        /// </summary>
        private void OnBGMSync(UICheckbox.FLAG flag, int index)
        {
            if (FlagHelper.Check(flag, UICheckbox.FLAG.CLICK_UP) && FlagHelper.Uncheck(flag, UICheckbox.FLAG.CLICK_STEADY))
            {
                SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
                Setting.NoteSync = index;
            }
        }

        // 수동 싱크
        private void OnTouchSync(GameObject go)
        {
            // The in-game view is set up only after the 0.5 second fade to black finishes, inside
            // the fade callback. The flags turn on sync mode, invincibility and custom mode,
            // switch off the HUD, card data, top score, mission and rave elements, and set the
            // play mode to AutoSync before the loading scene opens.
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
            com.quaretra.superstar.app.view.Fade.Out(Color.black, 0.5f, delegate
            {
                view.main.IngameView.EnableHud = false;
                view.main.IngameView.EnableMiss = true;
                view.main.IngameView.EnableJudgement = true;
                view.main.IngameView.EnableCoolbomb = true;
                view.main.IngameView.EnableCoolbombLong = true;
                view.main.IngameView.EnableNoteGuide = true;
                view.main.IngameView.EnableCardData = false;
                view.main.IngameView.EnableCardBonus = false;
                view.main.IngameView.EnableCardAction = true;
                view.main.IngameView.EnableCardChange = false;
                view.main.IngameView.EnableTopScore = false;
                view.main.IngameView.EnableMission = false;
                view.main.IngameView.EnableRaveAndGauge = false;
                view.main.IngameView.EnableRaveFx = false;
                view.main.IngameView.EnableRaveParticle = false;
                view.main.IngameView.EnableThemeBonus = false;
                view.main.IngameView.EnableAnalytics = true;
                view.main.IngameView.EnableNetwork = true;
                view.main.IngameView.IsSyncMode = true;
                view.main.IngameView.IsInvincible = true;
                view.main.IngameView.IsTutorialPlay = false;
                view.main.IngameView.IsCustomMode = true;
                view.main.IngameView.IsLogin = com.quaretra.superstar.app.control.LoginControl.IsLogined;

                control.contents.GameControl.PlayMode = control.contents.GameControl.PLAYMODE_TYPE.AutoSync;

                // This popup is closed here rather than hidden, unlike the handlers that open
                // child popups.
                this.Close();
                control.SceneControl.OpenScene(control.SceneControl.SCENE_TYPE.IngameLoading);
            });
        }

        
        private void OnLanguage(GameObject go)
        {
        }

        private void OnFacebook()
        {
        }

        // 최상급
        private void OnHighQ(UICheckbox.FLAG flag)
        {
            // High quality is stored as -1 and low quality as 0; UpdateMyInfo reads any non-zero
            // value as high.
            OnQuality(flag, -1);
        }

        // 하급
        private void OnLowQ(UICheckbox.FLAG flag)
        {
            OnQuality(flag, 0);
        }

        // 성능
        private void OnQuality(UICheckbox.FLAG flag, int index)
        {
            // Uses the same click test as OnBGMSync, so only a qualifying click changes
            // Setting.Quality.
            if (FlagHelper.Check(flag, UICheckbox.FLAG.CLICK_UP) && FlagHelper.Uncheck(flag, UICheckbox.FLAG.CLICK_STEADY))
            {
                SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
                Setting.Quality = index;
            }
        }

        // 고객센터
        private void OnSupport(GameObject go)
        {
            // Asks for confirmation first. Only OK places the call, to the number given by a
            // localized string, and the info popup reappears whichever button closes the notice.
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            Popup.Params p = new Popup.Params();
            p.icon = control.LocaleControl.GetString(40701001);
            p.title = control.LocaleControl.GetString(40702001);
            p.message = control.LocaleControl.GetString(40703001);
            p.btnOkText = control.LocaleControl.GetString(40704001);
            p.btnCancelText = control.LocaleControl.GetString(40704002);

            Hide();
            Popup.Open("Popup_Notice_2Btn", p, delegate (Popup pop, Popup.Result btn)
            {
                if (btn.isOk)
                {
                    sdkplugin.PluginBridge.callPhone(control.LocaleControl.GetString(40705001));
                }
                Show();
            });
        }

        // 로그인
        private void OnLogin(GameObject go)
        {
            // Opens the shared login popup with the log-in icon and title; OnAnotherLogin opens
            // the same popup with its own texts.
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            Popup.Params p = new Popup.Params();
            p.icon = control.LocaleControl.GetString(110101001);
            p.title = control.LocaleControl.GetString(110102001);

            Hide();
            Popup.Open("Popup_Info_Login", p, delegate (Popup pop, Popup.Result btn)
            {
                Show();
            });
        }

        // 회원가입
        private void OnSignUp(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            SignUpPopup.Params p = new SignUpPopup.Params();
            p.icon = control.LocaleControl.GetString(110401001);
            p.title = control.LocaleControl.GetString(110402001);
            // The login callback reruns the whole of UpdateLayout, so the account buttons are
            // rebuilt through UpdateMyInfo; the close callback only shows this popup again.
            p.loginCallback = () =>
            {
                UpdateLayout();
            };

            Hide();
            Popup.Open("Popup_Sign_Up", p, delegate (Popup pop, Popup.Result btn)
            {
                Show();
            });
        }

        // 게스트 이메일 변경
        private void OnChangeEmail(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            ChangeEmailPopup.Params p = new ChangeEmailPopup.Params();
            p.icon = control.LocaleControl.GetString(111001001);
            p.title = control.LocaleControl.GetString(111002001);
            p.btnChangeText = control.LocaleControl.GetString(111004001);
            // As with sign-up, the change callback reruns UpdateLayout, separately from the close
            // callback that shows the popup.
            p.changeCallback = () =>
            {
                UpdateLayout();
            };

            Hide();
            Popup.Open("Popup_Info_ChangeEmail", p, delegate (Popup pop, Popup.Result btn)
            {
                Show();
            });
        }

        // 게스트 비밀번호 변경
        private void OnChangePassword(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            ChangePasswordPopup.Params p = new ChangePasswordPopup.Params();
            p.icon = control.LocaleControl.GetString(111301001);
            p.title = control.LocaleControl.GetString(111302001);
            p.btnChangeText = control.LocaleControl.GetString(111304001);
            // Same two-callback pattern as OnChangeEmail: the change callback rebuilds the layout,
            // and the close callback shows the popup.
            p.changeCallback = () =>
            {
                UpdateLayout();
            };

            Hide();
            Popup.Open("Popup_Info_ChangePassword", p, delegate (Popup pop, Popup.Result btn)
            {
                Show();
            });
        }

        // 다른 계정으로 로그인하기
        private void OnAnotherLogin(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            Popup.Params p = new Popup.Params();
            p.icon = control.LocaleControl.GetString(111601001);
            p.title = control.LocaleControl.GetString(111602001);

            Hide();
            Popup.Open("Popup_Info_Login", p, delegate (Popup pop, Popup.Result btn)
            {
                Show();
            });
        }

        // 계정 JSV
        private void OnAccountInfo(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
        }

        // 로그아웃
        private void OnLogout(GameObject go)
        {
            // The prompt's callback always shows this popup again, and calls LoginControl.Logout
            // after that only when the answer is OK.
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            Hide();
            com.quaretra.superstar.app.control.ViewControl.OpenLogoutPopup((isOk) =>
            {
                Show();                                        
                if (isOk)
                {
                    com.quaretra.superstar.app.control.LoginControl.Logout();
                }
            });
        }

        private void OnCenter(GameObject go) 
        {
            // Unlike the other handlers, this plays no sound and does not hide the popup before
            // calling the plugin's enterPlatform.
            sdkplugin.PluginUser.getInstance().enterPlatform();
        }

        private void OnCoupon(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);

            Hide();

            Popup.Params p = new Popup.Params();
            p.icon = control.LocaleControl.GetString(125001001);
            p.title = control.LocaleControl.GetString(125002001);
            // The coupon popup gets an X close button, and its close callback shows this popup
            // again.
            p.useBtnX = true;

            Popup.Open("Popup_Coupon", p, delegate (Popup pop, Popup.Result btn)
            {
                Show();
            });
        }

        //  'regular' memebr withdrawal is prohibited
        private void OnRegularLeave(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
        }

        //  'member' memebr withdrawal is prohibited
        private void OnMemberLeave(GameObject go)
        {
            SoundFx.Play(com.quaretra.superstar.app.control.AssetControl.SOUND_SELECT);
        }
    }
}
