using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// The play in progress: what is selected, the result of the last play and the play rules.
    /// </summary>
    public static class GameControl
    {
        public enum PLAYMODE_TYPE
        {
            AutoSync,
            HiddenGame,
        }

        public enum COMPLETESTAGE_RESULT
        {
            Ok,
            Except,
        }

        public enum GET_MUSIC_LIST_RESULT
        {
            Ok,
            Except,
        }

        /// <summary>
        /// The score of one group member in a play.
        /// </summary>
        public class CardScore
        {
            public CardScore(int score, MusicControl.Data music, ArtistControl.Data artistData, InventoryControl.CardItem cardItem)
            {
                this.Score = score;
                this.ArtistData = artistData;
                this.CardItem = cardItem;
            }

            public int Score { get; private set; }
            public ArtistControl.Data ArtistData { get; private set; }
            /// <summary>
            /// The member's card; null when not owned.
            /// </summary>
            public InventoryControl.CardItem CardItem { get; private set; }
        }

        /// <summary>
        /// The result of a play, written by the play scene and shown by the result scene.
        /// </summary>
        public class Results
        {
            public Results()
            {
                CardScoresWithScore = new List<CardScore>();
                CardScoresWithExistsCard = new List<CardScore>();
            }

            public bool IsStageClear { get; set; }
            public bool IsForceClear { get; set; }
            public bool IsNewRecord { get; set; }

            public int MissCount { get; set; }
            public int GoodCount { get; set; }
            public int PerfectCount { get; set; }
            public int SPerfectCount { get; set; }
            public int NoteCount { get; set; }
            public int NoneCount { get; set; }
            public int MaxCombo { get; set; }
            public int LongExceptCount { get; set; }

            public int GemNormal { get; set; }
            public int GemSpecial { get; set; }
            public int GemEvent1 { get; set; }
            public int GemEvent2 { get; set; }
            public int GemEvent1Code { get; set; }
            public int GemEvent2Code { get; set; }

            public int IngameScore { get; set; }
            public int LevelBonusScore { get; set; }
            public int TotalScore { get; set; }
            public int GameMoney { get; set; }
            public int GameMoneyLevelBonus { get; set; }
            public int StarCount { get; set; }
            /// <summary>
            /// The star conditions achieved.
            /// </summary>
            public List<StarAchieveType> StarTypes { get; set; }
            public int AddExp { get; set; }
            public int AddExpTotal { get; set; }
            public short LevelNext { get; set; }

            /// <summary>
            /// Every member's score; sorted best first by the play scene.
            /// </summary>
            public List<CardScore> CardScoresWithScore { get; set; }
            /// <summary>
            /// The scores of the members whose card is owned; sorted best first.
            /// </summary>
            public List<CardScore> CardScoresWithExistsCard { get; set; }
            public InventoryControl.CardItem LeaderCard { get; set; }
        }

        public static PLAYMODE_TYPE PlayMode { get; set; }

        public static Difficult SelectedDifficult { get; set; }

        /// <summary>
        /// -1 when no music is selected.
        /// </summary>
        public static short SelectedMusicCode { get; set; }

        public static MusicControl.Data SelectedMusic
        {
            get { return MusicControl.GetData(SelectedMusicCode); }
        }

        public static HiddenGameControl.Data SelectedHiddenGame { get; set; }

        public static Results ResultsInstance { get; private set; }

        /// <summary>
        /// The player's records by music code, as GetMusicList took them.
        /// </summary>
        private static Dictionary<short, MusicRecord> Records = new Dictionary<short, MusicRecord>();

        /// <summary>
        /// The songs still locked for the player.
        /// </summary>
        private static HashSet<short> LockedMusics = new HashSet<short>();

        // Play rules.
        public const int RPBonus = 50;
        public const int RPBonusEasy = 20;
        public const int RPBonusNormal = 40;
        public const int RPBonusHard = 60;
        public const int RPBonusRevision = 100;
        public const int Star1_Exp = 10;
        public const int Star2_Exp = 20;
        public const int Star3_Exp = 30;
        public const int ExpEventRatio = 1;

        /// <summary>
        /// The fails of a stage after which its force clear is offered.
        /// </summary>
        private const int ForceClearFailCount = 2;

        /// <summary>
        /// The fails of each stage (music code, difficulty) since the start.
        /// </summary>
        private static Dictionary<(short, Difficult), int> FailCounts = new Dictionary<(short, Difficult), int>();

        /// <summary>
        /// Starts a new result, which becomes ResultsInstance.
        /// </summary>
        public static Results OpenResults()
        {
            ResultsInstance = new Results();
            return ResultsInstance;
        }

        /// <summary>
        /// Takes the player's records and locked songs from the server.
        /// </summary>
        public static void GetMusicList(Action<GET_MUSIC_LIST_RESULT> callback)
        {
            Music.getMusicList((handle, list) =>
            {
                if (handle.isSucceed)
                {
                    Records = new Dictionary<short, MusicRecord>();
                    foreach (MusicRecord record in list.records)
                    {
                        Records[record.musicCode] = record;
                    }
                    LockedMusics = new HashSet<short>(list.lockedMusics);
                    callback(GET_MUSIC_LIST_RESULT.Ok);
                }
                else
                {
                    callback(GET_MUSIC_LIST_RESULT.Except);
                }
            });
        }

        /// <summary>
        /// A locked song cannot be played until it is unlocked.
        /// </summary>
        public static bool IsLocked(short musicCode)
        {
            return LockedMusics.Contains(musicCode);
        }

        /// <summary>
        /// Null when the player has no record of the music.
        /// </summary>
        public static MusicRecord GetRecord(short musicCode)
        {
            MusicRecord record;
            Records.TryGetValue(musicCode, out record);
            return record;
        }

        /// <summary>
        /// Stores a new record on the device; true when it beats the best.
        /// </summary>
        public static bool SetRecord_ForClient(short musicCode, int score, long timeMs, ScoreGrade? easy, ScoreGrade? normal, ScoreGrade? hard)
        {
            MusicRecord record = GetRecord(musicCode);
            if (record == null)
            {
                record = new MusicRecord { musicCode = musicCode, grades = new[] { ScoreGrade.None, ScoreGrade.None, ScoreGrade.None } };
                Records[musicCode] = record;
            }
            // A grade only rises.
            ScoreGrade?[] grades = { easy, normal, hard };
            for (int i = 0; i < grades.Length; i++)
            {
                if (grades[i].HasValue && record.grades[i] < grades[i].Value)
                {
                    record.grades[i] = grades[i].Value;
                }
            }
            if (score <= record.score)
            {
                return false;
            }
            record.score = score;
            return true;
        }

        /// <summary>
        /// The stars of the player's best grade at the difficulty; 0 without a clear.
        /// </summary>
        public static int GetMusicStarCount(short musicCode, Difficult difficult)
        {
            MusicRecord record = GetRecord(musicCode);
            if (record == null || record.grades[(int)difficult] == ScoreGrade.None)
            {
                return 0;
            }
            // A grade is difficulty * 3 + stars - 1.
            return (int)record.grades[(int)difficult] - (int)difficult * 3 + 1;
        }

        /// <summary>
        /// One star for each star condition of the difficulty that the play met; the conditions
        /// met go to results.StarTypes.
        /// </summary>
        public static int CalcMusicStarCount(MusicControl.Data music, Results results, Difficult difficult)
        {
            results.StarTypes = new List<StarAchieveType>();
            foreach (MusicControl.Data.StarAcquireData star in music.GetStarDatas(difficult))
            {
                bool isMet;
                switch (star.Condition)
                {
                    case StarAchieveType.CLEAR:
                        isMet = results.IsStageClear;
                        break;
                    case StarAchieveType.COMBO:
                        isMet = star.Value <= results.MaxCombo;
                        break;
                    case StarAchieveType.SCORE:
                        isMet = star.Value <= results.TotalScore;
                        break;
                    case StarAchieveType.SPERFECT:
                        isMet = star.Value <= results.SPerfectCount;
                        break;
                    case StarAchieveType.PERFECT:
                        isMet = star.Value <= results.PerfectCount;
                        break;
                    case StarAchieveType.GOOD:
                        isMet = star.Value <= results.GoodCount;
                        break;
                    default:
                        isMet = results.MissCount <= star.Value;
                        break;
                }
                if (isMet)
                {
                    results.StarTypes.Add(star.Condition);
                }
            }
            return results.StarTypes.Count;
        }

        /// <summary>
        /// A grade is difficulty * 3 + stars - 1; null without a star.
        /// </summary>
        public static ScoreGrade? ToScoreGrade(int starCount, Difficult difficult)
        {
            if (starCount <= 0)
            {
                return null;
            }
            return (ScoreGrade)((int)difficult * 3 + starCount - 1);
        }

        /// <summary>
        /// The leader card after a play of the given score; topCard is the best owned card of the
        /// play or null.
        /// </summary>
        public static InventoryControl.CardItem CalcLeaderCard(int totalScore, InventoryControl.CardItem topCard)
        {
            // The best play of the week names the leader card: this play's top card when it
            // matches or beats the week's top record, else the card of that record.
            LeagueWeeklyControl.Ranking ranking = LeagueWeeklyControl.MyRanking;
            if (ranking != null && ranking.TopRecord != null && totalScore < ranking.TopRecord.Score)
            {
                return ranking.CardItem;
            }
            return topCard;
        }

        /// <summary>
        /// The leader card as the profile keeps it: a copy of the server's card record.
        /// </summary>
        public static Card ToLeaderCard(Card raw)
        {
            return new Card { objectID = raw.objectID, code = raw.code, level = raw.level, grade = raw.grade };
        }

        /// <summary>
        /// Records a failed play of the music.
        /// </summary>
        public static void StageFailed(short musicCode, Difficult difficult)
        {
            int count;
            FailCounts.TryGetValue((musicCode, difficult), out count);
            FailCounts[(musicCode, difficult)] = count + 1;
        }

        /// <summary>
        /// A stage failed ForceClearFailCount times may be cleared by purchase, where the login
        /// channel sells the force clear.
        /// </summary>
        public static bool IsAvailableForceClear(short musicCode, Difficult difficult)
        {
            int count;
            FailCounts.TryGetValue((musicCode, difficult), out count);
            return ForceClearFailCount <= count && ForceClearControl.FindToChannel(LoginControl.ChannelIdNumber) != null;
        }

        /// <summary>
        /// Marks the music unlocked on the device after the server unlocked it.
        /// </summary>
        public static void SetForceUnlock_Client(short musicCode)
        {
            LockedMusics.Remove(musicCode);
        }

        /// <summary>
        /// Sends the result of the play to the server and receives the rewards.
        /// </summary>
        public static void CompleteStage(Action<COMPLETESTAGE_RESULT, List<ProvideControl.Data>> callback)
        {
            Results result = ResultsInstance;
            Difficult difficult = SelectedDifficult;
            Game.completeStage((handle, provides) =>
            {
                if (!handle.isSucceed)
                {
                    callback(COMPLETESTAGE_RESULT.Except, null);
                    return;
                }
                // The daily missions of a clear, as the server counted them.
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.MusicClear);
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.MusicEasyClear + (int)difficult);
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.TakeScore, result.TotalScore);
                ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.DailyLeagueScore, result.TotalScore);
                // A song cleared with the card equipped is the tutorial's next step.
                if (TutorialControl.Step == TutorialStep.BOA_CARD_EQUIP)
                {
                    TutorialControl.NextState(TutorialControl.StoreByResult);
                }
                callback(COMPLETESTAGE_RESULT.Ok, ProvideControl.CreateList(provides));
            }, SelectedMusicCode, difficult, result.TotalScore, result.StarCount, result.AddExpTotal, result.GameMoney, result.LeaderCard?.Raw.objectID ?? 0);
        }
    }
}
