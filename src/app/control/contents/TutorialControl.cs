/*
 * Tracks a player's progress through the tutorial, keeping a completion flag and a step marker in
 * PlayerPrefs while the server stays in charge of advancing the step. NextState asks the server to
 * complete the next step. On success it writes the new step into UserControl and reports Ok to the
 * caller, and for two card-pack steps it also shows a merged reward popup. Synchronize pairs
 * NextState with StoreByResult so the stored prefs follow the server's answer. The shared miniStep
 * flag gates IsCompleted, and Open and Close reset it to true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.main;
using com.quaretra.superstar.app.scene;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.client;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.model.account;
using Newtonsoft.Json;

namespace com.quaretra.superstar.app.control.contents
{

	public class TutorialControl : System.Object
	{
		private const string CLASSNAME = "TutorialControl";

		/// <summary>
		/// When true, NextState advances steps one after another without presentation, runs auto
		/// login once the tutorial is complete, and PlayTutorialAutoSync declines to start a
		/// tutorial play.
		/// </summary>
		public static bool skipTutorial = false;
		private static Action<LoginControl.LOGIN_RESULT, List<ProvideControl.Data>> autoLoginCallback;
		private static Action callbackAutoLogin;

		//TUTORIAL VAR
		public static bool IsOpened
		{
			get;
			private set;
		}



		/// <summary>
		/// PlayerPrefs keys: the complete flag holds 1 once AlreadyCompleted is stored, and the
		/// step flag holds the last step stored on an Ok result.
		/// </summary>
		static string complete_flag = "TUTORIAL_COMPLETE";
		static string step_flag = "TUTORIAL_STEP";
		static bool miniStep = true;

		public static void Open()
		{
			// Calling Close first resets miniStep to true before the tutorial is marked open.
			TutorialControl.Close();
			TutorialControl.IsOpened = true;

			// Seeding happens only when the complete key is missing, so later opens keep stored
			// progress.
			if(false == PlayerPrefs.HasKey(TutorialControl.complete_flag))
			{
				PlayerPrefs.SetInt(TutorialControl.complete_flag, 0);
				PlayerPrefs.SetInt(TutorialControl.step_flag, -1);
			}
		}

		public static void Close()
		{
			TutorialControl.miniStep = true;
			if(TutorialControl.IsOpened == true)
			{
				TutorialControl.IsOpened = false;
			}
		}

		/// <summary>
		/// With skipTutorial set, each successful step calls this again, so from step 3 it
		/// completes 4, 5 and 6, storing each one. At step 6, with miniStep true, it stores
		/// completion and starts auto login.
		/// </summary>
		public static void Synchronize()
		{
			TutorialControl.NextState(TutorialControl.StoreByResult);
		}

		//NOTE: tutorial data synchronize.

		public static void MiniStepDone(bool value)
		{
			miniStep = value;
		}

		public static bool MiniStepDone()
		{
			return miniStep;
		}

		public enum TUTORIAL_RESULT
		{
			Ok,
			AlreadyCompleted,
			Except
		}

		public static void StoreByResult(TUTORIAL_RESULT result)
		{
			// AlreadyCompleted only raises the complete flag, Ok stores the step NextState has
			// just set, and Except stores nothing, but Save runs in every case.
			if(result == TUTORIAL_RESULT.AlreadyCompleted)
			{
				PlayerPrefs.SetInt(TutorialControl.complete_flag, 1);
			}
			else if(result == TUTORIAL_RESULT.Ok)
			{
				PlayerPrefs.SetInt(TutorialControl.step_flag, (short)TutorialControl.Step);
			}
			else if(result == TUTORIAL_RESULT.Except)
			{
			}

			PlayerPrefs.Save();
		}

		static short tutorialMusicCode = 0;
		public static short TutorialMusicCode
		{
			set
			{
				tutorialMusicCode = value;
			}

			get
			{
				return tutorialMusicCode;
			}
		}

		public static void NextState(Action<TUTORIAL_RESULT> callback)
		{
			// A completed tutorial makes no step request; the caller only receives
			// AlreadyCompleted.
			if(IsCompleted == true)
			{
				if(callback != null)
				{
					callback(TutorialControl.TUTORIAL_RESULT.AlreadyCompleted);
				}

				// After auto login, an Ok result with a reward list opens a reward popup, and
				// every other result clears both stored accounts.
				if(TutorialControl.skipTutorial == true)
				{
					LoadingIndicator.Active();
					LoginControl.LoginAuto(	delegate(LoginControl.LOGIN_RESULT result, List<ProvideControl.Data> list) 
					                       {
						LoadingIndicator.Complete();

						switch(result)
						{
						case LoginControl.LOGIN_RESULT.Ok:
							if(list != null)
							{
								ProvideControl.Clear();
								ProvideControl.AddRewards(list);

								string icon = LocaleControl.GetString(		60201001	);
								string title = LocaleControl.GetString(			60202001	);
								string btn = LocaleControl.GetString(			60204001	);
								
								ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, icon, title, btn));

								ProvideControl.Open(delegate() {
								});
							}
							break;
							
						case LoginControl.LOGIN_RESULT.UserNotFound:
						case LoginControl.LOGIN_RESULT.AuthFailed:
						case LoginControl.LOGIN_RESULT.Except:
						default:
							LoginControl.ClearAccount();
							LoginControl.ClearChannelAccount();
							break;
						}
					}	);

				}

				return;

			}

			// The step is computed before the request but assigned only on success, so a failed
			// request leaves Step unchanged.
			TutorialStep nextStep = TutorialControl.Step + 1;
			
			if(TutorialControl.skipTutorial == true)
			{
				Game.tutorialStepComplete(	delegate(Client.NetworkHandler handle) 
				                          {
					if(handle.isSucceed == true)
					{
						TutorialControl.Step = nextStep;
						
						if(callback != null)
						{
							callback(TutorialControl.TUTORIAL_RESULT.Ok);
						}
						
						// This re-enters NextState for the following step, repeating until
						// IsCompleted holds or a request fails.
						TutorialControl.Synchronize();
					}
					else
					{
						if(callback != null)
						{
							callback(TutorialControl.TUTORIAL_RESULT.Except);
						}
					}
				},	(short)nextStep	);
			}
			else
			{
				Game.tutorialStepComplete(	delegate(Client.NetworkHandler handle) 
				                          {
					if(handle.isSucceed == true)
					{
						TutorialControl.Step = nextStep;

						if(callback != null)
						{
							callback(TutorialControl.TUTORIAL_RESULT.Ok);
						}

						// Only these two steps get the card-pack presentation; other steps stop
						// after the Ok callback.
						switch(TutorialControl.Step)
						{
						case TutorialStep.ONE_BOA_NORMAL_CARD_PACK_1:
						case TutorialStep.CARD_NORMAL_PACK_10:

							LoadingIndicator.Complete();

							//NOTE 튜토리얼 연출을 위해 강제로 9000을 차감한다. 서버에 보내지 않는다.
							if(TutorialStep.ONE_BOA_NORMAL_CARD_PACK_1 == TutorialControl.Step)
							{
								UserControl.RhythmPoint -= 9000;
								// The points are clamped at zero, so 5000 becomes -4000 and then
								// 0.
								if(0 > UserControl.RhythmPoint)
								{
									UserControl.RhythmPoint = 0;
								}
							}

							//카드팩 연출
							List<RecentProvide> list = JsonConvert.DeserializeObject< List<RecentProvide> >(handle.response.result.ToString());

							// An empty list makes the callback receive Except after it has already
							// received Ok.
							if(list.Count > 0)
							{
								List<ProvideControl.Data> dataList = ProvideControl.CreateList(list);

								int quantity = 0;
								List<Card> cardList = new List<Card>();

								// Every card from every reward is flattened into one list and
								// counted, so two rewards of five cards give a quantity of 10.
								foreach(ProvideControl.Data data in dataList)
								{
									foreach(Card card in data.ToCard())
									{
										quantity++;
										cardList.Add(card);
									}
								}

								string context = JsonConvert.SerializeObject(cardList, Formatting.Indented).ToString();


								// The rewards are merged into a single pack that uses the first
								// entry's tag and item, with the card list as its JSON context, so
								// the popup shows one pack.
								RecentProvide pack = new RecentProvide();
								pack.tag = list[0].tag;
								pack.item = list[0].item;
								pack.quantity = quantity;
								pack.context = JsonConvert.DeserializeObject< Newtonsoft.Json.Linq.JArray >(context);

								dataList.Clear();
								dataList.Add(new ProvideControl.Data(pack));

								ProvideControl.Clear();
								ProvideControl.AddRewards(dataList);

								string icon = LocaleControl.GetString(	120101001	);
								string title = LocaleControl.GetString(		120102001	);
								string btnText = LocaleControl.GetString(	120104001	);
								
								ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.Card, icon, title, btnText));

								// When the reward popup closes, the single-pack step leads to a
								// notice and then the shop popup. The ten-pack step shows the
								// scene and, in the lobby, the attendance popup.
								ProvideControl.Open(delegate() 
								                    {
									if(TutorialStep.ONE_BOA_NORMAL_CARD_PACK_1 == TutorialControl.Step)
									{
										Popup.Params msg = new Popup.Params();
										msg.icon = LocaleControl.GetString(	60301001	);
										msg.title = LocaleControl.GetString(60302001	);
										msg.message = LocaleControl.GetString(60303001	);
										msg.btnOkText = LocaleControl.GetString(60304001);
									
										Popup.Open("Popup_Notice_1Btn", msg, delegate(Popup pop, Popup.Result btn) {
											
											ShopPopup popup = (ShopPopup) Popup.Get("Popup_Shop");
											// The shop is shown only if the popup can be found.
											if(null != popup)
											{
												popup.Show();
												popup.SetCurrentState();
											}
										}
										);
											
									}
									else if(TutorialStep.CARD_NORMAL_PACK_10 == TutorialControl.Step)
									{
										SceneControl.ShowScene();

										if(SceneControl.SceneId == SceneControl.SCENE_TYPE.Lobby)
										{
											LobbyScene.OpenAttendancePopup();
										}
									}
								});
							}
							else
							{
								if(callback != null)
								{
									callback(TutorialControl.TUTORIAL_RESULT.Except);
								}	
							}

							break;
						}
					}
					else
					{
						int result = handle.code;
						if(callback != null)
						{
							callback(TutorialControl.TUTORIAL_RESULT.Except);
						}	
					}	
				}, (short)nextStep	);
			}

		
		}

		/// <summary>
		/// The step has no local copy; every read and write goes through UserControl.
		/// </summary>
		public static TutorialStep Step
		{
			get
			{
				return UserControl.TutorialStepValue;
			}
			set
			{
				UserControl.TutorialStepValue = value;
			}
		}

		public static bool IsCompleted
		{
			get
			{
				// For example, step 6 with miniStep false is not complete, so NextState requests
				// step 7 from the server.
				return 6 <= (int)Step && miniStep == true;
			}
		}


		/// <summary>
		/// Returns true only when it has scheduled the first tutorial play, which requires
		/// skipTutorial to be false and a negative step.
		/// </summary>
		public static bool PlayTutorialAutoSync()
		{
			if(true == skipTutorial)
			{
				return false;
			}

			Scene parent = SceneControl.SceneInstance;
			if(null == parent)
			{
				// A missing scene throws before the step is checked, even when no play would
				// start.
				throw new Exception("PlayTutorialAutoSync:BAD_LOGIC");
			}

			if(0 > (int)TutorialControl.Step)
			{
				// Easy difficulty and the disabled back button take effect at once, before the
				// fade starts.
				GameControl.SelectedDifficult = Difficult.EASY;
				SceneControl.IsEnableBackButton = false;
				
				// The ingame view is set up only after the fade to black finishes: an invincible,
				// sync-mode tutorial play with the HUD and card, rave and mission elements hidden.
				// The scene then switches to ingame loading.
				Fade.Out( Color.black, 1.0f, delegate() 
				          {
					IngameView.EnableHud = false;
					IngameView.EnableMiss = true;
					IngameView.EnableJudgement = true;
					IngameView.EnableCoolbomb = true;
					IngameView.EnableCoolbombLong = true;
					IngameView.EnableNoteGuide = true;
					IngameView.EnableCardData = false;
					IngameView.EnableCardBonus = false;
					IngameView.EnableCardAction = true;
					IngameView.EnableCardChange = false;
					IngameView.EnableTopScore = false;
					IngameView.EnableMission = false;
					IngameView.EnableRaveAndGauge = false;
					IngameView.EnableRaveFx = false;
					IngameView.EnableRaveParticle = false;
					IngameView.EnableThemeBonus = false;
					IngameView.EnableAnalytics = true;
					
					IngameView.EnableNetwork = true;
					IngameView.IsSyncMode = true;
					IngameView.IsInvincible = true;
					
					IngameView.IsTutorialPlay = true;
					IngameView.IsCustomMode = true;
					IngameView.IsLogin = LoginControl.IsLogined;
					
					GameControl.PlayMode = GameControl.PLAYMODE_TYPE.AutoSync;
					BgmPlayer.StopAll();

					parent.SetStateOpenScene(SceneControl.SCENE_TYPE.IngameLoading);
				}	);
				
				return true;
			}

			return false;
		}
	}


}
