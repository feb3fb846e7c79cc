/*
 * Title screen view: Awake clears the tip and Start hides the main widgets. Callers then drive
 * each section through Show/Hide pairs, and most IsShow properties read activeSelf of a base
 * object. The terms section keeps isCheck, the check mark, the agree button, the link sprite and
 * the link collider in step. The loading section shows one of three sub-panels and only moves its
 * gauge forward. The login, new-game and tutorial handlers send their event with a null sender.
 */
using UnityEngine;

namespace com.quaretra.superstar.app.view.main {
	public class TitleView : MainView {
		
		/// <summary>
		/// Members are cast to int, so order sets the ids: CheckTerms is 0 and TriggerTutorial 7.
		/// </summary>
		public enum EVENT {
			CheckTerms, UncheckTerms, VisitTerms, AgreeTerms, NewGame, SSNetLogin, Kameleon5DSYLogin, TriggerTutorial
		}

		public UIPanel MainPanel;
		public UILabel Version;
		public UICache IntroBase;
		public UICache IntroAnim;
		public UICache LoadingBase;
		public UICache FirstDownload;
		public UILabel FirstDownloadLabel;
		public UILabel FirstDownloadBytesLabel;
		public UILabel FirstDownloadWaitLabel;
		public UICache Updating;
		public UILabel UpdatingLabel;
		public UILabel UpdatingBytesLabel;
		public UICache Loading;
		public UILabel LoadingLabel;
		public UILabel LoadingBytesLabel;
		public UICache PolicyBase;
		public UICache CheckBase;
		public UISprite LinkTextSprite;
		public CommonButton AgreeCommonBtn;
		public UICache SelectBase;
		public UICache TextTouch;
		public UICache TextTouchKameleon5DSY;
        public UIFrameAnimationGauge LoadingGauge;
		public UICache BtnTutorial;
		public UICache BtnLogin;
		public UICache BtnKameleon5DSYLogin;
		public TitleEmblem TitleEmblem;
		/// <summary>
		/// Mirrors the terms check box; ShowTerms resets it to false and OnCheckClick flips it.
		/// </summary>
		private bool isCheck = false;
		private string termsCheckedSpriteName;
		private string termsUnchekedSpriteName;
		/// <summary>
		/// Highest clamped progress drawn so far; UpdateLoadingGauge ignores any value that is not
		/// above it.
		/// </summary>
		private float progressCur;
		public Tip tip;
		
		public enum LOADING_TYPE {
			First, Updating, Loading
		}

		void Awake() {
			tip.SetText(string.Empty);
		}
		
		void Start() {
			HideWidgets();
		}
		
		/// <summary>
		/// Resets the gauge to 0 and hides version, gauge, intro, loading, title menu, policy and
		/// tutorial; the login buttons and touch texts keep their state.
		/// </summary>
		public void HideWidgets() {
			Version.gameObject.SetActive(false);

			LoadingGauge.Value = 0;
			LoadingGauge.gameObject.SetActive(false);
			IntroBase.gameObject.SetActive(false);
			LoadingBase.gameObject.SetActive(false);
			SelectBase.gameObject.SetActive(false);
			PolicyBase.gameObject.SetActive(false);
			BtnTutorial.gameObject.SetActive(false);
		}

		/// <summary>
		/// The emblem is initialised at most once, and only when useEmblem is true; the intro is
		/// shown and played on every call.
		/// </summary>
		public void ShowTitleIntro(bool useEmblem = true) {
			if (!this.TitleEmblem.IsInit && useEmblem) {
				this.TitleEmblem.Init();
			}
			
			this.IntroBase.gameObject.SetActive(true);
			this.IntroAnim.AnimationPlayAndShow(true, true);
		}

		public void HideTitleIntro() {
			this.IntroBase.gameObject.SetActive(false);
		}
		
		public bool IsShowTitleIntro {
			get {
				return this.IntroBase.gameObject.activeSelf;
			}
		}
		
