/*
 * Opens the game's popups, fetching any server data a popup needs first and filling its parameter
 * object with localized strings looked up by numeric key. Each opener that calls a control
 * activates the loading indicator and completes it inside the callback before acting on the
 * result. The nested Fandom class chains several requests: the player's own fandom decides between
 * the info popup and a join-queue, group-select and list flow, and the list popup can lead back
 * into the info path. The Promotion class fetches event status and shows the event popup only when
 * events are returned.
 */
using System;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.scene;
using com.quaretra.superstar.app.view;
using UnityEngine;

namespace com.quaretra.superstar.app.control
{
	public static class PopupControl
	{
		/// <summary>
		/// Opens at once without a server request; the optional callback is handed straight to
		/// Popup.Open.
		/// </summary>
		public static void OpenSignup(Popup.OnResultCallback callback = null)
		{
			SignUpPopup.Params prams = new SignUpPopup.Params();
			prams.icon = LocaleControl.GetString(110401001);
			prams.title = LocaleControl.GetString(110402001);
			Popup.Open("Popup_Sign_Up", prams, callback);
		}

		public static void OpenPostBox(Popup.OnResultCallback callBack = null)
		{
			LoadingIndicator.ActiveWithSmooth();
			// The result value is never checked, so the post box opens whatever the request
			// returns.
			MessageControl.GetMessageList(true, delegate(MessageControl.GET_MESSAGE_LIST_RESULT result)
			{
				LoadingIndicator.Complete();
				((LobbyScene)SceneControl.SceneInstance).MainView.BtnMessageNewMark.gameObject.SetActive(false);
				MessageControl.UpdateDisplayList();
				MessageControl.MessageListSaveForClient();
				MessageControl.IsNewMark = false;
				MessageListPopup.Params prams = new MessageListPopup.Params();
				prams.icon = LocaleControl.GetString(70401001);
				prams.title = LocaleControl.GetString(70402001);
				prams.emptyText = LocaleControl.GetString(70403009);
				prams.notifyText = LocaleControl.GetString(70403008);
				prams.receiptText = LocaleControl.GetString(70504002);
				prams.daysText = LocaleControl.GetString(70403001);
				prams.hoursText = LocaleControl.GetString(70403002);
				prams.minutesText = LocaleControl.GetString(70403003);
				prams.secondsText = LocaleControl.GetString(70403004);
				prams.expiredText = LocaleControl.GetString(70403007);
				Popup.Open("Popup_Message_List", prams, callBack);
			});
		}

		public static class Fandom
		{
			public static void Open()
			{
				LoadingIndicator.Active();
				FandomControl.GetMyFandom(delegate(FandomControl.GET_MY_FANDOM_RESULT result)
				{
					LoadingIndicator.Complete();

					// Ok, EmptyFandom and I_Was_Kicked_Out share one branch, where MyFandom's
					// validity picks info or list; any other result only closes the indicator.
					switch (result)
					{
						case FandomControl.GET_MY_FANDOM_RESULT.Ok:
						case FandomControl.GET_MY_FANDOM_RESULT.EmptyFandom:
						case FandomControl.GET_MY_FANDOM_RESULT.I_Was_Kicked_Out:
							FandomControl.MemberInfo member = FandomControl.MyFandom;

							if (null != member && member.IsValid)
							{
								OpenFandomInfo(true);
							}
							else
							{
								OpenFandomList();
							}

							break;
					}
				});
			}

			/// <summary>
			/// With isForce true the fandom information is fetched for MyFandomId before opening,
			/// which reads MyFandomId.Value, so an id must be set; with false the popup opens
			/// directly.
			/// </summary>
			private static void OpenFandomInfo(bool isForce)
			{

				if (isForce)
				{
					LoadingIndicator.Active();
					FandomControl.GetInformation(FandomControl.MyFandomId.Value, delegate(FandomControl.GET_INFORMATION_RESULT result, FandomControl.FandomInfo list)
					{
						LoadingIndicator.Complete();
						switch (result)
						{
							case FandomControl.GET_INFORMATION_RESULT.Ok:
								OpenFandomInfo_Final();
								break;

							// A fandom that no longer exists gets a notice that falls through to
							// the list flow; other results open nothing.
							case FandomControl.GET_INFORMATION_RESULT.NotExistFandom:
								OpenFandomInfo_Except();
								break;
						}
					});
				}
				else
				{
					OpenFandomInfo_Final();
				}
			}

