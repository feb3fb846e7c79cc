/*
 * Builds a purchase confirmation: it moves MessageBase to messageHeight, copies the item fields
 * into a ShopBuyItemObject.Params to refresh Item, and in special mode swaps the OK and Cancel
 * buttons for three labelled buttons. Each of those buttons fills Result and closes the popup;
 * AllocResultType supplies that Result subclass for the RetBuffer casts. OnRecommendDescription
 * hides the popup while the description callback runs and passes it a continuation that shows the
 * popup again.
 */
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using UnityEngine;

namespace com.quaretra.superstar.app.popup
{
  public class ShopBuyPopup : Popup
  {
    public new class Params : Popup.Params
    {
      public int messageHeight;
	  public TexturePath itemPath;
	  public bool isPriceMax;
	  public string price;
	  public bool isCardPack;
	  public bool isNormal;
      public int packIndex;
      /// <summary>
      /// Receives a continuation to call when the description is done; when null, the item shows no
      /// description.
      /// </summary>
      public System.Action<System.Action> descriptionCallback;
	  public bool isFirstPurchase;
      public bool special;
      public string messageText;
      public string otherText;
      public string closeText;
    }

    public new class Result : Popup.Result
    {
      public bool isMessagePurchase;
    }
	 
	public UICache BodyBase;
    public Vector3 BodyPosition;
	public ShopBuyItemObject Item;

    public UICache messageBtn;
    public UICache otherBtn;
    public UICache closeBtn;

    public UILabel messageLabel;
    public UILabel otherLabel;
    public UILabel closeLabel;

    protected override void OnBuild()
    {
      var param = (Params)ParamBuffer;

      var pos = MessageBase.transform.localPosition;
      pos.y = param.messageHeight;
      MessageBase.transform.localPosition = pos;

      var itemParam = new ShopBuyItemObject.Params();
	  itemParam.itemPath = param.itemPath;
      itemParam.isCardPack = param.isCardPack;
      itemParam.isNormal = param.isNormal;
      itemParam.packIndex = param.packIndex;
      itemParam.price = param.price;
      itemParam.isPriceMax = param.isPriceMax;
      itemParam.isDescription = param.descriptionCallback != null ? true : false;
	  itemParam.isFirstPurchase = param.isFirstPurchase;
	  Item.Refresh(itemParam);

      var result = (Result)RetBuffer;
      // Defaults to false so that, among the shown handlers, only OnMessagePurchase sets it to
      // true.
      result.isMessagePurchase = false;

      if (param.special)
      {
        this.BtnCancelVisible = false;
        this.BtnOkVisible = false;

        messageBtn.gameObject.SetActive(true);
        messageLabel.text = param.messageText;

        otherBtn.gameObject.SetActive(true);
        otherLabel.text = param.otherText;

        closeBtn.gameObject.SetActive(true);
        closeLabel.text = param.closeText;
      }  

    }

    protected override void OnClose()
    {
      Destroy(Item);
    }

    void OnRecommendDescription()
    {
      var param = (Params)ParamBuffer;
      if (param.descriptionCallback != null)
      {
        Hide();   //잠시 숨기기
        // The callback owns re-showing: the popup reappears only when the callback invokes the
        // continuation.
        param.descriptionCallback(() =>
        {
          Show();   //다시 보여주기.
        });
      }
    }

    /// <summary>
    /// The three special buttons all report isUserAction false. isOk separates the two purchase
    /// choices from closing, and isMessagePurchase separates the message purchase from the other
    /// one.
    /// </summary>
    public void OnMessagePurchase()
    {
      var result = (Result)RetBuffer;
      result.isOk = true;
      result.isUserAction = false;
      result.isMessagePurchase = true;
      this.Close();
    }

    public void OnOtherPurchase()
    {
      var result = (Result)RetBuffer;
      result.isOk = true;
      result.isUserAction = false;
      result.isMessagePurchase = false;
      this.Close();
    }

    public void OnClosePurchase()
    {
      var result = (Result)RetBuffer;
      result.isOk = false;
      result.isUserAction = false;
      result.isMessagePurchase = false;
      this.Close();
    }

	/// <summary>
	/// Supplies the subclass instance that OnBuild and the button handlers cast RetBuffer to.
	/// </summary>
	protected override Popup.Result AllocResultType()
	{
		return new Result();
	}	
  }
}
