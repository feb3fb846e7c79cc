/*
 * Inventory screen view: it holds inspector-assigned widgets and turns each button callback into
 * an EVENT id passed with the sender to DoEvent. It switches widget groups on and off for each
 * layout and keeps its page and card counters as label text. The Show*Layout methods mostly
 * activate objects, so anything a previous layout showed stays visible unless HideInfo or
 * SetActiveBottom turns it off.
 */
using UnityEngine;

namespace com.quaretra.superstar.app.view.main {
	public class InventoryView : MainView {
		
		public UIPanel FrontPanel;
		
		public UIPanel RearPanel;
		
		public UIDraggableCircularPanel GroupListPanel;
		public GroupObject[] GroupObjectList;
		
		public UIDraggableCircularPanel CardListPanel;
		public CardObject[] CardObjectList;
		public UICache CardListArrow;
		public UICache CardListBase;
		public UILabel CardListCount;
		public UILabel CardListMaxCount;
		
		public InvenCardInfo SelectedCard;
		public InvenCardNone CardNone;
		public InvenCardMain CardMain;
		public InvenCardInfo CardEquip;
		public InvenCardIntensify CardIntensify;
		
		public CommonButton BtnShop;
		public SimpleButton BtnBack;
		public SimpleButton BtnWechat;
		
		public UICache GroupPageArrow;
		public UICache GroupPageBase;
		public UILabel GroupPageCount;
		public UILabel GroupPageMaxCount;
		
		public UICache Block;
		public InvenCardSort Sort;
		
		/// <summary>
		/// Registers the group and card object arrays with the base view under the keys "group" and
		/// "card".
		/// </summary>
		void Awake() {
			AddViews("group", GroupObjectList);
			AddViews("card", CardObjectList);
		}
		
		/// <summary>
		/// Handlers cast these members to int, so their order fixes the ids sent: WeChat is 0,
		/// Block 1 and IntensifyTry 19. Inserting or reordering members changes the numbers seen by
		/// whatever handles the events.
		/// </summary>
		public enum EVENT {
			WeChat,
			Block,
			SortSwitch, SortGroup, SortNewest, SortHighGrade, SortLowGrade,
			Shop,
			GroupArrowLeft, GroupArrowRight,
			GroupCard, Card, Sell, Intensify, Equip, Unequip, ExecuteEquip, MaterialCard, Recommend, IntensifyTry
		}
		
		/// <summary>
		/// Back sends the base View.EVENT.BACK id, not a member of this class's EVENT.
		/// </summary>
		void OnBack(GameObject go) {
			this.DoEvent((int) View.EVENT.BACK, go);
		}

		/// <summary>
		/// Each handler from here on forwards its own EVENT id and the clicked GameObject, with no
		/// other logic.
		/// </summary>
		void OnWeChat(GameObject go) {
			this.DoEvent((int) EVENT.WeChat, go);
		}

		void OnBlock(GameObject go) {
			this.DoEvent((int) EVENT.Block, go);
		}

		void OnSortSwitch(GameObject go) {
			this.DoEvent((int) EVENT.SortSwitch, go);
		}

		void OnSortGroup(GameObject go) {
			this.DoEvent((int) EVENT.SortGroup, go);
		}

		void OnSortNewest(GameObject go) {
			this.DoEvent((int) EVENT.SortNewest, go);
		}

		void OnSortHighGrade(GameObject go) {
			this.DoEvent((int) EVENT.SortHighGrade, go);
		}

		void OnSortLowGrade(GameObject go) {
			this.DoEvent((int) EVENT.SortLowGrade, go);
		}

		void OnShop(GameObject go) {
			this.DoEvent((int) EVENT.Shop, go);
		}

		void OnGroupArrowLeft(GameObject go) {
			this.DoEvent((int) EVENT.GroupArrowLeft, go);
		}
		
		void OnGroupArrowRight(GameObject go) {
			this.DoEvent((int) EVENT.GroupArrowRight, go);
		}
		
		void OnGroupCard(GameObject go) {
			this.DoEvent((int) EVENT.GroupCard, go);
		}
		
		void OnCard(GameObject go) {
			this.DoEvent((int) EVENT.Card, go);
		}
		
		void OnSell(GameObject go) {
			this.DoEvent((int) EVENT.Sell, go);
		}
		
		void OnIntensify(GameObject go) {
			this.DoEvent((int) EVENT.Intensify, go);
		}
		
		void OnEquip(GameObject go) {
			this.DoEvent((int) EVENT.Equip, go);
		}
		
		void OnUnequip(GameObject go) {
			this.DoEvent((int) EVENT.Unequip, go);
		}
		
		void OnExecuteEquip(GameObject go) {
			this.DoEvent((int) EVENT.ExecuteEquip, go);
		}
		
		void OnMaterialCard(GameObject go) {
			this.DoEvent((int) EVENT.MaterialCard, go);
		}
		
		void OnRecommend(GameObject go) {
			this.DoEvent((int) EVENT.Recommend, go);
		}
		
		void OnIntensifyTry(GameObject go) {
			this.DoEvent((int) EVENT.IntensifyTry, go);
		}
		
