/*
 * Shows a purchase-prompt popup built around a downloaded image, offering either a direct buy of
 * one store item or a jump to the shop. OnBuild resets shared state and reveals the button for the
 * supplied button type. The direct-buy path copies the chosen product's display data into a static
 * BuyingObject, confirms through a shop-buy popup, runs client-side checks, then sends the
 * purchase through the store method for the shop type. The store result handlers complete the
 * loading indicator and usually close this popup after a result popup.
 */
namespace com.quaretra.superstar.app.popup {
    using System;
    using System.Collections.Generic;
    using com.quaretra.superstar.app.control;
    using com.quaretra.superstar.app.control.contents;
    using com.quaretra.superstar.app.view;
    using com.quaretra.superstar.client.model.type;
    using UnityEngine;

    public class PurchaseInductionPopup : Popup {
        public UITexture BaseTexture;
        public UIButtonMessage BlankBtn;
        public UIButtonMessage BuyDirectBtn;
        public UILabel BuyDirectPrice;
        public UILabel BuyDirectTitle;
        public UISprite BuyDirectIcon;
        public UIButtonMessage OpenShopBtn;
        public UILabel OpenShopTitle;
        /// <summary>
        /// Applied as the local scale of BaseTexture in Initialize, so the image gets this width
        /// and height whatever scale the prefab had.
        /// </summary>
        readonly Vector3 textureScale = new Vector3(1136, 640, 0);
        /// <summary>
        /// Message height passed to the shop-buy popup for InvenExpand and Package items;
        /// messageHeightLow is used for every other shop type.
        /// </summary>
        readonly int messageHeightHigh = 169;
        readonly int messageHeightLow = 139;
        int testIndex = 1;
        /// <summary>
        /// Expected type of ParamBuffer: every handler casts ParamBuffer to it and reads data
        /// without a null check, so opening this popup with another params type throws.
        /// </summary>
        public class Params : Popup.Params {
            public PurchasePopupControl.Data data;
        }

        /// <summary>
        /// Static, so it is shared by all instances; Initialize resets it on every build so that
        /// fields set for an earlier item, such as isCardPack, don't carry over.
        /// </summary>
        static PurchaseInductionPopup.BuyingObject buyingItem = new PurchaseInductionPopup.BuyingObject();

        /// <summary>
        /// Carries the item's display data from ResetBuyingObject to the purchase button and
        /// GetShopBuyPopupParams; Dispose only resets the fields to defaults so the same instance
        /// can be reused.
        /// </summary>
        public class BuyingObject : IDisposable {
            public TexturePath itemPath;
            public bool isPriceMax;
            public string price;
            public bool isCardPack;
            public bool isNormal;
            public int packIndex; // start with 0
            public bool isFirstPurchase;

            public void Dispose() {
                this.itemPath = default(TexturePath);
                this.isPriceMax = false;
                this.price = null;
                this.isCardPack = false;
                this.isNormal = false;
                this.packIndex = 0;
                this.isFirstPurchase = false;
            }
        }

        /// <summary>
        /// Initialize must run first: it hides both buttons and clears buyingItem, and Refresh then
        /// shows only the button for the requested type. With a type other than BUY or SHOP, both
        /// buttons stay hidden.
        /// </summary>
        protected override void OnBuild() {
            Initialize();
            Refresh();
        }

        void Initialize() {
            this.BaseTexture.transform.localScale = this.textureScale;		
            this.BuyDirectBtn.gameObject.SetActive(false);
            this.OpenShopBtn.gameObject.SetActive(false);
            // These base popup parts are hidden so that only the image and the purchase or shop
            // button show.
            this.TitleBase.gameObject.SetActive(false);
            this.IconBase.gameObject.SetActive(false);
            this.MessageBase.gameObject.SetActive(false);
            this.BtnOkBase.gameObject.SetActive(false);
            buyingItem.Dispose();
        }

