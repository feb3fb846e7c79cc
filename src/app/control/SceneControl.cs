using System.Collections.Generic;

using UnityEngine;

using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.scene;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.control.based;


namespace com.quaretra.superstar.app.control
{
	/**
	 * 게임의 화면을 전환하는 기능을 포함하고 있다.
	 */
	public static class SceneControl
	{
		/// <summary>
		/// 화면을 잠근다. Broadcast 됨.
		/// </summary>
		public const int SCREEN_LOCK = 7775;

		/// <summary>
		/// 클래스 이름
		/// </summary>
		const string CLASSNAME = "SceneControl";

		// ================================================================
		//
		// 임시 코드. 클로버에서 화면이 크로마 키처럼 보이는 것을 처리하기 위해서.
		//
		// ================================================================
		private static bool IsUpdateGC_ = false;

		/// <summary>
		/// 씬 타입.
		/// </summary>
		public enum SCENE_TYPE
		{
			/// <summary>
			/// 없음
			/// </summary>
			None = 0,
			/// <summary>
			/// 엔트리 씬
			/// </summary>
			Entry = 1,
			/// <summary>
			/// 타이틀 씬
			/// </summary>
			Title = 2,
			/// <summary>
			/// 사무실 씬
			/// </summary>
			Lobby = 3,
			/// <summary>
			/// 의상 및 악세사리 선택 씬
			/// </summary>
			Inventory = 4,
			/// <summary>
			/// 음악 선택 씬
			/// </summary>
			SelectMusic = 5,
			/// <summary>
			/// 인게임 로딩 씬
			/// </summary>
			IngameLoading = 6,
			/// <summary>
			/// 인게임 씬
			/// </summary>
			Ingame = 7,
			/// <summary>
			/// 결과 씬
			/// </summary>
			Result = 8
		}

		/// <summary>
		/// 씬 이름.
		/// </summary>
		public static readonly string[] SceneName = new string[] 
		{
			"Game", // None
			"EntryScene", // Entry
			"TitleScene", // Title
			"LobbyScene", // Lobby
			"InventoryScene", // Inventory
			"SelectMusicScene", // SelectMusic
			"IngameLoadingScene", // IngameLoading
			"IngameScene", // Ingame
			"ResultScene" // Result
		};

		/// <summary>
		/// 씬 대기 정보.
		/// </summary>
		public class WaitData
		{
			/// <summary>
			/// 씬 아이디.
			/// </summary>
			public SCENE_TYPE SceneId = SCENE_TYPE.None;

			/// <summary>
			/// 화면 열기 완료 콜백.
			/// </summary>
			public OnOpenComplete Callback = null;

			/// <summary>
			/// 화면 전환 시작 콜백.
			/// </summary>
			public OnOpenChanging Changing = null;

			/// <summary>
			/// 생성자.
			/// </summary>
			/// <param name="sceneId">씬 아이디.</param>
			/// <param name="callback">화면 전환 완료 콜백.</param>
			/// <param name="changing">화면 전환 시작 콜백.</param>
			public WaitData(SCENE_TYPE sceneId, OnOpenComplete callback, OnOpenChanging changing)
			{
				this.SceneId = sceneId;
				this.Callback = callback;
				this.Changing = changing;
			}
		}

		/// <summary>
		/// 팩토리 함수 선언.
		/// </summary>
		/// <returns>씬.</returns>
		private delegate Scene FactoryFunc();

		/// <summary>
		/// 화면 열기 완료 콜백.
		/// </summary>
		public delegate void OnOpenComplete();

		/// <summary>
		/// 화면 전환 시작 콜백.
		/// </summary>
		public delegate void OnOpenChanging();

		/// <summary>
		/// 팩토리 테이블.
		/// </summary>
		private static Dictionary<SCENE_TYPE, FactoryFunc> SingleFactory = new Dictionary<SCENE_TYPE, FactoryFunc> 
		{
			{ SCENE_TYPE.Entry, () => { return new EntryScene(); } },
			{ SCENE_TYPE.Title, () => { return new TitleScene(); } },
			{ SCENE_TYPE.Lobby, () => { return new LobbyScene(); } },
			{ SCENE_TYPE.Inventory, () => { return new InventoryScene(); } },
			{ SCENE_TYPE.SelectMusic, () => { return new SelectMusicScene(); } },
			{ SCENE_TYPE.IngameLoading, () => { return new IngameLoadingScene(); } },
			{ SCENE_TYPE.Ingame, () => { return new IngameScene(); } },
			{ SCENE_TYPE.Result, () => { return new ResultScene(); } }
		};

