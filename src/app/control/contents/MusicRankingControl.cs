using System;
using System.Collections;
using System.Collections.Generic;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The world ranking of each music, cached while the game runs.
    /// </summary>
    public static class MusicRankingControl
    {
        /// <summary>
        /// One row of a music ranking.
        /// </summary>
        public class Ranking
        {
            /// <summary>
            /// Zero-based rank.
            /// </summary>
            public long Rank { get; set; }
            /// <summary>
            /// 0 or less when the user has no record yet.
            /// </summary>
            public int Score { get; set; }
            public bool IsMe { get; set; }
            public bool IsSuper { get; set; }
            public string Name { get; set; }
            public short ProfileArtistCode { get; set; }
            public short EmblemGroupCode { get; set; }
            public InventoryControl.CardItem CardItem { get; set; }
        }

        /// <summary>
        /// The ranking of one music.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// The first of the world; null when not loaded.
            /// </summary>
            public Ranking WorldRanker { get; set; }

            /// <summary>
            /// Puts the player's new record into the cached ranking.
            /// </summary>
            public void UpdateMyRecord_ForClient(MusicRecord record)
            {
                // A record that reaches the first of the world takes its place.
                if (WorldRanker == null || WorldRanker.Score <= record.score)
                {
                    WorldRanker = new Ranking { Rank = 0, Score = record.score, IsMe = true, IsSuper = UserControl.IsSuper, Name = UserControl.Nickname, ProfileArtistCode = UserControl.Me.profileImage };
                }
            }

            /// <summary>
            /// Calls done on the next frame, unless the signal is canceled by then; the ranking
            /// stays in the cache, which Get reads.
            /// </summary>
            public void SaveCacheAsync(CancellableSignal signal, Action done)
            {
                CoroutineTaskManager.AddTask(SaveCache(signal, done));
            }

            private static IEnumerator SaveCache(CancellableSignal signal, Action done)
            {
                yield return null;
                if (CancellableSignal.IsCanceled(signal))
                {
                    yield break;
                }
                done();
            }
        }

        public static bool IsOpened { get; private set; }

        private static Dictionary<short, Data> Cache;

        /// <summary>
        /// Starts with no ranking loaded.
        /// </summary>
        public static void Open()
        {
            IsOpened = true;
            Cache = new Dictionary<short, Data>();
        }

        /// <summary>
        /// The cached ranking of a music; null when none.
        /// </summary>
        public static Data Get(short musicCode)
        {
            Data data;
            Cache.TryGetValue(musicCode, out data);
            return data;
        }

        /// <summary>
        /// The cached ranking of the music; the server's, cached then, when none is cached or force
        /// is set; an empty one, not cached, when the server could not be reached.
        /// </summary>
        public static void LoadRankData(short musicCode, bool force, Action<Data> callback)
        {
            Data cached = Get(musicCode);
            if (!force && cached != null)
            {
                callback(cached);
                return;
            }
            Music.getWorldRanker((handle, ranker) =>
            {
                Data data = new Data();
                if (!handle.isSucceed)
                {
                    callback(data);
                    return;
                }
                if (ranker != null)
                {
                    data.WorldRanker = new Ranking { Rank = ranker.rank, Score = ranker.score, IsMe = ranker.isMe, IsSuper = ranker.isSuper, Name = ranker.user.nickname, ProfileArtistCode = ranker.user.profileImage, CardItem = InventoryControl.ToLeaderCardItem(ranker.user.leaderCard, ranker.isMe) };
                }
                Cache[musicCode] = data;
                callback(data);
            }, musicCode);
        }
    }
}
