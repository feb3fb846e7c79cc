namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The emblem animation of the title screen: the loaded emblems (EmblemInfo.OrderList), one a
	/// texture in their order.
	/// </summary>
	public class TitleEmblem : View
	{
		public UITexture[] Emblems;

		public bool IsInit { get; private set; }

		public void Init()
		{
			IsInit = true;
			for (int i = 0; i < Emblems.Length && i < EmblemInfo.OrderList.Count; i++)
			{
				Emblems[i].SetTexture(new TexturePath(EmblemInfo.OrderList[i].DownloadPath));
			}
		}
	}
}
