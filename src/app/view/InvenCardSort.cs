using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	/// <summary>
	/// The inventory's sort buttons: the switch opens the menu of orders, whose buttons are in the
	/// order of InventoryScene.SORT; the switch shows the name of the order chosen.
	/// </summary>
	public class InvenCardSort : View
	{
		public GameObject Menu;
		public UILabel Current;

		public void Switch()
		{
			Menu.SetActive(!Menu.activeSelf);
		}

		public void Select(int index)
		{
			Current.text = Menu.transform.GetChild(index).GetComponent<CommonButton>().Label.text;
			Menu.SetActive(false);
		}
	}
}
