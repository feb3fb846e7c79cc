/*
 * Result screen view: Awake registers the music, score and note-count components with the base
 * view, and shows the WeChat and Friends buttons only when PluginBridge.isOpe() is false. Buttons
 * forward EVENT ids to DoEvent, and the screen switches between the card list and the note counts.
 * As an IWaitable it reports IsDone from the state of its cleared and note-title textures.
 */
using UnityEngine;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.util;

namespace com.quaretra.superstar.app.view.main {
	public class ResultView : MainView, IWaitable {
		
		public enum EVENT {
			Card, Note, Menu, Next, WeChat,Friends
		}

		public UIPanel MainPanel;
		
		public UIDraggableCircularPanel ResultListPanel;

		public ResultObject[] ResultObjectList;

		public SimpleButton BtnWechat;
		public SimpleButton BtnFriends;

		public UICache BtnCard;
		public UICache BtnNote;
		
		public CommonButton BtnMenu;
		public CommonButton BtnNext;
		
		public ResultMusicObject MusicObject;
		
		public UICache ClearedBase;
		public UITexture Cleared;
		
		public ResultScore ResultScore;
		
		public UICache Note;
		
		public UITexture NoteTitle;
		
		public NoteCount[] NoteCounts;
		
		public UICache Block;

		public float ScoreAnimTime = 2f;
		public float TotalAnimTime = 3f;
		public float TotalExpAnimTime = 1.2f;
		
		void Awake() {
			// MusicObject and the NoteCounts array share the "note" key, while ResultScore goes
			// under "score".
			this.AddView("note", this.MusicObject);
			this.AddView("score", this.ResultScore);
			this.AddViews("note", this.NoteCounts);

			if(!sdkplugin.PluginBridge.isOpe())
			{
				this.BtnWechat.gameObject.SetActive( true );
				this.BtnFriends.gameObject.SetActive( true );
			}
			else {
				this.BtnWechat.gameObject.SetActive( false );
				this.BtnFriends.gameObject.SetActive( false );
			}
		}
		
		/// <summary>
		/// Applies SleepTimeoutWrapper's system setting, removes the touch Block and lets Next be
		/// pressed.
		/// </summary>
		public void EnableButton() {
			SleepTimeoutWrapper.SetSystemSetting();
			this.Block.gameObject.SetActive(false);
			this.BtnNext.IsEnable = true;
		}
		
		/// <summary>
		/// The card list and the note counts are exclusive: each Show method reveals one of them
		/// together with the button that switches to the other.
		/// </summary>
		public void ShowCardList() {
			this.ResultListPanel.gameObject.SetActive(true);
			this.BtnCard.gameObject.SetActive(false);
			this.Note.gameObject.SetActive(false);
			this.BtnNote.gameObject.SetActive(true);
		}
		
		public void ShowNoteCount() {
			this.ResultListPanel.gameObject.SetActive(false);
			this.BtnCard.gameObject.SetActive(true);
			this.Note.gameObject.SetActive(true);
			this.BtnNote.gameObject.SetActive(false);
		}

		void OnBack(GameObject go) {
			this.DoEvent((int) View.EVENT.BACK, go);
		}
		
		void OnCard(GameObject go) {
			this.DoEvent((int) EVENT.Card, go);
		}
		
		void OnNote(GameObject go) {
			this.DoEvent((int) EVENT.Note, go);
		}
		
		void OnMenu(GameObject go) {
			this.DoEvent((int) EVENT.Menu, go);
		}
		
		void OnNext(GameObject go) {
			this.DoEvent((int) EVENT.Next, go);
		}

		void OnFriends(GameObject go) {
			this.DoEvent((int) EVENT.Friends, go);
		}

		void OnWeChat(GameObject go) {
			this.DoEvent((int) EVENT.WeChat, go);
		}

		/// <summary>
		/// Returns false only while this view exists, is active itself, and Cleared or NoteTitle is
		/// present but disabled. A destroyed or inactive view, or missing textures, count as done.
		/// </summary>
		public bool IsDone {
			get {
				if (this) {
					if (this && this.gameObject && this.gameObject.activeSelf) {
						if (Cleared) {
							if (!Cleared.enabled) {
								return false;
							}
						}
						if (NoteTitle) {
							if (!NoteTitle.enabled) {
								return false;
							}
						}
					}
				}
				return true;
			}
		}
	}
}
