/*
 * Music selection screen view: buttons forward EVENT ids to DoEvent, and ShowOpen and HideAll
 * switch the panels for the intro and for a full hide. ScrollTo and GetSlot translate between list
 * positions and the recycled slot components of the circular list. IsAnimationPlaying and
 * IsTouchBlocking expose the Base animation state and the Block object's active state.
 */
using System.Security.Cryptography;
using UnityEngine;
using com.quaretra.superstar.app;
using com.quaretra.superstar.app.util;
using com.quaretra.superstar.app.view.selectmusic;

namespace com.quaretra.superstar.app.view.main {
	public class SelectMusicView : MainView {

		public UICache Base;
		
		public UIPanel RearPanel;
		public UIPanel FrontPanel;
		
		public UIDraggableCircularPanel MusicListPanel;
		public SelectMusicSlot[] Slots;
		/// <summary>
		/// ScrollTo subtracts this from the centre position and later adds back 63 / 2, which is
		/// integer division and yields 31.
		/// </summary>
		private int MusicListCenterScrollMagicValue = 63;
		private SelectMusicSlot AnimSelectMusicObject = null;

		public AnimationClip IntroAnimClip;

		public SelectMusicRecord MusicRecord;
		public SelectMusicInfo MusicInfo;

		public PriceButton BtnUnlock; 
		public CommonButton BtnShop;
		public CommonButton BtnNext;

		public SelectMusicStarTotal StarTotal;
		public SimpleButton BtnBack;
		public SelectMusicDifficult[] Difficult;

		public UICache Block;
		
		public enum EVENT {
			Difficult,
			Select,
			MusicRecord,
			Info,
			Next,
			Shop,
			Unlock,
			Reward
		}
		
		void Awake()
		{
		}	
	
		void OnBack(GameObject go) {
			DoEvent((int) View.EVENT.BACK, go);
		}

		void OnRefreshGem(GameObject go) {
		}

		void OnDifficult(GameObject go) {
			DoEvent((int) EVENT.Difficult, go);
		}

		void OnSelect(GameObject go) {
			DoEvent((int) EVENT.Select, go);
		}

		void OnMusicRecord(GameObject go) {
			DoEvent((int) EVENT.MusicRecord, go);
		}

		void OnInfo(GameObject go) {
			DoEvent((int) EVENT.Info, go);
		}

		void OnNext(GameObject go) {
			DoEvent((int) EVENT.Next, go);
		}

		void OnShop(GameObject go) {
			DoEvent((int) EVENT.Shop, go);
		}

		void OnUnlock(GameObject go) {
			DoEvent((int) EVENT.Unlock, go);
		}

		/// <summary>
		/// Re-enables the three panels that HideAll disabled, then switches Base onto the intro
		/// clip and plays it. Sample applies the clip's current pose at once, so the first frame
		/// shows before the next animation update.
		/// </summary>
		public void ShowOpen() {

			FrontPanel.enabled = true;
			RearPanel.enabled = true;
			MusicListPanel.Panel.enabled = true;

			Base.ChangeAnimByClip(IntroAnimClip);
			Base.animation.ForcePlay(true);
			Base.animation.Sample();
		}

		/// <summary>
		/// Disables the panels rather than deactivating them, and hides the three action buttons,
		/// which ShowOpen does not bring back.
		/// </summary>
		public void HideAll() {

			FrontPanel.enabled = false;
			RearPanel.enabled = false;
			MusicListPanel.Panel.enabled = false;
			BtnUnlock.gameObject.SetActive(false);
			BtnShop.gameObject.SetActive(false);
			BtnNext.gameObject.SetActive(false);
		}
		
		public void SetGemBtnText(string use, string cancel) {
		}
		
		public void Refresh()
		{
			MusicListPanel.Refresh();
		}

		/// <summary>
		/// texts needs at least Difficult.Length entries or the loop throws
		/// IndexOutOfRangeException; extra entries are ignored.
		/// </summary>
		public void SetDifficultTexts(string[] texts) {
			for (int i = 0; i < Difficult.Length; i++) {
				Difficult[i].SetText(texts[i]);
			}
		}

		public void EnableStartButton(bool enabled) {
			BtnNext.IsEnable = enabled;
		}

		public void ScrollTo(int slotIndex, bool isAnimate)
		{
			// A negative index leaves the scroll position untouched.
			if (0 > slotIndex)
				return;

			// Example: if CalcScrollBoundsDefault returns 100, value is 131. With
			// MaximumScrollBounds 120 it is cut to 120, and a negative result becomes 0.
			float value = MusicListPanel.CalcScrollBoundsDefault(MusicListPanel.CalcCenterScrollPos(slotIndex) - this.MusicListCenterScrollMagicValue) + this.MusicListCenterScrollMagicValue / 2;
			float max = MusicListPanel.MaximumScrollBounds;
			if (value > max)
				value = max;
			if (0.0f > value)
				value = 0.0f;

			if (isAnimate)
				MusicListPanel.SetAnimateScroll(value);
			else
				MusicListPanel.SetScroll(value, true);
		}

		public SelectMusicSlot GetSlot(int slotIndex)
		{
			if (0 > slotIndex)
				return null;

			// The pre-check window runs from the first visible offset to that offset plus
			// Items.Count, both ends included. With offset 5 and 4 items, indices 5 to 9 pass and
			// 10 returns null.
			int offset_min = this.MusicListPanel.Value2Offset(this.MusicListPanel.CurrentFirstIndex);
			int offset_max = offset_min + this.MusicListPanel.Items.Count;
			if (offset_min > slotIndex || offset_max < slotIndex)
				return null;

			// Searches the live items for the one now showing slotIndex and maps its
			// originalControlArrayIndex into Slots. Returns null when no item matches or when
			// Slots is null or too short.
			FastArray<UIDraggableCircularPanel.Item> items = this.MusicListPanel.Items;
			for (int i = 0; i < items.Count; i++)
			{
				UIDraggableCircularPanel.Item item = items[i];
				if (item.offsetIndex == slotIndex)
				{
					if (null != Slots && item.originalControlArrayIndex < Slots.Length)
						return Slots[item.originalControlArrayIndex];
					return null;
				}
			}
			return null;
		}

		public void RefreshGemButton(bool enable)
		{
		}

		/// <summary>
		/// Reflects Base's animation, which ShowOpen starts with the intro clip.
		/// </summary>
		public bool IsAnimationPlaying {
			get {
				return this.Base.animation.isPlaying;
			}
		}

		/// <summary>
		/// Blocking is just the Block object's own active flag, so setting it shows or hides the
		/// blocker directly.
		/// </summary>
		public bool IsTouchBlocking {
			get {
				return (this.Block.gameObject.activeSelf);
			}
			set {
				this.Block.gameObject.SetActive(value);
			}
		}

		public void OpenGemLayout(bool play, int gemCount, bool enableUseGemButton, bool showRainbow)
		{
		}

		public void ConsumeGemLayout(bool play, int gemCount, bool enableUseGemButton, bool showRainbow)
		{
		}

		public void CloseGemLayout(bool play)
		{
		}
	}
}