		// ------------------------------------------------
		// 리스너.
		// ------------------------------------------------
		/// <summary>
		/// 화면 열기 완료 리스너.
		/// </summary>
		public delegate void OnOpenCompleteListener();

		/// <summary>
		/// 화면 열기 완료 리스너.
		/// </summary>
		public static OnOpenCompleteListener CompleteListener = null;


		/// <summary>
		/// 화면 전환 시작 시 리스너.
		/// </summary>
		public delegate void OnOpenChangingListener();

		/// <summary>
		/// 화면 전환 시작 시 리스너.
		/// </summary>
		public static OnOpenChangingListener ChangingListener = null;

		// ------------------------------------------------
		// 예약된 씬.
		// ------------------------------------------------
		/// <summary>
		/// 열림 여부.
		/// </summary>
		public static bool IsOpened
		{
			get;
			private set;
		}

		/// <summary>
		/// 예약된 씬.
		/// </summary>
		static WaitData WaitScene = null;


		/// <summary>
		/// Closing first means a second Open resets every value instead of keeping old state.
		/// </summary>
		public static void Open()
		{
			Close();
			IsOpened		= true;
			ClearValues();
			IsEnableBackButton = true;
		}


		/// <summary>
		/// This does nothing unless opened. It destroys the scene object, closes the scene instance
		/// and resets the ids to None.
		/// </summary>
		public static void Close()
		{
			if(IsOpened)
			{
				IsOpened		= false;



				if(SceneObject)
				{
					GameObject.Destroy(SceneObject);
				}

				PrevSceneId		= SceneId		= SCENE_TYPE.None;
				SceneObject		= null;

				if(SceneInstance != null)
				{
					SceneInstance.Close();
					SceneInstance = null;
				}

				ClearValues();

			}

		}

		private static void ClearValues()
		{
			IsUpdateGC = true;

			IsSceneChanging	= false;
			HideCount		= 0;
			Callback		= null;
			ChangingCallback = null;
			AsyncManager	= null;
			AsyncManagerNext = null;
			ChangingListener = null;
			CompleteListener = null;
			IsUpdateGC_ = false;


			IsSuspended		= false;
			IsResumeStart	= false;
		}

		/// <summary>
		/// 이전에 전환된 씬의 아이디.
		/// </summary>
		public static SCENE_TYPE PrevSceneId
		{
			get;
			private set;
		}

		/// <summary>
		/// 현재 전환된 씬의 아이디.
		/// </summary>
		public static SCENE_TYPE SceneId
		{
			get;
			private set;
		}

		public static GameObject SceneObject
		{
			get;
			private set;
		}

		public static Scene SceneInstance
		{
			get;
			private set;
		}

		/// <summary>
		/// 화면 열기 완료 콜백.
		/// </summary>
		public static OnOpenComplete Callback
		{
			get;
			private set;
		}

		/// <summary>
		/// 화면 전환 시작 콜백.
		/// </summary>
		public static OnOpenChanging ChangingCallback
		{
			get;
			private set;
		}

		/// <summary>
		/// 로드 매니저.
		/// </summary>
		public static AsyncOperation AsyncManager
		{
			get;
			private set;
		}

		/// <summary>
		/// 다음 로드 매니저.
		/// </summary>
		public static AsyncOperation AsyncManagerNext
		{
			get;
			private set;
		}

		/// <summary>
		/// 화면 전환 상태 체크.
		/// </summary>
		public static bool IsSceneChanging
		{
			get;
			private set;
		}

		// ================================================================
		//
		// 예약된 씬 열기 코드.
		//
		// ================================================================
		private static void OpenSceneWait(SCENE_TYPE sceneId, OnOpenComplete callback = null, OnOpenChanging changing = null)
		{
			// Only one request can wait. Any further request while one is waiting is logged and
			// dropped.
			if(WaitScene != null)
			{
				Debug.LogError("OPEN_SCENE_DUPLICATED_EXCEPTION#1:" + sceneId + ", WAIT:" + WaitScene.SceneId + ", CURRENT:" + SceneId);
				return;
			}
			WaitScene = new WaitData(sceneId, callback, changing);
		}

