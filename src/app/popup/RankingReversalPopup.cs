/*
 * Shows the player's ranking entry next to a higher-ranked one, then unlocks the OK, back and
 * share buttons once the body animation ends. OnBuild fills both RankingObjects, sets the share
 * buttons' visibility from PluginBridge.isOpe(), disables them and queues AnimTask. The share
 * handlers send the selected music's group name and title, plus the higher-ranked nickname, to
 * PluginBridge.
 */
using System.Collections;
using System.Collections.Generic;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using sdkplugin;
using UnityEngine;

namespace com.quaretra.superstar.app.popup
{
  public class RankingReversalPopup : Popup
  {
    public new class Params : Popup.Params
    {
      public RankingObject.Params myRankingParams;
      public RankingObject.Params highRankingParams;
    }

    public UICache Body;
    public RankingObject MyRanking;
    public RankingObject HighRanking;

    public SimpleButton BtnWechat;
    public SimpleButton BtnFriends;

    protected override void OnBuild()
    {
      var param = (Params)ParamBuffer;

      MyRanking.Refresh(param.myRankingParams, RankingObject.BOX_TYPE.None);
      HighRanking.Refresh(param.highRankingParams, RankingObject.BOX_TYPE.None);

      // The share buttons are shown only when isOpe() returns false; either way they start
      // disabled, and AnimTask enables them.
      if (!PluginBridge.isOpe())
      {
        BtnWechat.gameObject.SetActive(true);
        BtnFriends.gameObject.SetActive(true);
      }
      else
      {
        BtnWechat.gameObject.SetActive(false);
        BtnFriends.gameObject.SetActive(false);
      }

      BtnWechat.IsEnable = false;
      BtnFriends.IsEnable = false;

      CoroutineTaskManager.AddTask(AnimTask());
    }

    #region Animation
    IEnumerator AnimTask()
    {
      WaitForEndOfFrame wfef = new WaitForEndOfFrame();
      BtnOkAsCommon.IsEnable = false;
      ParamBuffer.backBtnLock = true;

      // The do-while yields at least one frame before reading isPlaying, so the buttons stay
      // locked for a frame even when Body is not animating.
      do
      {
        yield return wfef;
      }
      while (Body.animation.isPlaying);

      BtnOkAsCommon.IsEnable = true;
      ParamBuffer.backBtnLock = false;

      BtnWechat.IsEnable = true;
      BtnFriends.IsEnable = true;
    }

    #endregion Animation
    void OnWeChat()
    {
      SoundFx.Play(AssetControl.SOUND_SELECT);
      ToShare(PluginBridge.SHARE_TYPE.Wechat);
    }

    void OnFriends()
    {
      SoundFx.Play(AssetControl.SOUND_SELECT);
      ToShare(PluginBridge.SHARE_TYPE.Moment);
    }

    void ToShare(PluginBridge.SHARE_TYPE type)
    {
      // The list is positional: group name, music name, then the higher-ranked player's nickname,
      // handed to the Reversal share page in that order.
      var shareMap = new List<string>();
      var _param = (Params)ParamBuffer;

      shareMap.Add(GameControl.SelectedMusic.DisplayGroupName);
      shareMap.Add(GameControl.SelectedMusic.MusicName);
      shareMap.Add(_param.highRankingParams.nickname);

      PluginBridge.ToShare(type, PluginBridge.SHARE_PAGE.Reversal, shareMap);

    }

  }
}