		/// <summary>
		/// True only when the group list is neither scrolling nor held down; a list still gliding
		/// after a flick gives false.
		/// </summary>
		public bool IsGroupListStill {
			get {
				if (!this.GroupListPanel.IsMoving && !this.GroupListPanel.IsPressed) {
					return true;
				} else {
					return false;
				}
			}
		}
		
		/// <summary>
		/// Same test as IsGroupListStill, applied to the bottom card list.
		/// </summary>
		public bool IsCardListStill {
			get {
				if (!this.CardListPanel.IsMoving && !this.CardListPanel.IsPressed) {
					return true;
				} else {
					return false;
				}
			}
		}
		
		/// <summary>
		/// The counter lives only in the label text. The getter parses it with Int32.Parse, which
		/// throws if the text is not a whole number, and returns 0 when the label is missing or
		/// destroyed. The setter writes value.ToString() and does nothing without a label. Example:
		/// setting 3 writes "3", which reads back as 3.
		/// </summary>
		public int PageCount {
			get {
				if (this.GroupPageCount && this.GroupPageCount.gameObject) {
					return System.Int32.Parse(this.GroupPageCount.text);
				}
				return 0;
			}
			set {
				if (this.GroupPageCount && this.GroupPageCount.gameObject) {
					this.GroupPageCount.text = value.ToString();
				}
			}
		}
		
		/// <summary>
		/// Same text-backed pattern as PageCount, on the page maximum label.
		/// </summary>
		public int PageMaxCount {
			get {
				if (this.GroupPageMaxCount && this.GroupPageMaxCount.gameObject) {
					return System.Int32.Parse(this.GroupPageMaxCount.text);
				}
				return 0;
			}
			set {
				if (this.GroupPageMaxCount && this.GroupPageMaxCount.gameObject) {
					this.GroupPageMaxCount.text = value.ToString();
				}
			}
		}
		
		/// <summary>
		/// Same pattern, on the card list count label.
		/// </summary>
		public int CardCount {
			get {
				if (this.CardListCount && this.CardListCount.gameObject) {
					return System.Int32.Parse(this.CardListCount.text);
				}
				return 0;
			}
			set {
				if (this.CardListCount && this.CardListCount.gameObject) {
					this.CardListCount.text = value.ToString();
				}
			}
		}
		
		/// <summary>
		/// Same pattern, on the card list maximum label.
		/// </summary>
		public int CardMaxCount {
			get {
				if (this.CardListMaxCount && this.CardListMaxCount.gameObject) {
					return System.Int32.Parse(this.CardListMaxCount.text);
				}
				return 0;
			}
			set {
				if (this.CardListMaxCount && this.CardListMaxCount.gameObject) {
					this.CardListMaxCount.text = value.ToString();
				}
			}
		}
		
		/// <summary>
		/// Group list and page controls visible, WeChat button hidden, bottom card strip shown.
		/// </summary>
		public void ShowDefaultLayout() {
			BtnBack.gameObject.SetActive(true);
			BtnWechat.gameObject.SetActive(false);
			GroupListPanel.gameObject.SetActive(true);
			GroupPageArrow.gameObject.SetActive(true);
			GroupPageBase.gameObject.SetActive(true);
			this.SetActiveBottom(true);
		}
		
		/// <summary>
		/// Shows the selected card but leaves CardMain in whatever state it already had.
		/// </summary>
		public void ShowMainInfoLayout() {
			BtnBack.gameObject.SetActive(true);
			SelectedCard.gameObject.SetActive(true);
			this.SetActiveBottom(true);
		}
		
		/// <summary>
		/// Hides Back and the whole bottom strip, leaving the selected card and the equip panel.
		/// </summary>
		public void ShowEquipLayout() {
			BtnBack.gameObject.SetActive(false);
			SelectedCard.gameObject.SetActive(true);
			CardEquip.gameObject.SetActive(true);
			this.SetActiveBottom(false);
		}
		
		public void ShowIntensifyLayout() {
			BtnBack.gameObject.SetActive(true);
			SelectedCard.gameObject.SetActive(true);
			CardIntensify.gameObject.SetActive(true);
			this.SetActiveBottom(true);
		}
		
		/// <summary>
		/// Shows or hides the card list, sort control, list arrow and base, and the Shop button as
		/// one unit.
		/// </summary>
		public void SetActiveBottom(bool isActive) {
			CardListPanel.gameObject.SetActive(isActive);
			Sort.gameObject.SetActive(isActive);
			CardListArrow.gameObject.SetActive(isActive);
			CardListBase.gameObject.SetActive(isActive);
			BtnShop.gameObject.SetActive(isActive);
		}
		
		/// <summary>
		/// Turns off the group list area and every card info panel; the bottom strip and buttons
		/// keep their state.
		/// </summary>
		public void HideInfo() {
			GroupListPanel.gameObject.SetActive(false);
			GroupPageArrow.gameObject.SetActive(false);
			GroupPageBase.gameObject.SetActive(false);
			this.CardNone.gameObject.SetActive(false);
			this.SelectedCard.gameObject.SetActive(false);
			this.CardEquip.gameObject.SetActive(false);
			this.CardMain.gameObject.SetActive(false);
			this.CardIntensify.gameObject.SetActive(false);
		}
	}
}
