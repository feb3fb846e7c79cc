using System;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// One song of TopRanking: album, name and score, or the empty look.
	/// </summary>
	public class TopRankingSlot : View
	{
		public void SetSlotDefault()
		{
			throw new NotImplementedException();
		}

		public void SetSlotInfo(WWWFile.DownloadPath albumPath, string musicName, string score)
		{
			throw new NotImplementedException();
		}
	}
}