		public static bool IsUpdateGC
		{
			get { return IsUpdateGC_; }
			set { IsUpdateGC_ = value; }
		}

		/// <summary>
		/// 씬 열기.
		/// </summary>
		/// <param name="sceneId">씬 아이디.</param>
		/// <param name="callback">화면 전환 완료 콜백.</param>
		/// <param name="changing">화면 전환 시작 콜백.</param>
		public static void OpenScene(SCENE_TYPE sceneId, OnOpenComplete callback = null, OnOpenChanging changing = null)
		{
			// Loading has two stages: first the "NextScene" scene, then the target. A request made
			// during either stage is queued and not started.
			if(AsyncManagerNext != null)
			{
				OpenSceneWait(sceneId, callback, changing);
				return;
			}

			if(AsyncManager != null)
			{
				OpenSceneWait(sceneId, callback, changing);
				return;
			}


			// This is reached only when nothing is loading. A leftover waiting request makes the
			// new one be rejected.
			if(WaitScene != null)
			{
				Debug.LogError("OPEN_SCENE_DUPLICATED_EXCEPTION#2:" + sceneId + ", WAIT:" + WaitScene.SceneId + ", CURRENT:" + SceneId);
				return;
			}

			// The ids change before loading starts, so OnNextScene and Update read the new
			// SceneId.
			PrevSceneId		= SceneId;
			SceneId			= sceneId;
			SceneObject		= null;

			if(SceneInstance != null)
			{
				SceneInstance.Close();
				SceneInstance = null;
			}

			Callback		= callback;
			ChangingCallback = changing;

			//
			// 전환중 상태로 설정.
			IsSceneChanging = true;

			//
			// 알림 껐다가 다음화면에서 켜줌 = 함께 가리기.
			ViewControl.HideNotification();

			//
			// 화면 전환.
			AsyncManagerNext = Application.LoadLevelAsync("NextScene");
		}

		/// <summary>
		/// This runs once the intermediate scene has loaded. It calls the changing callback and
		/// listener, saves PlayerPrefs and clears the RAM cache, then loads the target.
		/// </summary>
		private static void OnNextScene()
		{
			//
			// 전환 시작 콜백 호출.
			if(ChangingCallback != null)
			{
				ChangingCallback();
			}

			// GC에 의하여 메모리 사용량 높아짐으로 초기화.
			ChangingCallback = null;

			//
			// 전환 시작 리스너 호출.
			if(ChangingListener != null)
			{
				ChangingListener();
			}

			//
			// PlayerPrefs 저장.
			PlayerPrefs.Save();

			//
			// 리소스 캐시 정리
			WWWFile.RemoveUnusedRamCacheAll();
			//
			// 화면 전환 시작.
			AsyncManager = Application.LoadLevelAsync(SceneName[(int)SceneId]);
		}