		/// <summary>
		/// Only checks that IntroAnim is not playing, so it is also true before ShowTitleIntro has
		/// ever run.
		/// </summary>
		public bool IsShowTitleIntroCompleted {
			get {
				return !IntroAnim.animation.isPlaying;
			}
		}

		/// <summary>
		/// Stores both sprite names for OnCheckClick, starts unchecked with the agree button
		/// disabled, and enables the link sprite's collider.
		/// </summary>
		public void ShowTerms(string agreeButtonText, string termsCheckedSpriteName, string termsUnchekedSpriteName) {
			this.termsCheckedSpriteName = termsCheckedSpriteName;
			this.termsUnchekedSpriteName = termsUnchekedSpriteName;

			isCheck = false;
			CheckBase.gameObject.SetActive(false);
			this.AgreeCommonBtn.Text = agreeButtonText;
			this.AgreeCommonBtn.IsEnable = false;
			
			LinkTextSprite.spriteName = this.termsUnchekedSpriteName;
			LinkTextSprite.MakePixelPerfect();
			LinkTextSprite.transform.GetComponent<BoxCollider>().enabled = true;
			
			this.PolicyBase.gameObject.SetActive(true);
		}
				
		public void HideTerms() {
			this.PolicyBase.gameObject.SetActive(false);
			this.CheckBase.gameObject.SetActive(false);
		}
		
		public bool IsShowTerms {
			get {
				return this.PolicyBase.gameObject.activeSelf;
			}
		}
		
		void OnLinkClick(GameObject go) {
			this.DoEvent((int) EVENT.VisitTerms, go);
		}
		
		void OnCheckClick(GameObject go) {
			isCheck = !isCheck;
			CheckBase.gameObject.SetActive(isCheck);
			AgreeCommonBtn.IsEnable = isCheck;
			
			LinkTextSprite.spriteName = isCheck ? termsCheckedSpriteName : termsUnchekedSpriteName;
			LinkTextSprite.MakePixelPerfect();
			// The link collider is on only while unchecked, so once the box is ticked the terms
			// link stops taking clicks until it is unticked again.
			LinkTextSprite.transform.GetComponent<BoxCollider>().enabled = !isCheck;

			this.DoEvent(isCheck ? (int)EVENT.CheckTerms : (int)EVENT.UncheckTerms, go);
		}

		void OnAgreeClick(GameObject go) {
			this.DoEvent((int) EVENT.AgreeTerms, go);
		}
		
		public void ShowVersion(string text) {
			Version.text = text;
			Version.gameObject.SetActive(true);
		}
		
		public void HideVersion() {
			Version.gameObject.SetActive(false);
		}
		
		public bool IsShowVersion {
			get {
				return Version.gameObject.activeSelf;
			}
		}
		
		/// <summary>
		/// Exactly one of the three sub-panels stays active, matching loadingType;
		/// UpdateLoadingGauge later checks which one to pick its labels.
		/// </summary>
		public void ShowLoadingGauge(LOADING_TYPE loadingType) {
			this.LoadingBase.gameObject.SetActive(true);
			FirstDownload.gameObject.SetActive(LOADING_TYPE.First == loadingType);
			Updating.gameObject.SetActive(LOADING_TYPE.Updating == loadingType);
			Loading.gameObject.SetActive(LOADING_TYPE.Loading == loadingType);
		}
		
		public void HideLoadingGauge() {
			this.LoadingBase.gameObject.SetActive(false);
		}
		
		public void StartLoadingGauge() {
			this.MainPanel.Refresh();
			progressCur = 0;
			this.LoadingGauge.gameObject.SetActive(true);
			LoadingGauge.Value = 0;
			// Ends at -1, not 0, so a following UpdateLoadingGauge with progress 0 still passes
			// the progressCur < progress check.
			progressCur = -1;
		}