			private static void OpenFandomInfo_Final()
			{
				Popup.Params prams = new Popup.Params();
				prams.icon = LocaleControl.GetString(140101001);
				prams.title = LocaleControl.GetString(140102001);
				prams.backBtnIsOk = true;
				Popup.OpenByScene("Popup_Fandom", prams);
			}

			private static void OpenFandomInfo_Except()
			{
				Popup.Params prams = new Popup.Params();
				prams.icon = LocaleControl.GetString(140101001);
				prams.title = LocaleControl.GetString(140102001);
				prams.message = LocaleControl.GetString(141063001);
				prams.btnOkText = LocaleControl.GetString(141064001);
				// The callback ignores which button was pressed, so closing the notice always
				// continues to the list.
				Popup.Open("Popup_Notice_1Btn", prams, delegate(Popup pop, Popup.Result btn)
				{
					OpenFandomList();
				});
			}

			/// <summary>
			/// 가입신청 리스트 뽑기
			/// </summary>
			private static void OpenFandomList()
			{
				LoadingIndicator.Active();
				// Ok leads to group selection; Except and every other result pass code 0 to
				// ApiExceptControl.
				FandomControl.GetMyJoinQueueList(delegate(FandomControl.GET_MY_JOIN_QUEUE_LIST_RESULT result)
				{
					LoadingIndicator.Complete();

					switch (result)
					{
						case FandomControl.GET_MY_JOIN_QUEUE_LIST_RESULT.Ok:
							{
								FandomArtistPopup.Params prams = new FandomArtistPopup.Params();
								prams.icon = LocaleControl.GetString(140101001);
								prams.title = LocaleControl.GetString(140102001);
								prams.message = LocaleControl.GetString(140363001);
								prams.btnOkText = LocaleControl.GetString(140364001);
								prams.btnCancelText = LocaleControl.GetString(140364002);

								prams.Ex.type = FandomArtistPopup.TYPE.Select;
								Popup.Open("Popup_Fandom_Artist", prams, delegate(Popup pop, Popup.Result btn)
								{
									// Only OK continues; the selected group is stored in
									// FandomControl.SelectGroupID, which OpenFandomList_Step1
									// passes to GetList as the group filter.
									if (btn.isOk)
									{
										FandomControl.SelectGroupID = ((FandomArtistPopup)pop).State.selectGroupID;
										OpenFandomList_Step1();
									}
								});
							}
							break;

						case FandomControl.GET_MY_JOIN_QUEUE_LIST_RESULT.Except:
						default:
							ApiExceptControl.Except(0);
							break;
					}
				});
			}

			private static void OpenFandomList_Step1()
			{
				LoadingIndicator.Active();
				FandomControl.GetList(false, FandomControl.SelectGroupID, delegate(FandomControl.GET_LIST_RESULT result)
				{
					LoadingIndicator.Complete();

					switch (result)
					{
						case FandomControl.GET_LIST_RESULT.Ok:
						case FandomControl.GET_LIST_RESULT.OkEnd:
							OpenFandomList_Final();
							break;

						// Empty clears any entries left in FandomControl.Map before opening the
						// same popup as Ok; other results open nothing.
						case FandomControl.GET_LIST_RESULT.Empty:
							FandomControl.Map.Clear();
							OpenFandomList_Final();
							break;
						default:
							break;
					}
				});
			}

			private static void OpenFandomList_Final()
			{
				FandomFirstPopup.Params prams = new FandomFirstPopup.Params();
				{
					prams.icon = LocaleControl.GetString(140101001);
					prams.title = LocaleControl.GetString(140102001);
					prams.Ex.find = FandomFirstPopup.FIND_TARGET.All;
				}

				// The generic result is cast to FandomFirstPopup.Result; isCreate returns to
				// OpenFandomInfo with the popup's isForce, so list and info flows can cycle
				// through each other.
				Popup.Open("Popup_Fandom_First", prams, delegate(Popup pop, Popup.Result btn1)
				{
					FandomFirstPopup.Result btn = (FandomFirstPopup.Result)btn1;
					if (btn.isCreate)
					{
						OpenFandomInfo(btn.isForce);
					}
				});
			}
		}

