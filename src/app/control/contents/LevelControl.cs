/*
 * Loads level entries from LevelStorage into a static map and builds a sorted table of cumulative
 * experience, which GetLevel scans to turn an experience total into a level. Open fills both and
 * Close clears both.
 */
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.storage;
using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
	public class LevelControl
	{
		#region Inner classes
		public class Data
		{
			private LevelData Asset;

			public Data(LevelData asset)
			{
				Asset = asset;
			}

			public short Code
			{
				get { return Asset.code; }
			}
			public int Exp
			{
				get { return Asset.exp; }
			}
			public int AccrueExp
			{
				get { return Asset.accrueExp; }
			}

			public float ScoreBonus
			{
				get { return Asset.scoreBonus; }
			}

			public float GoldBonus
			{
				get { return Asset.goldBonus; }
			}
			public float ScoreBonusPercent
			{
				get { return (Asset.scoreBonus * 100f); }
			}

			public float GoldBonusPercent
			{
				get { return (Asset.goldBonus * 100f); }
			}
		}
		#endregion

		#region Storage
		private const string CLASSNAME = "LevelControl";

		/// <summary>
		/// Also caps the NPC levels produced by LeagueNpcControl.GetLevel.
		/// </summary>
		public static int MaxLevel = 99;

		public static Dictionary<short, Data> Map { get; private set; }

		public static bool IsOpened { get; private set; }

		public static void Open()
		{
			Close();

			IsOpened = true;

			int count = LevelStorage.Count;

			Map = new Dictionary<short, Data>(count);

			List<int> accrueExpTable = new List<int>(count);

			foreach (var pair in LevelStorage.KeyValues)
			{
				Data newData = new Data(pair.Value);
				Map.Add(pair.Key, newData);

				accrueExpTable.Add(newData.AccrueExp);
			}
			
			// Ascending order is what GetLevel's forward scan depends on, whatever order storage
			// returns entries in.
			accrueExpTable.Sort( (l, r) => { return l < r ? -1 : l > r ? 1 : 0; });

			AccrueExpTable = accrueExpTable.ToArray();
		}		

		public static void Close()
		{
			if (IsOpened)
			{
				IsOpened = false;
				Map = null;
				AccrueExpTable = null;
			}
		}
		#endregion

		#region Shared Control
		/// <summary>
		/// Unlike the other lookups, this does not check IsOpened, so Open must have run before it
		/// is called.
		/// </summary>
		public static Data Find(short code)
		{
			Data data;
			if (Map.TryGetValue(code, out data))
			{
				return data;
			}
			return null;
		}

		private static int[] AccrueExpTable = null;

		/// <summary>
		/// Entry i is the total needed to reach level i+1. Example: with table 0, 100, 300, an exp
		/// of 150 passes 100, stops at 300 and returns 2. It returns 1 when not opened, and the
		/// table needs at least MaxLevel entries.
		/// </summary>
		public static short GetLevel(int exp)
		{
			short result = 1;
			if (IsOpened)
			{
				for (; result < MaxLevel && AccrueExpTable[result] <= exp; result++)
				{ }
			}
			return result;
		}
		#endregion
	}
}
