using System.Collections.Generic;
using UnityEngine;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The inventory's card upgrade panel: the slots of the material cards (tapped as
	/// MaterialCard), built from their prefab as needed, the card a try would give, Recommend and
	/// the try.
	/// </summary>
	public class InvenCardIntensify : View
	{
		/// <summary>
		/// The view that the slots' taps go to.
		/// </summary>
		public GameObject Target;
		public Transform SlotBase;
		public UILabel NextLabel;
		public GameObject BtnIntensifyTry;

		public List<CardObject> Slots { get; } = new List<CardObject>();

		/// <summary>
		/// Shows the materials in the slots that a try takes, the rest of them empty; next is the
		/// card that the try would give, null while no material is chosen.
		/// </summary>
		public void Refresh(List<InventoryControl.CardItem> materials, int slotCount, string next)
		{
			while (Slots.Count < slotCount)
			{
				GameObject slot = InvenCardInfo.Build(Define.MaterialObjectPath, SlotBase);
				slot.name = Slots.Count.ToString();
				slot.GetComponent<UIButtonMessage>().target = Target;
				Slots.Add(slot.GetComponent<CardObject>());
			}
			for (int i = 0; i < Slots.Count; i++)
			{
				Slots[i].gameObject.SetActive(i < slotCount);
				if (i < slotCount)
				{
					Slots[i].Refresh(ViewControl.GetCardViewData(CardControl.SIZE.Small, (i < materials.Count) ? materials[i] : null));
				}
			}
			NextLabel.text = next ?? string.Empty;
			BtnIntensifyTry.SetActive(0 < materials.Count);
		}
	}
}