		/// <summary>
		/// 업데이트 함수.
		/// </summary>
		public static void Update()
		{
			if(null == SceneObject)
			{
				// While the intermediate scene loads, the early return skips the resume handling,
				// completion and the scene's Update.
				if(AsyncManagerNext != null)
				{
					if(AsyncManagerNext.isDone == true)
					{
						AsyncManagerNext = null;

						OnNextScene();
					}
					return;
				}

				if(AsyncManager != null && AsyncManager.isDone == true)
				{
					// The target scene's root object must have the same name as the scene. If it
					// is not found, SceneObject stays null and the lookup repeats on the next
					// frame.
					SceneObject = GameObject.Find(SceneName[(int)SceneId]);

					if(SceneObject)
					{
						// Cameras inside the loaded scene object are destroyed.
						foreach(var one in SceneObject.GetComponentsInChildren<Camera>())
						{
							if(one && one.gameObject)
							{
								GameObject.Destroy(one.gameObject);
							}
						}

						//
						// 숨김 처리.
						if(0 < HideCount)
						{
							SceneObject.transform.HideTransform();
						}
						//
						// 싱글톤 인스턴스 생성.
						SceneInstance = SingleFactory[SceneId]();

						//
						// 싱글톤 인스턴스 열기. 메인 뷰를 가져와서 넣어준다.
						SceneInstance.Open(SceneObject.GetComponent<MainView>());
						ViewControl.UpdateScene(SceneId);
					}
				}

			}

			// Resume is applied here on the next Update, not inside AppResume. The scene gets
			// AppResume before its own Update.
			if(IsResumeStart)
			{
				IsSuspended = false;
				IsResumeStart = false;

				if(SceneInstance != null)
				{
					SceneInstance.AppResume();
				}
			}
			else
			if(IsSuspended)
			{
				// While suspended, completion callbacks and the scene's Update are held back.
				return;
			}

			bool isComplete = false;
			// The load completes with the frame that finds the scene's root object.
			if(AsyncManager != null && AsyncManager.isDone == true && SceneObject)
			{
				isComplete = true;
				//
				// 화면 열기 완료 콜백.
				if(Callback != null)
				{
					Callback();
				}
				Callback = null;

				//
				// 화면 열기 완료 리스너.
				if(CompleteListener != null)
				{
					CompleteListener();
				}

				// Clearing AsyncManager here is what lets the queued OpenScene below get past the
				// loading checks.
				AsyncManager	= null;
				IsSceneChanging	= false;
			}

			if(SceneInstance != null)
			{
				SceneInstance.Update();
			}

			// A queued request starts only in the frame that completes the current load.
			if(isComplete == true && WaitScene != null)
			{
				WaitData wait = WaitScene;
				WaitScene = null;

				OpenScene(wait.SceneId, wait.Callback, wait.Changing);
			}
		}

		/// <summary>
		/// 씬 숨김 카운트. 복수 숨김을 처리하기 위함.
		/// </summary>
		public static int HideCount
		{
			get;
			private set;
		}

		/// <summary>
		/// 씬 숨김 여부.
		/// </summary>
		public static bool IsHideScene
		{
			get { return 0 < HideCount; }
		}

		/// <summary>
		/// 씬 숨김.
		/// </summary>
		public static void HideScene()
		{
			// Hides nest. Only the first call hides anything. For example, hide, hide, show leaves
			// the scene hidden with HideCount at 1.
			HideCount++;
			if(HideCount == 1)
			{
				//
				// 씬 숨기기.
				if(SceneObject)
				{
					SceneObject.transform.HideTransform();
				}

				ViewControl.HideSceneLayout();
			}
		}

		/// <summary>
		/// 씬 보여주기.
		/// </summary>
		public static void ShowScene()
		{
			HideCount--;
			// Extra ShowScene calls are clamped so the count never goes below 0.
			if(0 > HideCount) HideCount = 0;

			if(HideCount == 0)
			{
				//
				// 씬 보여주기.
				if(SceneObject && SceneObject.transform)
				{
					SceneObject.transform.ShowTransform();
					// The unlock broadcast is sent only when a scene object exists.
					BroadcastTunnel<int, bool>.Notify(SCREEN_LOCK, false);
				}
				ViewControl.ShowSceneLayout();
			}
		}

		public static bool IsSuspended
		{
			get;
			private set;
		}

		public static bool IsResumeStart
		{
			get;
			private set;
		}


		/// <summary>
		/// 뒤로가기 사용 조건
		/// </summary>
		/// <value><c>true</c> if this instance is enable back button; otherwise, <c>false</c>.</value>
		public static bool IsEnableBackButton { get; set; }

		/// <summary>
		/// 뒤로가기
		/// </summary>
		public static void Back()
		{
			if (!IsEnableBackButton)
				return;

			// Back is ignored while a wait, fade or loading indicator is active. A focused popup
			// takes the back press before the scene does.
			if (Wait.IsActive == false && Fade.IsActive == false && LoadingIndicator.IsActive == false)
			{
				if (Popup.Focused)
				{
					Popup.Focused.OnBack();
				}
				else if (SceneInstance != null)
				{
					SceneInstance.Back();
				}
			}
		}

		public static void AppSuspend()
		{
			// Repeated suspends are ignored, so the scene gets AppSuspend only once.
			if(IsSuspended) return;
			IsSuspended = true;

			if(SceneInstance != null)
			{
				SceneInstance.AppSuspend();
			}
		}

		public static void AppResume()
		{
			// A resume without a prior suspend is ignored. IsSuspended is cleared later, in
			// Update.
			if(!IsSuspended) return;
			IsResumeStart = true;
		}
	}
}
