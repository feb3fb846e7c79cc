/*
 * Runs the client side of store purchases and tracks whether the store screen is open, which
 * cancels the background waits when it closes. Real-money purchases go from a Buy method through
 * IAP_Start, which saves the pending check function and result callback in static fields.
 * IAP_Begin then asks the server for a purchase object id and hands it to the SDK. A purchase
 * outcome comes back through IAP_Done or one of the public IAP_ result methods, and IAP_Close
 * delivers it exactly once. Currency purchases call the server once and adjust the local balances.
 * Unfinished transactions from earlier sessions are replayed in order by a coroutine that reuses
 * the same check path.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using com.quaretra.superstar.client;
using com.quaretra.superstar.client.command;
using com.quaretra.superstar.client.model;
using com.quaretra.superstar.client.model.type;
using com.quaretra.superstar.client.model.account;
using com.quaretra.superstar.app.control.based;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control.external;
using com.quaretra.superstar.app.popup;
using NetworkHandler = com.quaretra.superstar.client.Client.NetworkHandler;

namespace com.quaretra.superstar.app.control.contents
{
	public class StoreControl
	{
		private const string	CLASSNAME					= "StoreControl";

		/// <summary>
		/// Its negation is the cancel condition of every CancellableSignal built here, so setting
		/// it false stops the check coroutines at their next poll.
		/// </summary>
		public static bool IsOpened						{ get; private set; }

		public enum TYPE
		{
			Diamond, RhythmPoint, Haedphone, Card, CardInvenExpand
		};

		/// <summary>
		/// SimNotMatch is returned straight from IAP_Start before any state is saved; every other
		/// value is delivered through IAP_Close.
		/// </summary>
		public enum IAP_RESULT
		{
			Ok,
			Cancel,
			Fail,
			FailFromChannel,
			Skip,
			AccountExpired,
			Except,
			Already,
			SimNotMatch
		};

		public enum FORCEUNLOCK_RESULT
		{
			Ok,
			CashShortage,
			Except
		};

		public enum RECOMMEND_RESULT
		{
			Ok,
			Except,
			CashShortage,
			GoldShortage,
			ItemUpdate
		};

		public enum CARDPACK_RESULT
		{
			Ok,
			Except,
			CashShortage,
			GoldShortage
		};

		public enum CARDINVEN_RESULT
		{
			Ok,
			Except
		};

		public enum GET_FIRST_PURCHASE_STATUS_RESULT
		{
			Ok,
			Except
		};

		public enum UPDATE_RESULT
		{
			Ok,
			Except
		};

		/// <summary>
		/// Shape of the server calls that open a purchase and give back its purchase object id;
		/// BuyForceClear adapts a call with an extra argument to this shape.
		/// </summary>
		private delegate NetworkHandler BeginFunc(
			Action<NetworkHandler, long?>	callback,
			short					code,
			string					clientVersion,
			string					channelID,
			int						channel,
			string					paymentType
		);

		/// <summary>
		/// Shape of the server calls that ask for a purchase's status and delivered items;
		/// Game.stageForceClear also fits it, so force clears share the same check loop.
		/// </summary>
		private delegate NetworkHandler CheckFunc(
			Action<NetworkHandler, PurchaseStatus, List<RecentProvide>>	callback,
			long 														purchaseObjectID,
			string 														orderID,
			string 														clientVersion,
			string 														channelID,
			int 														channel
		);

		private enum IAPCHECK_RESULT
		{
			Ok,
			Except
		};

		/// <summary>
		/// Close runs first and IsOpened is set straight after, in the same call. A coroutine that
		/// polls between frames sees IsOpened true and keeps running; nothing from before is
		/// cancelled.
		/// </summary>
		public static void Open()
		{
			Close();
			IsOpened		= true;
		}

		public static void Close()
		{
			if (IsOpened)
			{
				IsOpened		= false;
			}
		}

		/// <summary>
		/// When the server reports no purchase and no package transactions (null or empty arrays),
		/// the callback gets Ok with a null list and no coroutine starts. Otherwise the replay runs
		/// as a coroutine that is cancelled when the store closes.
		/// </summary>
		public static void UpdateIncompleteTransaction(Action<UPDATE_RESULT, List<ProvideControl.Data>> callback)
		{
			Store.getPayStatus
			(
				(handle, incomp) =>
				{
					if (handle.isSucceed)
					{
						if (incomp.purchaseTransaction		== null	||
							incomp.purchaseTransaction.Length	== 0	) { if
						(	incomp.packagePurchaseTransaction	== null	||
							incomp.packagePurchaseTransaction.Length== 0)	{
							callback?.Invoke(UPDATE_RESULT.Ok, null);
							return;
						}}
						CoroutineTaskManager.AddTask(UpdateIncompleteTransactionTask
						(
							new CancellableSignal(() => { return !IsOpened; }),
							incomp,
							callback
						));
					}
					else
					{
						int code		= handle.code;
						// A failed status request reports Except with no list; the handle code is
						// not passed on.
						callback?.Invoke(UPDATE_RESULT.Except, null);
					}
				}
			);
		}

		/// <summary>
		/// Shared by all sub-tasks of one replay: any sub-task can set isExcept to stop the
		/// sequence, and each appends its delivered items to list.
		/// </summary>
		private class TaskStatus
		{
			public bool								isExcept;
			public List<ProvideControl.Data>		list;
		}

		/// <summary>
		/// Plain transactions are replayed one at a time, then package transactions, each fully
		/// awaited before the next starts. Each inner step's yield is forwarded so the outer
		/// coroutine waits with it. If the signal is cancelled, the coroutine ends without calling
		/// the callback. The gathered list can still be null on Ok when no check returned items.
		/// </summary>
		private static IEnumerator UpdateIncompleteTransactionTask(CancellableSignal signal, IncompleteTransactions incomp, Action<UPDATE_RESULT, List<ProvideControl.Data>> callback)
		{
			TaskStatus			taskStatus		= new TaskStatus();

			if (incomp.purchaseTransaction != null && 0 < incomp.purchaseTransaction.Length)
			{
				for (int i = 0; i < incomp.purchaseTransaction.Length; ++i)
				{
					IEnumerator				enumerator		= UpdateIncompleteTransactionSubTask(signal, incomp.purchaseTransaction[i], taskStatus);
						while(enumerator.MoveNext()) { yield return enumerator.Current;
						if (CancellableSignal.IsCanceled(signal)) { yield break; }}
					if (CancellableSignal.IsCanceled(signal)) { yield break; }
					// The first failed transaction stops the whole replay, so later transactions
					// are not checked in this run.
					if (taskStatus.isExcept) { yield break; }
				}
			}

			if (incomp.packagePurchaseTransaction != null && 0 < incomp.packagePurchaseTransaction.Length)
			{
				for (int i = 0; i < incomp.packagePurchaseTransaction.Length; ++i)
				{
					IEnumerator				enumerator		= UpdateIncompleteTransactionSubTask(signal, incomp.packagePurchaseTransaction[i], taskStatus);
						while(enumerator.MoveNext()) { yield return enumerator.Current;
						if (CancellableSignal.IsCanceled(signal)) { yield break; }}
					if (CancellableSignal.IsCanceled(signal)) { yield break; }
					if (taskStatus.isExcept) { yield break; }
				}
			}

			if (taskStatus.isExcept)
			{
				callback?.Invoke(UPDATE_RESULT.Except, taskStatus.list);
				yield break;
			}

			callback?.Invoke(UPDATE_RESULT.Ok, taskStatus.list);
		}

		/// <summary>
		/// Builds the server order id, picks the check call that matches the item category, and
		/// waits for that check. On Ok, it appends the delivered items to the shared list; on any
		/// other result it sets isExcept.
		/// </summary>
		private static IEnumerator UpdateIncompleteTransactionSubTask(CancellableSignal signal, IncompleteTransactions.Object incompObj, TaskStatus taskStatus)
		{
			string				serverOrderId;
			try
			{
				// A throw while formatting is logged and reported through IAP_Except. That
				// resolves any pending purchase callback, not the replay's callback, and
				// taskStatus.isExcept stays false, so the replay moves on to the next transaction.
				serverOrderId	= incompObj.objectID.ToZeroFilledString(16, VersionControl.ServerNumber);
			}
			catch (Exception e)
			{
				Debug.LogWarning(e);
				Debug.LogWarning("IAP BUG! OBJECT_ID:" + incompObj.objectID);
				IAP_Except();
				yield break;
			}
			CheckFunc			checkFunc		= null;
			if (incompObj.itemCategory != null)
			{
				switch (incompObj.itemCategory)
				{
					// Beginner and super card packs share the beginner package check. A null
					// category also falls back to it, and an unknown category sets isExcept and
					// runs no check.
					case ItemCategory.RHYTHM_POINT:
						checkFunc				= Store.buyRhythmPointCheck;
						break;
					case ItemCategory.DIAMOND:
						checkFunc				= Store.buyDiamondCheck;
						break;
					case ItemCategory.HEADPHONE:
						checkFunc				= Store.buyHeadphoneCheck;
						break;
					case ItemCategory.CARD_PACK_BEGINNER:
					case ItemCategory.CARD_PACK_SUPER:
						checkFunc				= Store.buyBeginnerPackageCheck;
						break;
					case ItemCategory.SUBSCRIBE:
						checkFunc				= Store.buySubscribeCheck;
						break;
					case ItemCategory.MUSIC_CLEAR:
						checkFunc				= Game.stageForceClear;
						break;
					default:
						Debug.LogWarning("BAD_CATEGORY:" + incompObj.itemCategory);
						taskStatus.isExcept		= true;
						break;
				}
			}
			else
			{
				checkFunc						= Store.buyBeginnerPackageCheck;
			}
			if (checkFunc != null)
			{
				bool				isWait		= true;
				IAP_Check(incompObj.objectID, serverOrderId, checkFunc, (result, status, list) =>
				{
					isWait						= false;
					switch (result)
					{
						case IAPCHECK_RESULT.Ok:
							if (list != null)
							{
								if (taskStatus.list == null)
								{
									// The list is created once, on the first non-null batch, with
									// room for twice that batch; a first batch of 3 items gives a
									// capacity of 6.
									taskStatus.list	= new List<ProvideControl.Data>(list.Count * 2);
								}
								taskStatus.list.AddRange(list);
							}
							break;
						default:
							taskStatus.isExcept		= true;
							break;
					}
				});
				while (isWait) { yield return 0;
				if (CancellableSignal.IsCanceled(signal)) { yield break; }}
				if (CancellableSignal.IsCanceled(signal)) { yield break; }
			}
		}

		/// <summary>
		/// State of the single purchase in progress. IAP_Start sets both fields and IAP_Close
		/// clears them, so only one real-money purchase can be pending at a time.
		/// </summary>
		private static CheckFunc			keepCheckFunc		= null;
		private static Action<IAP_RESULT, List<ProvideControl.Data>>
											keepCallback		= null;

		/// <summary>
		/// The callback is copied and both fields are cleared before it is invoked. That lets the
		/// callback start a new purchase without its new state being wiped. A second close then
		/// finds no callback and does nothing.
		/// </summary>
		private static void IAP_Close(IAP_RESULT ret, List<ProvideControl.Data> list)
		{
				Action<IAP_RESULT, List<ProvideControl.Data>>
					callback						= keepCallback;
			keepCallback							= null;
			keepCheckFunc							= null;
			callback?.Invoke(ret, list);
		}

		public static void IAP_Cancel()
		{
			IAP_Close(IAP_RESULT.Cancel, null);
		}

		public static void IAP_Fail()
		{
			IAP_Close(IAP_RESULT.Fail, null);
		}

		public static void IAP_FailFromChannel()
		{
			IAP_Close(IAP_RESULT.FailFromChannel, null);
		}

		/// <summary>
		/// Set before the close so the AccountExpired callback can read the code that came with it.
		/// </summary>
		public static int AccountExpiredCode					{ get; private set; }

		public static void IAP_AccountExpired(int code)
		{
			AccountExpiredCode					= code;
			IAP_Close(IAP_RESULT.AccountExpired, null);
		}

		public static void IAP_Except()
		{
			IAP_Close(IAP_RESULT.Except, null);
		}

		public static void IAP_Succeed(List<ProvideControl.Data> list)
		{
			IAP_Close(IAP_RESULT.Ok, list);
		}

		public static void IAP_Skip()
		{
			IAP_Close(IAP_RESULT.Skip, null);
		}

		public static void IAP_Already()
		{
			IAP_Close(IAP_RESULT.Already, null);
		}

		/// <summary>
		/// When message purchase is on, a SIM mismatch fails at once with SimNotMatch, unless the
		/// SDK channel id equals the literal in the condition. This check comes before any state is
		/// saved, so a rejected purchase leaves no pending callback.
		/// </summary>
		private static void IAP_Start(BeginFunc beginFunc, CheckFunc checkFunc, short code, string productCode, string productNameOriginal, string productNameForIap1, string productNameForIap2, double price, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
			var isSimStorage = IsMessagePurchase;
			var myChannelID = sdkplugin.PluginUser.getInstance().getChannelId();
			if(isSimStorage && !ShopPopup.matchSIMPurchase() && myChannelID != "000266")
			{
				Debug.Log("SIMIS ERROR");
				callback.Invoke(IAP_RESULT.SimNotMatch, null);
				return;
			}
			
			keepCheckFunc		= checkFunc;
			keepCallback		= callback;
			IAP_Begin(beginFunc, checkFunc, code, productCode, productNameOriginal, productNameForIap1, productNameForIap2, price, paymentType);
		}

		private static void IAP_Begin(BeginFunc beginFunc, CheckFunc checkFunc, short code, string productCode, string productNameOriginal, string productNameForIap1, string productNameForIap2, double price, string paymentType)
		{
			// On success, the server's purchase object id goes to the SDK purchase together with
			// the product names and price. If the server call fails, the pending purchase is
			// closed with Except.
			beginFunc
			(
				(handle, purchaseObjectID) =>
				{
					if (handle.isSucceed)
					{
						AnySdkControl.TryPurchase(purchaseObjectID.Value, productCode, productNameForIap1, productNameForIap2, price);
					}
					else
					{
						int code		= handle.code;
						IAP_Except();
					}
				},
				code,
				VersionControl.VersionString,
				LoginControl.ChannelId,
				LoginControl.ChannelIdNumber,
				paymentType
			);
		}

		/// <summary>
		/// Waits sec seconds on Unity's clock and then runs the same path as IAP_Done.
		/// </summary>
		private static IEnumerator IAP_WaitAndDone(float sec, long purchaseObjectId, string serverOrderId)
		{
			yield return new UnityEngine.WaitForSeconds(sec);
			IAP_Done(purchaseObjectId, serverOrderId);
		}

		/// <summary>
		/// Any id of 0 or above starts the polling coroutine; a negative id such as -1 closes the
		/// purchase with Except.
		/// </summary>
		public static void IAP_Done(long purchaseObjectId, string serverOrderId)
		{
			if (-1 < purchaseObjectId)
			{
				CoroutineTaskManager.AddTask(IAP_CheckAndWait(new CancellableSignal(() => { return !IsOpened; }), purchaseObjectId, serverOrderId));
			}
			else
			{
				IAP_Except();
			}
		}

		/// <summary>
		/// Polls the saved check function until the purchase resolves. FAIL, COMPLETE and ALREADY
		/// close it with Fail, Ok and Already, and a failed check closes it with Except. UNKNOWN is
		/// retried after 5 seconds on tries 1 and 2; from try 3 on, each UNKNOWN shows the retry
		/// popup. Trace: UNKNOWN, UNKNOWN, UNKNOWN gives two 5-second waits and then the popup. Any
		/// other status loops again without waiting.
		/// </summary>
		private static IEnumerator IAP_CheckAndWait(CancellableSignal signal, long purchaseObjectID, string serverOrderID)
		{
			// One WaitForSeconds instance is reused for every 5-second delay in this coroutine.
			var						wfs5			= new WaitForSeconds(5);
			int						count			= 0;
			while (true)
			{
				count++;
				bool				isWait			= true;
				bool				isExcept		= false;
				PurchaseStatus		status			= PurchaseStatus.FAIL;
				List<ProvideControl.Data>
									provideList		= null;
				IAP_Check(purchaseObjectID, serverOrderID, keepCheckFunc, (result, status_, list) =>
				{
					isWait						= false;
					switch (result)
					{
						case IAPCHECK_RESULT.Ok:
							status				= status_;
							provideList			= list;
							break;
						default:
							isExcept			= true;
							break;
					}
				});
				while (isWait) { yield return 0;
				if (CancellableSignal.IsCanceled(signal)) { yield break; }}
				if (CancellableSignal.IsCanceled(signal)) { yield break; }
				if (isExcept)
				{
					IAP_Except();
					yield break;
				}
				if (PurchaseStatus.FAIL == status)
				{
					IAP_Fail();
					yield break;
				}
				if (PurchaseStatus.UNKNOWN == status)
				{
					if (count < 3)
					{
						yield return wfs5;
						if (CancellableSignal.IsCanceled(signal)) { yield break; }
						continue;
					}
					else
					{
						isWait					= true;
						bool		isRetry		= false;
						// The popup answer is waited for frame by frame. OK waits 5 seconds and
						// checks again; any other button closes the purchase with Skip.
						ViewControl.OpenIapRetryPopup
						(
							(pop, btn) =>
							{
								isWait			= false;
								isRetry			= btn.isOk;
							}
						);
						while (isWait) { yield return 0;
						if (CancellableSignal.IsCanceled(signal)) { yield break; }}
						if (isRetry)
						{
							yield return wfs5;
							if (CancellableSignal.IsCanceled(signal)) { yield break; }
							continue;
						}
						else
						{
							IAP_Skip();
							yield break;
						}
					}
				}
				if (PurchaseStatus.COMPLETE == status)
				{
					IAP_Succeed(provideList);
					yield break;
				}
				if (PurchaseStatus.ALREADY == status)
				{
					IAP_Already();
					yield break;
				}
				if (CancellableSignal.IsCanceled(signal)) { yield break; }
			}
		}

		/// <summary>
		/// Turns a raw status response into an IAPCHECK_RESULT plus the delivered items. On
		/// success, each diamond or rhythm point item is announced to the observers with its
		/// quantity, then a general notification follows. Handle codes -6009 and -6010 are treated
		/// as Ok with a null item list and the status as returned; any other failure gives Except.
		/// </summary>
		private static void IAP_Check(long purchaseObjectID, string serverOrderID, CheckFunc checkFunc, Action<IAPCHECK_RESULT, PurchaseStatus, List<ProvideControl.Data>> callback)
		{
			List<ProvideControl.Data>		provideList		= null;
			checkFunc
			(
				(handle, status, list) =>
				{
					if (handle.isSucceed)
					{
						provideList						= ProvideControl.CreateList(list);
						if (null != provideList)
						{
							foreach (ProvideControl.Data d in provideList)
							{
								switch (d.ItemType)
								{
									case ItemCategory.DIAMOND			: ObserverMap.NotifyObservers(501, d.Quantity); break;
									case ItemCategory.RHYTHM_POINT		: ObserverMap.NotifyObservers(502, d.Quantity); break;
								}
							}
						}
						ObserverMap.NotifyObservers(620, null);
						callback?.Invoke(IAPCHECK_RESULT.Ok, status, provideList);
					}
					else
					{
						switch (handle.code)
						{
							case -6009:
							case -6010:
							{
								callback?.Invoke(IAPCHECK_RESULT.Ok, status, provideList);
								break;
							}
							default:
							{
								callback?.Invoke(IAPCHECK_RESULT.Except, status, provideList);
								break;
							}
						}
					}
				},
				purchaseObjectID,
				serverOrderID,
				VersionControl.VersionString,
				LoginControl.ChannelId,
				LoginControl.ChannelIdNumber
			).setTimer(60, -1);
		}


		/// <summary>
		/// Each Buy method below pairs a product's begin and check server calls and passes the
		/// product fields through the shared IAP_Start path.
		/// </summary>
		public static void BuyDiamond(DiamondStoreControl.Data data, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
			IAP_Start(Store.buyDiamondBegin, Store.buyDiamondCheck, data.Code, data.ProductCode, data.ProductName, data.ProductNameForIap1, data.ProductNameForIap2, data.Price, paymentType, callback);
		}

		public static void BuyGold(RhythmPointStoreControl.Data data, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
			IAP_Start(Store.buyRhythmPointBegin, Store.buyRhythmPointCheck, data.Code, data.ProductCode, data.ProductName, data.ProductNameForIap1, data.ProductNameForIap2, data.Price, paymentType, callback);
		}

		public static void BuyHeadphone(HeadphoneStoreControl.Data data, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
			IAP_Start(Store.buyHeadphoneBegin, Store.buyHeadphoneCheck, data.Code, data.ProductCode, data.ProductName, data.ProductNameForIap1, data.ProductNameForIap2, data.Price, paymentType, callback);
		}

		public static void BuySubscribe(MonthlyFeeStoreControl.Data data, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
			IAP_Start(Store.buySubscribeBegin, Store.buySubscribeCheck, data.Code, data.ProductCode, data.ProductName, data.ProductNameForIap1, data.ProductNameForIap2, data.Price, paymentType, callback);
		}

		/// <summary>
		/// Wraps the caller's callback so that a successful purchase removes this product's code
		/// from the beginner products still on offer. Every result, Ok or not, is then forwarded
		/// unchanged; a failure during the removal is only logged.
		/// </summary>
		private static Action<IAP_RESULT, List<ProvideControl.Data>> MakeBeginnerCallbackWrapper(Action<IAP_RESULT, List<ProvideControl.Data>> callback, PackageStoreControl.Data data)
		{
			return
			(
				(result, list) =>
				{
					switch (result)
					{
						case IAP_RESULT.Ok:
						{
							try
							{
								if (UserControl.AvaliableBeginnerProducts.ContainsKey(data.Code))
								{
									UserControl.AvaliableBeginnerProducts.Remove(data.Code);
								}
							}
							catch (Exception e)
							{
								Debug.LogWarning(e);
							}
							break;
						}
					}
					callback?.Invoke(result, list);
				}
			);
		}

		public static void BuyBeginnerPackage(PackageStoreControl.Data data, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
				Action<IAP_RESULT, List<ProvideControl.Data>>
					callback2							= MakeBeginnerCallbackWrapper(callback, data);
			IAP_Start(Store.buyBeginnerPackageBegin, Store.buyBeginnerPackageCheck, data.Code, data.ProductCode, data.ProductName, data.ProductNameForIap1, data.ProductNameForIap2, data.Price, paymentType, callback2);
		}

		/// <summary>
		/// Adapts the force-clear begin call to BeginFunc by adding the captured difficulty as a
		/// short. The version and channel arguments passed in are ignored and read again from
		/// VersionControl and LoginControl, which are the values IAP_Begin supplies anyway.
		/// </summary>
		private static BeginFunc MakeForceClearBeginWrapper(Difficult difficult)
		{
			return
			(
				(
					Action<NetworkHandler, long?>	callback2,
					short							code,
					string							clientVersion,
					string							channelID,
					int								channel,
					string							paymentType
				) =>
				{
					return Store.buyStageForceClearBegin
					(
						callback2,
						code,
						VersionControl.VersionString,
						LoginControl.ChannelId,
						LoginControl.ChannelIdNumber,
						paymentType,
						(short)difficult
					);
				}
			);
		}

		/// <summary>
		/// The music's code, not the force-clear product's code, goes to the server as the purchase
		/// code, and the force-clear call is used as the status check.
		/// </summary>
		public static void BuyForceClear(ForceClearControl.Data forceClearData, MusicControl.Data musicData, Difficult difficult, string paymentType, Action<IAP_RESULT, List<ProvideControl.Data>> callback)
		{
			IAP_Start(MakeForceClearBeginWrapper(difficult), Game.stageForceClear, musicData.Code, forceClearData.ProductCode, forceClearData.ProductName, forceClearData.ProductNameForIap1, forceClearData.ProductNameForIap2, forceClearData.Price, paymentType, callback);
		}

		/// <summary>
		/// The local balance is checked first: with UnlockPrice 30 and 20 diamonds the result is
		/// CashShortage and no request is sent. On success, the price is taken from the local
		/// balance, observers are told, and the stage is marked unlocked locally; server code -6001
		/// also maps to CashShortage.
		/// </summary>
		public static void BuyForceUnlock(MusicControl.Data data, Action<FORCEUNLOCK_RESULT> callback)
		{
			if (data.UnlockPrice <= UserControl.Diamond)
			{
				Game.stageForceUnlock
				(
					(handle) =>
					{
						if (handle.isSucceed)
						{
							UserControl.Diamond		-= data.UnlockPrice;
							ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeDiamond, data.UnlockPrice);
							GameControl.SetForceUnlock_Client(data.Code);
							callback?.Invoke(FORCEUNLOCK_RESULT.Ok);
						}
						else
						{
							switch (handle.code)
							{
								case -6001:	callback?.Invoke(FORCEUNLOCK_RESULT.CashShortage);
											break;
								default:	callback?.Invoke(FORCEUNLOCK_RESULT.Except);
											break;
							}
						}
					},
					VersionControl.VersionString,
					LoginControl.ChannelId,
					LoginControl.ChannelIdNumber,
					data.Code
				);
			}
			else
			{
				callback?.Invoke(FORCEUNLOCK_RESULT.CashShortage);
			}
		}
		
		/// <summary>
		/// Server success deducts the price locally: payment types 1 and 2 take diamonds, 3 and 4
		/// take rhythm points, and any other type changes no balance. Error codes -6001, -6004 and
		/// -6007 map to CashShortage, GoldShortage and ItemUpdate, and any other code maps to
		/// Except.
		/// </summary>
		public static void BuyRecommend(RecommendStoreControl.Data data, Action<RECOMMEND_RESULT, List<ProvideControl.Data>> callback)
		{
			Store.buyRecommendItem
			(
				(handle, list) =>
				{
					if (handle.isSucceed)
					{
						var		provide		= ProvideControl.CreateList(list);
						if		(data.PaymentType == 1 ||
								 data.PaymentType == 2)
						{
							UserControl.Diamond		-= data.Price;
							ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeDiamond, data.Price);
						}
						else if (data.PaymentType == 3 ||
								 data.PaymentType == 4)
						{
							UserControl.RhythmPoint	-= data.Price;
							ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeRhythmPoint, data.Price);
						}
						callback?.Invoke(RECOMMEND_RESULT.Ok, provide);
					}
					else
					{
						switch (handle.code)
						{
							case -6001:	callback?.Invoke(RECOMMEND_RESULT.CashShortage, null);
										break;
							case -6004:	callback?.Invoke(RECOMMEND_RESULT.GoldShortage, null);
										break;
							case -6007:	callback?.Invoke(RECOMMEND_RESULT.ItemUpdate, null);
										break;
							default:	callback?.Invoke(RECOMMEND_RESULT.Except, null);
										break;
						}
					}
				},
				data.Code,
				VersionControl.VersionString,
				LoginControl.ChannelId,
				LoginControl.ChannelIdNumber
			).setTimer(60, -1);;
		}

		/// <summary>
		/// A premium pack deducts diamonds and a normal pack deducts rhythm points. Either way, a
		/// BuyItem event is raised before the item list is returned.
		/// </summary>
		public static void BuyCardPack(CardStoreControl.Data data, Action<CARDPACK_RESULT, List<ProvideControl.Data>> callback)
		{
			Store.buyCardPack
			(
				(handle, list) =>
				{
					if (handle.isSucceed)
					{
						var		provide			= ProvideControl.CreateList(list);
						var		quantity		= data.Quantity;
						var		expPoint		= (string)null;
						switch (data.PaymentType)
						{
							case ItemCategory.CARD_PACK_PREMIUM		:
																		UserControl.Diamond		-= data.Price;
																		ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeDiamond, data.Price);
																		break;
							case ItemCategory.CARD_PACK_NORMAL		:
																		UserControl.RhythmPoint	-= data.Price;
																		ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeRhythmPoint, data.Price);
																		break;
						}
						ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.BuyItem, null);
						callback?.Invoke(CARDPACK_RESULT.Ok, provide);
					}
					else
					{
						switch (handle.code)
						{
							case -6001:	callback?.Invoke(CARDPACK_RESULT.CashShortage, null);
										break;
							case -6004:	callback?.Invoke(CARDPACK_RESULT.GoldShortage, null);
										break;
							default:	callback?.Invoke(CARDPACK_RESULT.Except, null);
										break;
						}
					}
				},
				data.Code,
				VersionControl.VersionString,
				LoginControl.ChannelId,
				LoginControl.ChannelIdNumber
			).setTimer(60, -1);;
		}

		/// <summary>
		/// Local changes are applied only when the payment type is the inventory-expand category.
		/// The diamond price is deducted, and Quantity plus BonusQuantity (for example 5 + 1 = 6)
		/// is added to both the expand count and the maximum card count. Ok is still reported for
		/// other payment types.
		/// </summary>
		public static void BuyCardInvenExpand(CardInvenExpandStoreControl.Data data, Action<CARDINVEN_RESULT> callback)
		{
			Store.buyInvenExpand
			(
				(handle) =>
				{
					if (handle.isSucceed)
					{
						switch (data.PaymentType)
						{
							case ItemCategory.CARD_INVENTORY_EXPAND	:
							{
								UserControl.Diamond		-= data.Price;
								ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.EventConsumeDiamond, data.Price);
								ObserverMap.NotifyObservers((int)Define.VIEW_EVENT.BuyItem, null);
								int		addCardInvenCount			= data.Quantity + data.BonusQuantity;
								UserControl.CardInvenExpandCount	+= addCardInvenCount;
								UserControl.CardInvenMaxCount		+= addCardInvenCount;
								break;
							}
						}
						callback?.Invoke(CARDINVEN_RESULT.Ok);
					}
					else
					{
						int code = handle.code;
						callback?.Invoke(CARDINVEN_RESULT.Except);
					}
				},
				VersionControl.VersionString,
				LoginControl.ChannelId,
				LoginControl.ChannelIdNumber
			).setTimer(60, -1);
		}

		/// <summary>
		/// For each first-purchase entry from the server, the matching diamond, rhythm point or
		/// headphone store entry is found by store code and marked as no longer first purchase.
		/// Entries of any other category are skipped.
		/// </summary>
		public static void GetFirstPurchaseStatus(Action<GET_FIRST_PURCHASE_STATUS_RESULT> callback)
		{
			Store.getFirstPurchaseStatus
			(
				(handle, list) =>
				{
					if (handle.isSucceed)
					{
						foreach (FirstPurchase first in list)
						{
							switch (first.itemCategory)
							{
								case ItemCategory.DIAMOND			: var	d		= DiamondStoreControl.Find(first.storeCode);
																	  d.IsFirstPurchase = false;
																	  break;
								case ItemCategory.RHYTHM_POINT		: var	r		= RhythmPointStoreControl.Find(first.storeCode);
																	  r.IsFirstPurchase = false;
																	  break;
								case ItemCategory.HEADPHONE			: var	e		= HeadphoneStoreControl.Find(first.storeCode);
																	  e.IsFirstPurchase = false;
																	  break;
							}
						}
						callback?.Invoke(GET_FIRST_PURCHASE_STATUS_RESULT.Ok);
					}
					else
					{
						int code = handle.code;
						callback?.Invoke(GET_FIRST_PURCHASE_STATUS_RESULT.Except);
					}
				}
			);
		}

		/// <summary>
		/// Gives the first value the billing map's enumeration yields, or null when the map is null
		/// or empty.
		/// </summary>
		public static BillingSystemControl.Data GetBillingSystem
		{
			get
			{
				if (BillingSystemControl.Map != null && 0 < BillingSystemControl.Map.Count)
				{
					foreach (BillingSystemControl.Data d in BillingSystemControl.Map.Values)
					{
						return d;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Read by IAP_Start to decide whether the SIM match check applies to a purchase.
		/// </summary>
		public static bool IsMessagePurchase					{ get; set; } = false;
	}
}
