using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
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
        }

        /// <summary>
        /// Device settings kept per player.
        /// </summary>
        public static class Prefs
        {
            public static int GetInt(string key, int defaultValue)
            {
                throw new NotImplementedException();
            }

            public static void SetInt(string key, int value, bool save = true)
            {
                throw new NotImplementedException();
            }

            public static string GetString(string key, string defaultValue)
            {
                throw new NotImplementedException();
            }

            public static void SetString(string key, string value, bool save)
            {
                throw new NotImplementedException();
            }

            public static void DeleteKey(string key)
            {
                throw new NotImplementedException();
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

        public static bool IsSpecial { get; private set; }

        public static int Level { get; set; }

        /// <summary>
        /// Experience inside the current level.
        /// </summary>
        public static float Exp { get; private set; }

        public static int AccrueExp { get; set; }

        public static LevelControl.Data LevelData
        {
            get { return LevelControl.Find((short)Level); }
        }

        public static TutorialStep TutorialStepValue { get; set; }

        public static int Diamond { get; set; }

        public static int RhythmPoint { get; set; }

        public static int Headphone { get; set; }

        public static int MaxRechagableHeadphone { get; private set; }

        /// <summary>
        /// Time until the next headphone is recharged.
        /// </summary>
        public static TimeSpan HeadphoneRemainingTime
        {
            get { throw new NotImplementedException(); }
        }

        public static int NicknameChanger { get; set; }

        public static int CardInvenExpandCount { get; set; }

        public static int CardInvenMaxCount { get; set; }

        public static int MaxCardInvenExpandCount { get; private set; }

        /// <summary>
        /// Codes of the beginner packages the player may still buy.
        /// </summary>
        public static Hashtable AvaliableBeginnerProducts { get; private set; } = new Hashtable();

        public static Texture2D EmptyFaceTexture { get; private set; }

        public static void LoadTextures()
        {
            EmptyFaceTexture = Resources.Load<Texture2D>("Textures/User/face_empty");
        }

        public static void UnloadTextures()
        {
            EmptyFaceTexture = null;
        }

        public static void Close()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null when the player has no subscription of this type.
        /// </summary>
        public static Subscribe FindSubscribe(SubscribeType type)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Time left of the subscription at the given time.
        /// </summary>
        public static TimeSpan SubscribeRemainingTime(SubscribeType type, DateTime now)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// True while the daily subscriber reward of the given day is still to be claimed.
        /// </summary>
        public static bool IsUpdateDailySubscribeReward(SubscribeType type, long day)
        {
            throw new NotImplementedException();
        }

        public static void AffectDailySubscribeEffect(SubscribeType type, Action<AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT, List<ProvideControl.Data>> callback)
        {
            throw new NotImplementedException();
        }

        public static void GetSubscribeStatus(bool force, Action<GET_SUBSCRIBE_STATUS_RESULT> callback)
        {
            throw new NotImplementedException();
        }
    }
}