        void Refresh() {
            var param = ParamBuffer as Params;
            // Assumes ParamBuffer is a Params with data set; the image path is cast to a
            // TexturePath and shown as the popup body.
            this.BaseTexture.SetTexture((TexturePath)param.data.PopupImageDownloadPath);
            var buttonType = param.data.ButtonType;
            switch(buttonType) {
                case PurchasePopupControl.ButtonType.BUY:
                    this.BuyDirectBtn.gameObject.SetActive(true);
                    this.BuyDirectTitle.text = LocaleControl.GetString(63104002); // 구매하기
                    // The item must be loaded before ResetPurchaseButton, which copies
                    // buyingItem.price into the price label.
                    ResetBuyingObject();
                    ResetPurchaseButton();
                break;
                case PurchasePopupControl.ButtonType.SHOP:
                    this.OpenShopBtn.gameObject.SetActive(true);
                    this.OpenShopTitle.text = LocaleControl.GetString(63004001); // 상점
                break;
            }
        }

        /// <summary>
        /// Looks up the product at OrderIndex in the display list for the shop type and copies its
        /// image path and comma-formatted price into buyingItem. When OrderIndex is past the list's
        /// end nothing is copied, and price stays null from the reset. Only Cash, Gold and Ticket
        /// set isFirstPurchase; for the other types it stays false.
        /// </summary>
        void ResetBuyingObject() {
            var param = ParamBuffer as Params;
            switch(param.data.ShopType) {
                case ShopPopup.TYPE.Cash:
                    if(param.data.OrderIndex < DiamondStoreControl.DisplayList.Count) {
                        var data = DiamondStoreControl.DisplayList[(int)param.data.OrderIndex];
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        buyingItem.isFirstPurchase = data.IsFirstPurchase;
                    }
                break;
                case ShopPopup.TYPE.Gold:
                    if(param.data.OrderIndex < RhythmPointStoreControl.DisplayList.Count) {
                        var data = RhythmPointStoreControl.DisplayList[(int)param.data.OrderIndex];
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        buyingItem.isFirstPurchase = data.IsFirstPurchase;
                    }
                    break;
                case ShopPopup.TYPE.Ticket:
                    if(param.data.OrderIndex < HeadphoneStoreControl.DisplayList.Count) {
                        var data = HeadphoneStoreControl.DisplayList[(int)param.data.OrderIndex];
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        buyingItem.isFirstPurchase = data.IsFirstPurchase;
                    }
                    break;
                case ShopPopup.TYPE.CardPack:
                    if(param.data.OrderIndex < CardStoreControl.DisplayList.Count) {
                        var data = CardStoreControl.DisplayList[(int)param.data.OrderIndex];
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.isCardPack = true;
                        // Normal packs keep OrderIndex as packIndex, and other packs shift it by
                        // one. For example, OrderIndex 2 on a non-normal pack gives packIndex 3.
                        buyingItem.isNormal = data.PaymentType == ItemCategory.CARD_PACK_NORMAL ? true : false;
                        buyingItem.packIndex = data.PaymentType == ItemCategory.CARD_PACK_NORMAL ? param.data.OrderIndex : param.data.OrderIndex + 1;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        break;
                    }
                    break;
                case ShopPopup.TYPE.InvenExpand:
                    // The range check compares OrderIndex against DisplayCount, but the product is
                    // found by the user's current inventory expand count. The item offered
                    // therefore depends on how many expansions were already bought.
                    if(param.data.OrderIndex < CardInvenExpandStoreControl.DisplayCount) {
                        var data = CardInvenExpandStoreControl.Find(UserControl.CardInvenExpandCount);
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        break;
                    }
                    break;
                case ShopPopup.TYPE.MonthlyFree:
                    if(param.data.OrderIndex < MonthlyFeeStoreControl.DisplayList.Count) {
                        var data = MonthlyFeeStoreControl.DisplayList[(int)param.data.OrderIndex];
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        break;
                    }
                    break;
                case ShopPopup.TYPE.Package:
                    if(param.data.OrderIndex < PackageStoreControl.DisplayList.Count) {
                        var data = PackageStoreControl.DisplayList[(int)param.data.OrderIndex];
						buyingItem.itemPath = (TexturePath)data.ProductImageDownloadPath;
                        buyingItem.price = data.Price.ToCommaSeparatedString();
                        break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the price from buyingItem and picks the currency sprite. Real-money types use the
        /// won icon, inventory expansion uses cash, and card packs choose by position.
        /// </summary>
        void ResetPurchaseButton() {
            var param = ParamBuffer as Params;
            this.BuyDirectPrice.text = buyingItem.price;
            switch(param.data.ShopType) {
                case ShopPopup.TYPE.Cash:
                case ShopPopup.TYPE.Gold:
                case ShopPopup.TYPE.Ticket:
                case ShopPopup.TYPE.MonthlyFree:
                case ShopPopup.TYPE.Package:
                    this.BuyDirectIcon.spriteName = "icon_won";
                    break;
                case ShopPopup.TYPE.CardPack:
                    // Chosen by position, not by PaymentType: OrderIndex 0 or 1 shows price_gold,
                    // and 2 and above show price_cash.
                    if(param.data.OrderIndex < 2) {
                        this.BuyDirectIcon.spriteName = "price_gold";
                    } else {
                        this.BuyDirectIcon.spriteName = "price_cash";
                    }
                    break;
                case ShopPopup.TYPE.InvenExpand:
                    this.BuyDirectIcon.spriteName = "price_cash";
                    break;
            }
        }

        /// <summary>
        /// Preloads the item image, then asks for confirmation in Popup_Shop_Buy. OK runs the
        /// pre-buy checks and then the purchase, a failed check closes this popup, and cancel
        /// brings this popup back.
        /// </summary>
        void OnTouchPurchase(GameObject go) {
            var param = ParamBuffer as Params;
            var paths = new List<WWWFile.DownloadPath>();
            AssetControl.AddPathSafe(paths, (WWWFile.DownloadPath)buyingItem.itemPath);
			
            // Hide rather than Close keeps this popup alive, so a cancel can Show it again and the
            // store result handlers can Close it later.
            this.Hide();
            LoadingIndicator.Active();
            // The confirm popup opens only after the item texture has loaded, and the Complete
            // inside balances the Active just above.
            AssetControl.PreloadTexture(paths, () => {
                LoadingIndicator.Complete();
                var param2 = this.GetShopBuyPopupParams();
                Popup.Open("Popup_Shop_Buy", param2, (pop, btn) => {
                    if(btn.isOk) {
                        // This indicator is completed by ExceptionBeforeBuy when a check fails, or
                        // by the store result handler after ProcessBuyWithType.
                        LoadingIndicator.Active();
                        if (this.ExceptionBeforeBuy()) {
                            this.ProcessBuyWithType();
                        } else {
                            this.Close();
                        }
                    } else {
                        Show();
                    }
                }
                );
            }
            );
        }

        /// <summary>
        /// Closes this popup and opens the shop scene on the same shop type, tagging
        /// PurchaseInduction as the origin; the result callback does nothing.
        /// </summary>
        void OnTouchShop(GameObject go) {
            this.Close();
            var param = new ShopPopup.Params() {
                icon = LocaleControl.GetString(60101001), // 상점
                title = LocaleControl.GetString(60102001), // 시디구매/프리미엄카드팩 팝업용 이퀄라이징 타이틀
                type = (ParamBuffer as Params).data.ShopType,
                place = ShopPopup.POPTYPE.PurchaseInduction,
            };
            Popup.OpenByScene("Popup_Shop", param, (pop, btn) => {});
        }

        /// <summary>
        /// A tap on the image outside the buttons acts like the visible button; for any other
        /// button type it does nothing.
        /// </summary>
        void OnTouchBlank(GameObject go) {
            var buttonType = (ParamBuffer as Params).data.ButtonType;
            if(buttonType == PurchasePopupControl.ButtonType.BUY) {
                OnTouchPurchase(go);
            } else if(buttonType == PurchasePopupControl.ButtonType.SHOP) {
                OnTouchShop(go);
            }
        }

        /// <summary>
        /// Builds the confirmation popup's params from localized strings and the values
        /// ResetBuyingObject stored in buyingItem, so it must run after Refresh.
        /// </summary>
        ShopBuyPopup.Params GetShopBuyPopupParams() {
            var param = ParamBuffer as Params;
            return new ShopBuyPopup.Params() {
                icon = LocaleControl.GetString(62701001), // buy app
                title = LocaleControl.GetString(62702001), // buy app
                message = LocaleControl.GetString(62703001), // buy app
                btnOkText = LocaleControl.GetString(62704001), // buy app
                btnCancelText = LocaleControl.GetString(62704002), // buy app
                messageHeight = param.data.ShopType == ShopPopup.TYPE.InvenExpand || param.data.ShopType == ShopPopup.TYPE.Package ? this.messageHeightHigh : this.messageHeightLow,
                itemPath = buyingItem.itemPath,
                isCardPack = buyingItem.isCardPack,
                isNormal = buyingItem.isNormal,
                packIndex = buyingItem.packIndex,
                isPriceMax = buyingItem.isPriceMax,
                isFirstPurchase = buyingItem.isFirstPurchase,
            };
        }

        /// <summary>
        /// Sends the purchase for the shop type through StoreControl, each with its own handler.
        /// Card packs and inventory expansion have their own result types, subscriptions go through
        /// OnBuySubscriptionResult, and the other real-money types go through OnBuyInAppResult.
        /// Inventory expansion again ignores OrderIndex and buys the item for the current expand
        /// count.
        /// </summary>
        void ProcessBuyWithType() {
            var param = ParamBuffer as Params;
            switch(param.data.ShopType) {
                case ShopPopup.TYPE.Cash:
                    var temp = DiamondStoreControl.DisplayList[(int)param.data.OrderIndex];
                    StoreControl.BuyDiamond(temp, string.Empty, this.OnBuyInAppResult);
                    break;
                case ShopPopup.TYPE.Gold:
                    var temp2 = RhythmPointStoreControl.DisplayList[(int)param.data.OrderIndex];
                    StoreControl.BuyGold(temp2, string.Empty, this.OnBuyInAppResult);
                    break;
                case ShopPopup.TYPE.Ticket:
                    var temp3 = HeadphoneStoreControl.DisplayList[(int)param.data.OrderIndex];
                    StoreControl.BuyHeadphone(temp3, string.Empty, this.OnBuyInAppResult);
                    break;
                case ShopPopup.TYPE.CardPack:
                    var temp4 = CardStoreControl.DisplayList[(int)param.data.OrderIndex];
                    StoreControl.BuyCardPack(temp4, this.OnBuyCardPackResult);
                    break;
                case ShopPopup.TYPE.InvenExpand:
                    var temp5 = CardInvenExpandStoreControl.Find(UserControl.CardInvenExpandCount);
                    StoreControl.BuyCardInvenExpand(temp5, this.OnBuyCardInvenExpandResult);
                    break;
                case ShopPopup.TYPE.MonthlyFree:
                    var temp6 = MonthlyFeeStoreControl.DisplayList[(int)param.data.OrderIndex];
                    StoreControl.BuySubscribe(temp6, string.Empty, this.OnBuySubscriptionResult);
                    break;
                case ShopPopup.TYPE.Package:
                    var temp7 = PackageStoreControl.DisplayList[(int)param.data.OrderIndex];
                    StoreControl.BuyBeginnerPackage(temp7, string.Empty, this.OnBuyInAppResult);
                    break;
            }
        }

        /// <summary>
        /// Runs client-side checks before a card pack or inventory expansion purchase and returns
        /// true to proceed. On a failed check it completes the loading indicator and opens the
        /// matching failure popup with no callback, and the caller then closes this popup. The
        /// other shop types pass unchecked.
        /// </summary>
        bool ExceptionBeforeBuy() {
            var param = ParamBuffer as Params;
            switch(param.data.ShopType) {
                case ShopPopup.TYPE.Cash:
                case ShopPopup.TYPE.Gold:
                case ShopPopup.TYPE.Ticket:
                    break;
                case ShopPopup.TYPE.CardPack:
                    var temp = CardStoreControl.DisplayList[(int)param.data.OrderIndex];
                    var addCount = temp.Quantity + temp.BonusQuantity;
                    // Example: with CardInvenMaxCount 100, 95 owned cards and a pack of 5 plus 1
                    // bonus, the total is 101 > 100, so the buy is refused for a full inventory.
                    if(UserControl.CardInvenMaxCount < InventoryControl.CardMap.Count + addCount) {
                        LoadingIndicator.Complete();
                        ViewControl.OpenBuyFailedByInvenFullPopup(null);
                        return false;
                    }
                    // Premium packs are paid in Diamond and normal packs in RhythmPoint, and each
                    // balance is compared with the pack price.
                    if(temp.PaymentType == ItemCategory.CARD_PACK_PREMIUM && UserControl.Diamond < temp.Price) {
                        LoadingIndicator.Complete();
                        ViewControl.OpenCashShortagePopup(null);
                        return false;
                    }
                    if(temp.PaymentType == ItemCategory.CARD_PACK_NORMAL && UserControl.RhythmPoint < temp.Price) {
                        LoadingIndicator.Complete();
                        ViewControl.OpenGoldShortagePopup(null);
                        return false;
                    }
                    break;
                case ShopPopup.TYPE.InvenExpand:
                    var temp2 = CardInvenExpandStoreControl.Find(UserControl.CardInvenExpandCount);
                    var addCount2 = temp2.Quantity + temp2.BonusQuantity;
                    // Example: with a cap of 200, a current max of 190 and an expansion adding 15,
                    // the total is 205 > 200, so the buy is refused.
                    if(UserControl.MaxCardInvenExpandCount < UserControl.CardInvenMaxCount + addCount2) {
						LoadingIndicator.Complete();
						ViewControl.OpenBuyFailedByMaxCardInvenExpandPopup(null);
                        return false;
                    }
                    if(temp2.PaymentType == ItemCategory.CARD_INVENTORY_EXPAND && UserControl.Diamond < temp2.Price) {
						LoadingIndicator.Complete();
						ViewControl.OpenCashShortagePopup(null);
                        return false;
                    }
                    break;
                case ShopPopup.TYPE.MonthlyFree:
                case ShopPopup.TYPE.Package:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Handles real-money store results and completes the loading indicator first. On Ok with a
        /// reward list, it queues the rewards in ProvideControl and shows them, then the success
        /// popup, and closes this popup last.
        /// </summary>
        void OnBuyInAppResult(StoreControl.IAP_RESULT result, List<ProvideControl.Data> list) {
            LoadingIndicator.Complete();
            switch(result) {
                case StoreControl.IAP_RESULT.Ok:
                    if(list != null) {
                        // Clearing first keeps rewards from an earlier grant out of this display.
                        ProvideControl.Clear();
                        ProvideControl.AddRewards(list, string.Empty);
                        var title = LocaleControl.GetString(60201001);
                        var message = LocaleControl.GetString(60202001);
                        var confirm = LocaleControl.GetString(60204001);
                        ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, title, message, confirm, null));
                        ProvideControl.Open(() => ViewControl.OpenBuySucceedPopup(() => { this.Close(); }), string.Empty);
                    } else {
                        ViewControl.OpenBuySucceedPopup(() => { this.Close(); });
                    }
                    break;
                case StoreControl.IAP_RESULT.Cancel:
                    ViewControl.OpenBuyFailedByCanceledPopup(() => { this.Close(); });
                    break;
                case StoreControl.IAP_RESULT.Fail:
                    ViewControl.OpenBuyFailedByIAPMarketPopup(() => { this.Close(); });
                    break;
                case StoreControl.IAP_RESULT.FailFromChannel:
                    ViewControl.OpenBuyFailedByIAPMarketPopup(() => { this.Close(); });
                    break;
                // Skip closes without any result popup.
                case StoreControl.IAP_RESULT.Skip:
                    this.Close();
                    break;
                // Already and AccountExpired don't call Close here; the expired-session dialog
                // logs out through its confirm callback.
                case StoreControl.IAP_RESULT.Already:
                    ViewControl.OpenRestartWithAlreadyPurchase();
                    break;
                case StoreControl.IAP_RESULT.AccountExpired:
                    ViewControl.OpenLoginSessionExpiredPopup(StoreControl.AccountExpiredCode,() => LoginControl.Logout(),
                    null);
                    break;
				default:
					ViewControl.OpenBuyFailedByExceptPopup(() => { this.Close(); });
					break;
            }
        }

        /// <summary>
        /// Follows the same pattern as OnBuyInAppResult for card packs, with a card-type reward
        /// display. Cash and gold shortages get their own popups, which close this popup when
        /// dismissed.
        /// </summary>
        void OnBuyCardPackResult(StoreControl.CARDPACK_RESULT result, List<ProvideControl.Data> list) {
            LoadingIndicator.Complete();
            switch(result) {
                case StoreControl.CARDPACK_RESULT.Ok:
                    if(list != null) {
                        ProvideControl.Clear();
                        ProvideControl.AddRewards(list, string.Empty);
                        var title = LocaleControl.GetString(120101001);
                        var message = LocaleControl.GetString(120102001);
                        var confirm = LocaleControl.GetString(120104001);
                        ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.Card, title, message, confirm, null));
                        ProvideControl.Open(() => ViewControl.OpenBuySucceedPopup(() => { this.Close(); }), string.Empty);
                    }
                    break;
                case StoreControl.CARDPACK_RESULT.CashShortage:
					ViewControl.OpenCashShortagePopup(() => Close());
                    break;
                case StoreControl.CARDPACK_RESULT.GoldShortage:
					ViewControl.OpenGoldShortagePopup(() => Close());
                    break;
                default:
                    ViewControl.OpenBuyFailedByExceptPopup(() => { this.Close(); });
                    break;
            }
        }

        /// <summary>
        /// Inventory expansion returns no reward list; any result other than Ok shows the generic
        /// failure popup.
        /// </summary>
        void OnBuyCardInvenExpandResult(StoreControl.CARDINVEN_RESULT result) {
            LoadingIndicator.Complete();
            switch(result) {
                case StoreControl.CARDINVEN_RESULT.Ok:
                    ViewControl.OpenBuySucceedPopup(() => { this.Close(); });
                    break;
                case StoreControl.CARDINVEN_RESULT.Except:
                default:
                    ViewControl.OpenBuyFailedByExceptPopup(() => { this.Close(); });
                    break;
            }
        }

        /// <summary>
        /// On Ok, re-activates the indicator and refreshes the subscription status before handing
        /// the result to OnBuyInAppResult, which completes the indicator and shows the rewards.
        /// Every other result goes straight to OnBuyInAppResult.
        /// </summary>
        void OnBuySubscriptionResult(StoreControl.IAP_RESULT result, List<ProvideControl.Data> list) {
            LoadingIndicator.Complete();
			switch(result)
			{
				case StoreControl.IAP_RESULT.Ok:
					LoadingIndicator.Active ();
					UserControl.GetSubscribeStatus(true, (r2) => 
						{
							switch(r2) {
								case UserControl.GET_SUBSCRIBE_STATUS_RESULT.Ok:
									this.OnBuyInAppResult(result, list);
									break;
								case UserControl.GET_SUBSCRIBE_STATUS_RESULT.Except:
                                    ViewControl.OpenBuyFailedByExceptPopup(() => { this.Close(); });
									break;
							}
						}); 
					break;
				default:
					this.OnBuyInAppResult(result, list);
					break;
			}
        }
    }
}
