/*
 * Loads daily mission entries from MissionDailyStorage into a static map keyed by short code. Each
 * Data turns the asset's uri text and icon fields into a Uri and a PackageItem once, when it is
 * built. Open rebuilds the map, Find looks entries up, and Close drops it.
 */
using com.quaretra.superstar.client.model.asset;
using com.quaretra.superstar.client.storage;
using com.quaretra.superstar.client.model.type;
using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
	public class MissionDailyControl
	{
		#region Inner classes
		public class Data
		{
			private MissionDailyData asset;

			public Data(MissionDailyData raw)
			{
				asset = raw;

				// An empty or null uri leaves Uri null. Text that is not a valid absolute URI
				// makes the Uri constructor throw, which stops Open partway.
				if (!String.IsNullOrEmpty(uriString))
				{
					Uri = new Uri(uriString);
				}

				PackageItem packageItem = new PackageItem(raw.iconType, raw.icon, raw.quantity);
				// Item stays null unless the icon type, icon and quantity form a valid package
				// item, so callers must check it.
				if (packageItem.IsValid)
				{
					Item = packageItem;
				}
			}

			private string uriString { get { return asset.uri; } }

			public short Code
			{
				get { return asset.code; }
			}
			public short Index
			{
				get { return asset.index; }
			}
			public short LevelBelow
			{
				get { return asset.levelBelow; }
			}
			public string Title
			{
				get { return LocaleControl.GetString(asset.title); }
			}
			public int TargetValue
			{
				get { return asset.value; }
			}
			public MissionDailyType Type
			{
				get { return asset.type; }
			}

			public System.Uri Uri { get; private set; }
			public PackageItem Item { get; private set; }
		}
		#endregion

		#region Storage
		private const string CLASSNAME = "MissionDailyControl";

		public static Dictionary<short, Data> Map { get; private set; }

		public static bool IsOpened { get; private set; }

		public static void Open()
		{
			// Closing first means a repeated Open rebuilds every Data, including its Uri and Item.
			Close();

			IsOpened = true;

			Map = new Dictionary<short, Data>(MissionDailyStorage.Count);

			foreach (var pair in MissionDailyStorage.KeyValues)
			{
				Map.Add(pair.Key, new Data(pair.Value));
			}
		}

		public static Data Find(short code)
		{
			Data data;
			// Returns null both before Open and for an unknown code.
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
	}
}