		public void UpdateLoadingGauge(float progress) {
			// Clamped to 0–1 first; any value not above progressCur is dropped, so the gauge never
			// moves backwards.
			progress = Mathf.Clamp01(progress);
			
			if (progressCur < progress) {
				LoadingGauge.Value = progress;
				progressCur = progress;
				UILabel label = null;
				UILabel bytes = null;
				// Only the first-download and updating panels get text here; for Loading both
				// labels stay null and only the gauge moves.
				if (FirstDownload.gameObject.activeSelf) {
					label = FirstDownloadLabel;
					bytes = FirstDownloadBytesLabel;
				} else if (Updating.gameObject.activeSelf) {
					label = UpdatingLabel;
					bytes = UpdatingBytesLabel;
				}
				if (null != bytes) {
					// The "0.#%" format multiplies by 100 and keeps at most one decimal: 0.4567
					// becomes "45.7%" and 0.5 becomes "50%".
					bytes.text = progressCur.ToString("0.#%");
					float labelWidth = label.relativeSize.x;
					float bytesWidth = bytes ? bytes.relativeSize.x : 0;
					float totalWidth = labelWidth + bytesWidth;

					Vector3 labelLocalPosition = label.transform.localPosition;
					// Centres the label and percentage pair: widths 100 and 40 give a total of
					// 140, so the label goes to x = -70 and the bytes label to -70 + 100 = 30.
					labelLocalPosition.x = -(totalWidth / 2.0f);
					label.transform.localPosition = labelLocalPosition;

					Vector3 bytesLocalPosition = bytes.transform.localPosition;
					bytesLocalPosition.x = labelLocalPosition.x + labelWidth;
					bytes.transform.localPosition = bytesLocalPosition;
				}
			}
		}
		
		public bool IsShowLoadingGauge {
			get {
				return this.LoadingBase.gameObject.activeSelf;
			}
		}
		
		/// <summary>
		/// Passes the text to the tip and returns whatever Tip.SetText returns.
		/// </summary>
		public string SetLoadingTipText(string text) {
			return tip.SetText(text);
		}
		
		public bool IsShowLoadingTip {
			get {
				return this.tip.TipBase.gameObject.activeSelf;
			}
		}
		
		public void ShowTitleMenu() {
			this.SelectBase.gameObject.SetActive(true);
		}
		
		public void HideTitleMenu() {
			this.SelectBase.gameObject.SetActive(false);
		}
		
		public bool IsShowTitleMenu {
			get {
				return this.SelectBase.gameObject.activeSelf;
			}
		}
		
		public void ShowTouchText() {
			this.TextTouch.gameObject.SetActive(true);
		}
		
		public void HideTouchText() {
			this.TextTouch.gameObject.SetActive(false);
		}

		public void ShowTouchKameleon5DSYText() {
			this.TextTouchKameleon5DSY.gameObject.SetActive(true);
		}
		
		public void HideTouchKameleon5DSYText() {
			this.TextTouchKameleon5DSY.gameObject.SetActive(false);
		}

		public void ShowLoginButton() {
			this.BtnLogin.gameObject.SetActive(true);
		}
		
		public void HideLoginButton() {
			this.BtnLogin.gameObject.SetActive(false);
		}

		void OnClickLogin() {
			this.DoEvent((int) EVENT.SSNetLogin, null);
		}

		public void ShowKameleon5DSYLoginButton() {
			this.BtnKameleon5DSYLogin.gameObject.SetActive(true);
		}
		
		public void HideKameleon5DSYLoginButton() {
			this.BtnKameleon5DSYLogin.gameObject.SetActive(false);
		}
		
		void OnClick5DSYLogin() {
			this.DoEvent((int) EVENT.Kameleon5DSYLogin, null);
		}

		void OnClickNewGame() {
			this.DoEvent((int) EVENT.NewGame, null);
		}
		
		void OnClickTutorial() {
			this.DoEvent((int) EVENT.TriggerTutorial, null);
		}
	}
}
