/*
 * Stores player settings in PlayerPrefs under fixed keys, and each property reads or writes
 * PlayerPrefs directly on every access with no in-memory copy. It also creates a per-install
 * identifier the first time one is needed, saves it, and caches it for the rest of the session.
 */
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.type;
using UnityEngine;
using System;
using System.Text;

namespace com.quaretra.superstar.app
{
    public static class Setting
    {
        /// <summary>
        /// This flag is not persisted, so it is false at every start.
        /// </summary>
        public static bool IsFacebookInit = false;

        public static int NoteSync
        {
            // The setters here do not call PlayerPrefs.Save, so new values reach disk when Unity
            // next flushes preferences, for example on application quit.
            get { return PlayerPrefs.GetInt("setting_sync", 0); }
            set { PlayerPrefs.SetInt("setting_sync", value); }
        }

        /// <summary>
        /// Old 음악 싱크 부분입니다. 마이그레이션 용으로 남겨둔 것이니 사용 X 
        /// </summary>
        public static int Calibration_Old
        {
            get { return PlayerPrefs.GetInt("setting_cali", 0); }
            set { PlayerPrefs.SetInt("setting_cali", value); }
        }

        /// <summary>
        /// The Calibration property does not clamp its value, so these bounds hold only if callers
        /// apply them.
        /// </summary>
        public const float CALI_MIN = -0.2f;
        public const float CALI_MAX = 0.2f;

        public static float Calibration
        {
            // This uses a different key from Calibration_Old and stores a float rather than an
            // int, so the two values never overwrite each other.
            get { return PlayerPrefs.GetFloat("setting_cali2", 0); }
            set { PlayerPrefs.SetFloat("setting_cali2", value); }
        }
        
        public static bool IsLowQuality {
            // The flag is stored as int 1 or 0, and any stored value other than 1 reads as false.
            get { return 1 == PlayerPrefs.GetInt("setting_lowq", 0); }
            set { PlayerPrefs.SetInt("setting_lowq", value ? 1 : 0); }
        }
        
        /// <summary>
        /// Returns the stored id if one exists. Otherwise it builds "language-platform-A-B-C-D",
        /// where A is whole seconds since the epoch in hex, B is Time.time in microseconds in hex,
        /// and C and D are random numbers below 1e9 in hex. For example, Time.time 1.5 gives
        /// 1500000, which is written as 16E360.
        /// </summary>
        public static string GetUniqueID() {
            string key = "setting_uuid";
            if(PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetString(key);
            }
            else
            {
                System.Random random = new System.Random();
                // The epoch is 1970-01-01 08:00 UTC rather than midnight, so A counts seconds from
                // that moment. Convert.ToInt32 rounds the fractional seconds to the nearest whole
                // second.
                DateTime startTime = new DateTime(1970, 1, 1, 8, 0,0,DateTimeKind.Utc);
                double elapsedSeconds = (DateTime.UtcNow - startTime).TotalSeconds;
                string guid = "";
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("{0}-{1}-{2}-{3}-{4}-{5}",
                                Application.systemLanguage,
                                Application.platform,
                                String.Format("{0:X}", Convert.ToInt32(elapsedSeconds)),
                                String.Format("{0:X}", Convert.ToInt64(Time.time * 1000000.0f)),
                                String.Format("{0:X}", random.Next(1000000000)),
                                String.Format("{0:X}", random.Next(1000000000)));
                guid = sb.ToString();
                // Saving explicitly writes the new id to disk at once, so it survives even if the
                // app does not quit normally.
                PlayerPrefs.SetString(key, guid);
                PlayerPrefs.Save();
                return guid;
            }
        }
        private static string UUID_ = null;
        public static string UUID
        {
            get {
                // The first read calls GetUniqueID and later reads reuse the cached string; an
                // empty string would also cause a fresh lookup.
                if(string.IsNullOrEmpty(UUID_)) {
                    UUID_ = GetUniqueID();
                }
                return UUID_;
            }
        }

        public static int Quality
        {
            // Returns -1 when the key has never been written.
            get{ return PlayerPrefs.GetInt("setting_quality",-1); }
            set { PlayerPrefs.SetInt("setting_quality", value); }
        }

    }
}
