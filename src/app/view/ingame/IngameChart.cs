namespace com.quaretra.superstar.app.view.ingame
{
	/// <summary>
	/// The chart of a song at one difficulty (Resources/Charts/{music code}_{difficulty}): its
	/// notes in time order, the gems it carries and the time its play ends, in seconds.
	/// </summary>
	public class IngameChart
	{
		public class Note
		{
			public float time;
			public int lane;
			/// <summary>
			/// The end of a long note; 0 for a tap note.
			/// </summary>
			public float end;
			/// <summary>
			/// The slot of the gem on the note; -1 when none.
			/// </summary>
			public int gem = -1;

			public bool IsLong
			{
				get { return time < end; }
			}
		}

		public float length;
		public Note[] notes;
		public IngameLoadingGemData.Item[] gems;
	}
}
