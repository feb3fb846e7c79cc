using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The logged-in player: profile, wallet, inventory limits, subscriptions and the player's
    /// own device settings.
    /// </summary>
    public static class UserControl
    {
        public enum GET_PROFILE_RESULT
        {
            Ok,
            Except,
        }

        public enum CHANGE_NICKNAME_RESULT
        {
            Ok,
            Duplicated,
            Bad,
            Except,
        }

        public enum GET_SUBSCRIBE_STATUS_RESULT
        {
            Ok,
            Except,
        }

        public enum AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT
        {
            Ok,
            Invalid,
            Expire,
            NotLogin,
            Except,
        }

        /// <summary>
        /// An active subscription of the player.
        /// </summary>
        public class Subscribe
        {
            private SubscribeStatus Raw;

            public Subscribe(SubscribeStatus raw)
            {
                Raw = raw;
            }

            public DateTime ExpireTime
            {
                get { return Raw.expireAt.MsToDateTime(); }
            }

            /// <summary>
            /// Day number (TimeControl.CurrentDay) of the last daily reward taken.
            /// </summary>
            public long RewardDay
            {
                get { return Raw.rewardDay; }
                set { Raw.rewardDay = value; }
            }
        }

        /// <summary>
        /// Device settings kept per player: PlayerPrefs keys prefixed with the player's id.
        /// save false leaves writing the file to a later save.
        /// </summary>
        public static class Prefs
        {
            private static string Key(string key)
            {
                return client.Client.userObjectID + "_" + key;
            }

            public static int GetInt(string key, int defaultValue)
            {
                return PlayerPrefs.GetInt(Key(key), defaultValue);
            }

            public static void SetInt(string key, int value, bool save = true)
            {
                PlayerPrefs.SetInt(Key(key), value);
                if (save)
                {
                    PlayerPrefs.Save();
                }
            }

            public static string GetString(string key, string defaultValue)
            {
                return PlayerPrefs.GetString(Key(key), defaultValue);
            }

            public static void SetString(string key, string value, bool save)
            {
                PlayerPrefs.SetString(Key(key), value);
                if (save)
                {
                    PlayerPrefs.Save();
                }
            }

            public static void DeleteKey(string key)
            {
                PlayerPrefs.DeleteKey(Key(key));
            }
        }

        public static bool IsOpened { get; private set; }

        /// <summary>
        /// The player's account record from the server.
        /// </summary>
        public static User Me { get; private set; }

        public static string Nickname { get; private set; }

        /// <summary>
        /// The artist whose face is the profile image; null when none is chosen.
        /// </summary>
        public static ArtistControl.Data ProfileArtist { get; private set; }

        public static bool IsSuper { get; private set; }

        /// <summary>
        /// The active subscriptions, as GetSubscribeStatus took them.
        /// </summary>
        private static Dictionary<SubscribeType, Subscribe> Subscribes = new Dictionary<SubscribeType, Subscribe>();

        public static bool IsSpecial { get; private set; }

        public static int Level { get; set; }

        /// <summary>
        /// Experience inside the current level.
        /// </summary>
        public static float Exp
        {
            get { return AccrueExp - LevelData.AccrueExp; }
        }

        public static int AccrueExp { get; set; }

        public static LevelControl.Data LevelData
        {
            get { return LevelControl.Find((short)Level); }
        }

        public static TutorialStep TutorialStepValue { get; set; }

        // The wallet; a change is told to the top bar.
        private static int diamond;
        private static int rhythmPoint;
        private static int headphone;

        public static int Diamond
        {
            get { return diamond; }
            set { diamond = value; ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Diamond); }
        }

        public static int RhythmPoint
        {
            get { return rhythmPoint; }
            set { rhythmPoint = value; ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.RhythmPoint); }
        }

        public static int Headphone
        {
            get { return headphone; }
            set { headphone = value; ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Headphone); }
        }

        public static int MaxRechagableHeadphone { get; private set; }

        /// <summary>
        /// Server time (ms) when the next headphone comes back; 0 while they are full.
        /// </summary>
        private static long HeadphoneRechargeTime;

        /// <summary>
        /// Time until the next headphone is recharged.
        /// </summary>
        public static TimeSpan HeadphoneRemainingTime
        {
            get { return TimeSpan.FromMilliseconds(Math.Max(0, HeadphoneRechargeTime - TimeControl.RealTimeMs)); }
        }

        public static int NicknameChanger { get; set; }

        public static int CardInvenExpandCount { get; set; }

        public static int CardInvenMaxCount { get; set; }

        public static int MaxCardInvenExpandCount { get; private set; }

        /// <summary>
        /// Codes of the beginner packages the player may still buy.
        /// </summary>
        public static Hashtable AvaliableBeginnerProducts { get; private set; }

        public static Texture2D EmptyFaceTexture { get; private set; }

        public static void LoadTextures()
        {
            EmptyFaceTexture = Resources.Load<Texture2D>("Textures/User/face_empty");
        }

        public static void UnloadTextures()
        {
            EmptyFaceTexture = null;
        }

        /// <summary>
        /// Takes the profile, wallet and cards of the signed-in player from the server.
        /// ArtistControl, LevelControl and CardControl must be open: the profile image, the level
        /// and the cards are read from them.
        /// </summary>
        public static void GetProfile(Action<GET_PROFILE_RESULT> callback)
        {
            Account.getProfile((handle, profile) =>
            {
                if (handle.isSucceed)
                {
                    IsOpened = true;
                    Me = profile.user;
                    Nickname = profile.user.nickname;
                    ProfileArtist = ArtistControl.Find(profile.user.profileImage);
                    Level = profile.user.level;
                    AccrueExp = profile.accrueExp;
                    RhythmPoint = profile.rhythmPoint;
                    Diamond = profile.diamond;
                    Headphone = profile.headphone;
                    MaxRechagableHeadphone = profile.maxRechargeableHeadphone;
                    HeadphoneRechargeTime = profile.headphoneRechargeTime;
                    TutorialStepValue = (TutorialStep)profile.tutorialStep;
                    IsSuper = profile.isSuper;
                    IsSpecial = profile.isSpecial;
                    AttendanceSystemControl.ReplenishCost = profile.replenishCost;
                    PromotionControl.IsCouponVisible = profile.isCouponVisible;
                    CardInvenExpandCount = profile.cardInvenExpandCount;
                    CardInvenMaxCount = profile.cardInvenMaxCount;
                    MaxCardInvenExpandCount = profile.maxCardInvenExpandCount;
                    AvaliableBeginnerProducts = new Hashtable(profile.availableBeginnerProducts.ToDictionary(code => code));
                    InventoryControl.Open(profile.cards);
                    ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.User);
                    callback(GET_PROFILE_RESULT.Ok);
                }
                else
                {
                    callback(GET_PROFILE_RESULT.Except);
                }
            });
        }

        /// <summary>
        /// Renames the player. A name of the word table's bad words is refused here and by the
        /// server, which also refuses a name in use.
        /// </summary>
        public static void ChangeNickname(string nickname, Action<CHANGE_NICKNAME_RESULT> callback)
        {
            if (WordFilterControl.IsBadNickname(nickname))
            {
                callback(CHANGE_NICKNAME_RESULT.Bad);
                return;
            }
            Account.changeNickname(handle =>
            {
                if (handle.isSucceed)
                {
                    Nickname = nickname;
                    Me.nickname = nickname;
                    ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.Nickname);
                    callback(CHANGE_NICKNAME_RESULT.Ok);
                    return;
                }
                switch (handle.code)
                {
                    case -1005:
                        callback(CHANGE_NICKNAME_RESULT.Duplicated);
                        break;
                    case -1006:
                        callback(CHANGE_NICKNAME_RESULT.Bad);
                        break;
                    default:
                        callback(CHANGE_NICKNAME_RESULT.Except);
                        break;
                }
            }, nickname);
        }

        /// <summary>
        /// Makes the artist the face of the profile.
        /// </summary>
        public static void ChangeProfileImage(ArtistControl.Data artist, Action<bool> callback)
        {
            Account.changeProfileImage(handle =>
            {
                if (handle.isSucceed)
                {
                    ProfileArtist = artist;
                    Me.profileImage = artist.Code;
                    ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.ProfileImage);
                }
                callback(handle.isSucceed);
            }, artist.Code);
        }

        /// <summary>
        /// Forgets the player, as at a logout.
        /// </summary>
        public static void Close()
        {
            IsOpened = false;
            Me = null;
            Nickname = null;
            ProfileArtist = null;
        }

        /// <summary>
        /// Returns null when the player has no subscription of this type.
        /// </summary>
        public static Subscribe FindSubscribe(SubscribeType type)
        {
            Subscribe subscribe = null;
            Subscribes.TryGetValue(type, out subscribe);
            return subscribe;
        }

        /// <summary>
        /// Time left of the subscription at the given time.
        /// </summary>
        public static TimeSpan SubscribeRemainingTime(SubscribeType type, DateTime now)
        {
            Subscribe subscribe = FindSubscribe(type);
            return subscribe != null ? subscribe.ExpireTime - now : TimeSpan.Zero;
        }

        /// <summary>
        /// True while the daily subscriber reward of the given day is still to be claimed.
        /// </summary>
        public static bool IsUpdateDailySubscribeReward(SubscribeType type, long day)
        {
            Subscribe subscribe = FindSubscribe(type);
            return subscribe != null && subscribe.RewardDay < day;
        }

        /// <summary>
        /// Takes today's daily reward of the subscription from the server and records the day.
        /// </summary>
        public static void AffectDailySubscribeEffect(SubscribeType type, Action<AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT, List<ProvideControl.Data>> callback)
        {
            Game.affectDailySubscribeEffect((handle, list) =>
            {
                if (handle.isSucceed)
                {
                    FindSubscribe(type).RewardDay = TimeControl.CurrentDay;
                    callback(AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Ok, ProvideControl.CreateList(list));
                    return;
                }
                // -8021 no such subscription or taken today, -8022 expired, -2001 no session.
                switch (handle.code)
                {
                    case -8021:
                        callback(AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Invalid, null);
                        break;
                    case -8022:
                        callback(AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Expire, null);
                        break;
                    case -2001:
                        callback(AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.NotLogin, null);
                        break;
                    default:
                        callback(AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Except, null);
                        break;
                }
            }, type);
        }

        /// <summary>
        /// Takes the player's subscriptions from the server. Every caller asks after a change, so
        /// each call asks again whatever force says.
        /// </summary>
        public static void GetSubscribeStatus(bool force, Action<GET_SUBSCRIBE_STATUS_RESULT> callback)
        {
            Game.getSubscribeStatus((handle, list) =>
            {
                if (handle.isSucceed)
                {
                    Subscribes.Clear();
                    foreach (SubscribeStatus raw in list)
                    {
                        Subscribes[raw.type] = new Subscribe(raw);
                    }
                    IsSuper = Subscribes.ContainsKey(SubscribeType.SUPER);
                    IsSpecial = Subscribes.ContainsKey(SubscribeType.SPECIAL);
                    callback(GET_SUBSCRIBE_STATUS_RESULT.Ok);
                }
                else
                {
                    callback(GET_SUBSCRIBE_STATUS_RESULT.Except);
                }
            });
        }
    }
}
