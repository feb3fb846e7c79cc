/*
 * Lobby screen view: every button handler first clears the static GroupPanelView.AutoScrollPage
 * flag, so any lobby interaction stops the group panel's automatic page scrolling. All handlers
 * except OnNewsPress then pass an EVENT id with the sender to DoEvent. IsReady starts false in
 * Awake and becomes true only once Initialise has handed this view's transform to groupView.
 */
using com.quaretra.superstar.app.view;
using UnityEngine;

namespace com.quaretra.superstar.app.view.main {
	public class LobbyView : MainView {

		/// <summary>
		/// Members are cast to int, so order sets the ids: Inventory is 0 and EventGate 14.
		/// Reordering changes what the event handler receives.
		/// </summary>
		public enum EVENT {
			Inventory, Shop, Message, Fandom, Mission, Next, GameNews, RankItem, PostLogin, About, MoreGame, GameExit, opeHelp, Service, EventGate
		}

		public UIPanel MainPanel;
		public GroupPanelView groupView;
		public UILabel BtnInventoryText;
		public UILabel BtnShopText;
		public UITexture BtnMessageNewMark;
		public UILabel BtnMessageText;
		public UILabel BtnFandomText;
		public UITexture BtnMissionNewMark;
		public UILabel BtnMissionText;
		public CommonButton BtnNext;

		public GameObject OpMenu;
		public GameObject EventBtn;
		public UICache PostLoginButtonBase;

		private void OnBack(GameObject go) {
			// AutoScrollPage is static, so clearing it here changes it for the whole
			// GroupPanelView class, not only this lobby's groupView.
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)View.EVENT.BACK, go);
		}

		private void OnInventory(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.Inventory, go);
		}
 
		private void OnShop(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.Shop, go);
		}

		private void OnMessage(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.Message, go);
		}

		private void OnFandom(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.Fandom, go);
		}

		private void OnMission(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.Mission, go);
		}

		private void OnNext(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.Next, go);
		}

        private void OnPostLogin(GameObject go)
        {
			GroupPanelView.AutoScrollPage = false;
            this.DoEvent((int)EVENT.PostLogin, go);
        }

		private void OnAbout(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.About, go);
		}

		private void OnMoreGame(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.MoreGame, go);
		}

		/// <summary>
		/// The handler is named OnExit but sends the GameExit event.
		/// </summary>
		private void OnExit(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.GameExit, go);
		}

		private void OnHelp(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.opeHelp, go);
		}

		private void OnGameNews(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.GameNews, go);
		}
		/// <summary>
		/// Only stops auto scrolling and sends no event; GameNews is sent by OnGameNews.
		/// </summary>
		private void OnNewsPress(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
		}

		private void OnRankItem(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.RankItem, go);
		}

		private void OnEvent(GameObject go) {
			GroupPanelView.AutoScrollPage = false;
			this.DoEvent((int)EVENT.EventGate, go);
		}

		public bool IsReady { get; set; }
		/// <summary>
		/// IsReady reads false from Awake until Initialise completes.
		/// </summary>
		void Awake() {
			this.IsReady = false;
		}
		
		/// <summary>
		/// groupView.Initialise runs first, so IsReady stays false if that call throws.
		/// </summary>
		public void Initialise() {
			groupView.Initialise(this.transform);
			IsReady = true;
		}
	}
}