		public static class Promotion
		{
			public static void Open()
			{
				short languageCode = LocaleControl.LanguageCode;
				int channelId = LoginControl.ChannelIdNumber;

				LoadingIndicator.Active();
				// The language code and channel id are read before the request; only Ok with a
				// non-empty EventList opens the popup, while Except and other results are dropped.
				PromotionControl.GetStatus(languageCode, channelId, delegate(PromotionControl.GET_STATUS_RESULT result)
				{
					LoadingIndicator.Complete();

					switch (result)
					{
						case PromotionControl.GET_STATUS_RESULT.Ok:
							{
								if (PromotionControl.EventList.Count > 0)
								{
									popupEventInLobby();
								}
							}
							break;

						case PromotionControl.GET_STATUS_RESULT.Except:
							break;

						default:
							break;
					}
				});
			}

			private static void popupEventInLobby()
			{
				CKEventPopup.Params prams = new CKEventPopup.Params();

				prams.icon = LocaleControl.GetString(140041001);
				prams.title = LocaleControl.GetString(140042001);
				prams.useBtnX = true;

				// One menu entry per event; the name is the localized prefix plus the 1-based
				// index, so Data.Index 0 gives prefix followed by "1".
				prams.menuDatas = new EventMenu.Param[PromotionControl.EventList.Count];
				for (int i = 0; i < PromotionControl.EventList.Count; i++)
				{
					prams.menuDatas[i] = new EventMenu.Param();
					prams.menuDatas[i].eventName = string.Format(LocaleControl.GetString(140044001) + "{0}", PromotionControl.EventList[i].Data.Index + 1);
					prams.menuDatas[i].ing = PromotionControl.EventList[i].isIng;
					prams.menuDatas[i].receipt = PromotionControl.EventList[i].IsReceipt;
					prams.menuDatas[i].allGet = PromotionControl.EventList[i].isAllGet;
				}

				// Description, dates, state and steps come from the first event only; Open's Count
				// check keeps this index valid.
				PromotionControl.EventItem item = PromotionControl.EventList[0];
				prams.desc = item.Data.TitleDesc;
				// The localized format receives eight arguments: start month, day, hour, minute,
				// then the same four for the end time.
				prams.date = string.Format(LocaleControl.GetString(140013001), 
					item.Data.StartTime.Month, item.Data.StartTime.Day, item.Data.StartTime.Hour, item.Data.StartTime.Minute, 
					item.Data.EndTime.Month, item.Data.EndTime.Day, item.Data.EndTime.Hour, item.Data.EndTime.Minute);
				// TargetText is itself a format string that takes item.Value as its first
				// argument.
				prams.state = string.Format(item.Data.TargetText, item.Value);
				prams.refresh = item.RefreshTime;
				prams.countDown = item.isDailyEvent;
				prams.stepDatas = new EventStep.Param[item.Step.Count];
				for (int i = 0; i < item.Step.Count; i++)
				{
					prams.stepDatas[i] = new EventStep.Param();
					prams.stepDatas[i].IsTake = item.Step[i].IsTakeReward;
					prams.stepDatas[i].stepDesc = item.Step[i].Data.StepDescription;
					// RewardStatus() and GetProgress() are called again on each pass and indexed
					// by step, so each must return at least Step.Count entries.
					prams.stepDatas[i].state = (short)item.RewardStatus()[i];
					prams.stepDatas[i].progress = item.GetProgress()[i];
					prams.stepDatas[i].giftType = item.Step[i].Data.HeaderIconType;
					prams.stepDatas[i].giftCount = string.Format("{0}", item.Step[i].Data.HeaderQuantity);
					prams.stepDatas[i].texturePath = item.Step[i].Data.HeaderIconDownloadPath;
				}

				Popup.Open("CKPopupEvent", prams);
			}
		}
	}
}
