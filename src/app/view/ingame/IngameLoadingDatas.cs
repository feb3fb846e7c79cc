namespace com.quaretra.superstar.app.view.ingame
{
	/// <summary>
	/// What the loading scene prepares for a play and hands to the in-game view.
	/// </summary>
	public class IngameLoadingDatas
	{
		public IngameChart Chart;
		public MiniAudioCS Sound;
		public IngameLoadingGemData LoadedGemData;

		public void Clear()
		{
			Chart = null;
			Sound = null;
			LoadedGemData = null;
		}
	}
}
