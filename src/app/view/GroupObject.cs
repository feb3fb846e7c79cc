using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// A group page of the inventory's group list: the group's name and emblem, and one small card
	/// per member (tapped as GroupCard) with its name below.
	/// </summary>
	public class GroupObject : View
	{
		public UILabel NameLabel;
		public UITexture Emblem;
		public CardObject[] Members;
		public UILabel[] MemberLabels;

		public InventoryControl.GroupItem Item { get; private set; }

		public void Refresh(InventoryControl.GroupItem item)
		{
			Item = item;
			NameLabel.text = item.Group.Name;
			Emblem.SetTexture(ViewControl.ToEmblemPath(item.Group.Code));
			List<ArtistControl.Data> artists = item.Group.ArtistList;
			for (int i = 0; i < Members.Length; i++)
			{
				bool isMember = i < artists.Count;
				Members[i].gameObject.SetActive(isMember);
				MemberLabels[i].gameObject.SetActive(isMember);
				if (isMember)
				{
					Members[i].Refresh(ViewControl.GetCardViewData(CardControl.SIZE.Small, item.CardItemList[i], artists[i]));
					MemberLabels[i].text = InvenCardInfo.ToName(item.CardItemList[i], artists[i]);
				}
			}
		}
	}
}
