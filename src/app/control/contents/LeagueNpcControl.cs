/*
 * Loads league NPC entries from LeagueNpcStorage into a static map and uses them to fill empty
 * ranking slots with made-up users. SetupNpc first calls SettingNpc, which, while the weekly or
 * daily build flag in user prefs is set, picks distinct random storage codes, saves them under
 * indexed pref keys and clears the flag, so later calls reuse the same picks. SetupNpc then reads
 * those codes back in slot order and gives each NPC a nickname, artist code, a level from GetLevel
 * and a random score bounded by MinScore and MaxScore. Open must have run first, because NPC
 * fields are read from the result of Find, which is null while closed.
 */
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.storage;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.control.contents
{
	public class LeagueNpcControl
	{
		#region Inner classes
		/// <summary>
		/// Nickname and Artist are resolved again on every read, through LocaleControl and
		/// ArtistControl, rather than cached.
		/// </summary>
		public class Data
		{
			private LeagueNpcData Asset;

			public Data(LeagueNpcData asset)
			{
				Asset = asset;
			}

			public string Nickname
			{
				get { return LocaleControl.GetString(Asset.nickname); }
			}
			public ArtistControl.Data Artist
			{
				get { return ArtistControl.Find(Asset.artist); }
			}
		}
		#endregion

		#region Storage
		private const string CLASSNAME = "LeagueNpcControl";

		public static Dictionary<short, Data> Map { get; private set; }

		public static bool IsOpened { get; private set; }

		public static void Open()
		{
			// Closing first makes a repeated Open rebuild the map from storage instead of adding
			// to the old one.
			Close();

			IsOpened = true;

			Map = new Dictionary<short, Data>(LeagueNpcStorage.Count);

			foreach (var pair in LeagueNpcStorage.KeyValues)
			{
				Map.Add(pair.Key, new Data(pair.Value));
			}
		}

		public static Data Find(short code)
		{
			Data data;
			if (IsOpened && Map.TryGetValue(code, out data))
			{
				return data;
			}
			return null;
		}

		public static void Close()
		{
			if (IsOpened)
			{
				IsOpened = false;
				Map = null;
			}
		}
		#endregion

		#region Shared Control
		public static bool IsWeeklyBuilding
		{
			// With no stored pref the default is 1, so the first run builds a selection;
			// SettingNpc clears the flag once it has saved one.
			get { return UserControl.Prefs.GetInt("npc_create_weekly", 1) == 1; }
			set { UserControl.Prefs.SetInt("npc_create_weekly", value ? 1 : 0); }
		}

		public static bool IsDailyBuilding
		{
			get { return UserControl.Prefs.GetInt("npc_create_daily", 1) == 1; }
			set { UserControl.Prefs.SetInt("npc_create_daily", value ? 1 : 0); }
		}

		public static short GetNpc(int index, bool isWeekly)
		{
            if (isWeekly)
            {
                // Yields 0 for an index that has never been saved.
                return (short)UserControl.Prefs.GetInt(string.Format("npc_code_weekly_{0}", index), 0);
            }
            return (short)UserControl.Prefs.GetInt(string.Format("npc_code_daily_{0}", index), 0);            
        }

		public static void SetNpc(int index, short value, bool isWeekly)
		{
            if (isWeekly)
            {
                UserControl.Prefs.SetInt(string.Format("npc_code_weekly_{0}", index), value);
            }
            else
            {
                UserControl.Prefs.SetInt(string.Format("npc_code_daily_{0}", index), value);
            }            
        }

		/// <summary>
		/// The first empty slot uses saved code 0, the next saved code 1, and so on. The default
		/// promote of -1 is nonzero, so it takes the same branch as a promotion.
		/// </summary>
		public static void SetupNpc(LeagueControl.Ranking[] ranking, int maxCount, bool isWeekly, short promote = -1)
		{
            SettingNpc(maxCount, isWeekly);
            int minScore = MinScore(ranking, promote);
			int maxScore = MaxScore(ranking, promote);

			int[] level = GetLevel(ranking, promote);
			int SortIndex = 0;
			for (int i = 0; i < ranking.Length; i++)
			{
				LeagueControl.Ranking data = ranking[i];
				if (data != null && data.User == null)
				{
					// The int overload of Range excludes its upper bound, and maxScore is lowered
					// to each drawn score. Example: bounds 800 and 1000 give the first NPC, say,
					// 950, and the next NPC a score from 800 to 949, so scores never rise down the
					// list.
					int score = UnityEngine.Random.Range(minScore, maxScore);

                    short code = GetNpc(SortIndex, isWeekly);
					Data npcData = Find(code);

					User user = new User();
					user.objectID = -1;
					user.nickname = npcData.Nickname;
					user.profileImage = npcData.Artist.Code;
					user.level = level[i];

					ranking[i].User = user;
					ranking[i].Score = score;
					maxScore = score;
					SortIndex++;
				}
			}
		}

        public static void SettingNpc(int maxCount, bool isWeekly)
        {
            bool isSetup = isWeekly ? IsWeeklyBuilding : IsDailyBuilding;
            if (isSetup)
            {
                List<int> checkList = new List<int>();

                int getCount = 0;
                // getCount is still 0 here, so this only checks that storage is not empty.
                if (getCount < LeagueNpcStorage.Count)
                {
                    // Only codes from 0 to Count-1 that are storage keys can be picked, and
                    // repeats are skipped, so this loop ends only if maxCount is no more than the
                    // number of such keys.
                    while (getCount < maxCount)
                    {
                        short temp = (short)UnityEngine.Random.Range(0, LeagueNpcStorage.Count);
                        if (LeagueNpcStorage.Contains(temp) && !checkList.Contains(temp))
                        {
                            SetNpc(getCount, temp, isWeekly);
                            checkList.Add(temp);
                            getCount++;
                        }
                    }

                    // Clearing the flag makes later calls keep the saved picks until the flag is
                    // set to true again.
                    if (isWeekly)
                    {
                        IsWeeklyBuilding = false;
                    }
                    else
                    {
                        IsDailyBuilding = false;
                    }
                }
            }            
        }

		/// <summary>
		/// With promote nonzero, every slot up to the last real user gets -1, and the slots below
		/// it get the player's level, reduced by one before the first slot and every fifth slot
		/// after it, never below 1. Example: level 10, last user at slot 2, length 10: slots 3–7
		/// get 9 and slots 8–9 get 8. Otherwise, the first real user and every slot below it get
		/// -1, and the slots above it count upward from the bottom, capped at MaxLevel-1. With no
		/// real user, checkIndex stays 0.
		/// </summary>
		public static int[] GetLevel(LeagueControl.Ranking[] ranking, short promote)
		{
			int[] result = new int[ranking.Length];
			int Level = UserControl.Level;
			int checkIndex = 0;

			if (promote != 0)
			{
				for (int i = ranking.Length - 1; i >= 0; i--)
				{
					if (ranking[i] != null && ranking[i].User != null)
					{
						checkIndex = i;
						break;
					}
				}

				int index = 0;
				for (int i = 0; i < ranking.Length; i++)
				{
					if (i <= checkIndex)
					{
						result[i] = -1;
					}
					else
					{
						if (index % 5 == 0 && 1 < Level)
						{
							Level--;
						}
						result[i] = Level;
						index++;
					}
				}
			}
			else
			{
				for (int i = 0; i < ranking.Length; i++)
				{
					if (ranking[i] != null && ranking[i].User != null)
					{
						checkIndex = i;
						break;
					}
				}

				int index = 0;
				for (int i = ranking.Length - 1; i >= 0; i--)
				{
					if (checkIndex <= i)
					{
						result[i] = -1;
					}
					else
					{
						if (index % 5 == 0 && Level < LevelControl.MaxLevel - 1)
						{
							Level++;
						}
						result[i] = Level;
						index++;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Example: a reference score of 1000 gives 800 on promotion. Otherwise the minimum is the
		/// top real user's score itself. It is 0 when there is no real user or the score is
		/// negative.
		/// </summary>
		public static int MinScore(LeagueControl.Ranking[] ranking, short promote)
		{
			int result = 0;
			if (promote != 0)
			{
				for (int i = ranking.Length - 1; i >= 0; i--)
				{
					if (ranking[i] != null && ranking[i].User != null)
					{
						result = (int)(ranking[i].Score * 0.8f);
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < ranking.Length; i++)
				{
					if (ranking[i] != null && ranking[i].User != null)
					{
						result = ranking[i].Score;
						break;
					}
				}
			}
			return result > 0? result : 0;
		}

		/// <summary>
		/// Example: a top score of 1000 gives 1200 when not promoting. On promotion the maximum is
		/// the last real user's score. It stays int.MaxValue when there is no real user.
		/// </summary>
		public static int MaxScore(LeagueControl.Ranking[] ranking, short promote)
		{
			int result = int.MaxValue;
			if (promote != 0)
			{
				for (int i = ranking.Length - 1; i >= 0; i--)
				{
					if (ranking[i] != null && ranking[i].User != null)
					{
						result = ranking[i].Score;
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < ranking.Length; i++)
				{
					if (ranking[i] != null && ranking[i].User != null)
					{
						result = (int)(ranking[i].Score * 1.2f);
						break;
					}
				}
			}
			return result;
		}
		#endregion
	}
}
