/*
 * Shows the day's missions followed by two subscription reward slots in a horizontally dragged
 * panel, with a countdown to the next daily reset. OnBuild records the confirm time and builds one
 * slot per displayed mission plus two extra slots. Each slot is bound to view data by the two
 * Get...ViewData converters. Update runs the countdown; when the day rolls over it hides the
 * popup, shows a notice, refetches mission status and rebinds the slots. Clicks come back through
 * OnMissionClick, which opens a link, opens the subscription store or claims a reward depending on
 * the slot's state.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.popup
{
    /// <summary>
    /// デイリーミッションポップアップ
    /// </summary>
public class DailyMissionPopup : Popup
{
    /// <summary>
    /// ドラッグパネル
    /// </summary>
    public UIDraggablePanel DragPanel;

    /// <summary>
    /// エリア
    /// </summary>
    public Transform Area;

    /// <summary>
    /// オブジェクト親
    /// </summary>
    public Transform ObjectsContainer;

    /// <summary>
    /// 残り時間
    /// </summary>
    public UILabel RemainingTime;

    /// <summary>
    /// デイリーミッションオブジェクト
    /// </summary>
    public DailyMissionObject[] DailyMissionObjects;

    /// <summary>
    /// 更新中か
    /// </summary>
    private bool isUpdate;

    /// <summary>
    /// 終了時間
    /// </summary>
    private DateTime endTime;

    /// <summary>
    /// ドラッグパネル端の余白
    /// </summary>
    private float dragSpace = 69f;

    /// <summary>
    /// オブジェクトのサイズX
    /// </summary>
    private float objectSizeX = 240f;

    /// <summary>
    /// オブジェクトの総数
    /// </summary>
    private int totalObjectCount;

    /// <summary>
    /// ミッションオブジェクトの総数
    /// </summary>
    private int missionObjectCount;

    /// <summary>
    /// ビルド後に呼ばれます.
    /// </summary>
	override protected void OnBuild()
	{
		base.OnBuild();

        // The confirm time and the saved completed-mission list are updated once per opening,
        // before any slot is built from MissionControl.DisplayList.
        MissionControl.LastConfirmTime = TimeControl.CurrentTime;
        MissionControl.CompleteMissionListSaveForClient();

        this.isUpdate = false;
		// The reset moment is midnight after the current time's date. At 14:30 the end time is the
		// next 00:00, so the label starts at 00:09:30:00.
		this.endTime = TimeControl.CurrentTime.Date.AddDays(1);

        CreateObjects();
	}

    /// <summary>
    /// オブジェクトを生成します
    /// </summary>
    private void CreateObjects()
    {
        this.missionObjectCount = MissionControl.DisplayList.Count;
        // The two extra slots follow the missions. With 3 missions there are 5 slots.
        this.totalObjectCount = missionObjectCount + 2;

        Vector3 localScale = Area.localScale;
        // The drag area is sized to hold every slot plus a margin at both ends. With 5 slots the
        // width is 69*2 + 240*5 = 1338.
        localScale.x = dragSpace * 2 + objectSizeX * totalObjectCount;
        Area.localScale = localScale;

        this.DailyMissionObjects = new DailyMissionObject[totalObjectCount];

        for (int i = 0; i < totalObjectCount; i++) {
            // Each slot stays inactive while it is parented and placed. It is named by its index
            // so OnMissionClick can parse the index back from the clicked object.
            GameObject o = (GameObject)Instantiate(Resources.Load(Define.DailyMissionObject));
            o.SetActive(false);
            o.name = i.ToString();
            o.transform.parent = ObjectsContainer;
            o.transform.localScale = Vector3.one;
            // Slots sit side by side 240 apart. Slot 0 is at x 0 and slot 4 is at x 960.
            o.transform.localPosition = new Vector3(objectSizeX * i, 0f, 0f);
            o.transform.localRotation = Quaternion.identity;

            // The slot is registered for culling with the drag panel before it is activated.
            DragPanel.panel.AddCullingObject(o, true);
            o.SetActive(true);

            DailyMissionObject obj = o.GetComponent<DailyMissionObject>();
            DailyMissionObjects[i] = obj;
            UIButtonMessage btnMsg = obj.transform.GetComponent<UIButtonMessage>();
            btnMsg.target = this.gameObject;
            // Every slot's button sends OnMissionClick to this popup, with the clicked slot's
            // GameObject as the argument.
            btnMsg.functionName = "OnMissionClick";

            // Indices below the mission count map to DisplayList entries. The rest map to reward
            // ids 0 and 1 via index minus mission count, and are flagged with true.
            if (i < missionObjectCount) {
                obj.Refresh(GetDailyMissionViewData(MissionControl.DisplayList[i]), false);
            } else {
                obj.Refresh(GetSubscribeRewardViewData(SubscribeRewardControl.Find((short)(i - missionObjectCount))), true);
            }
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // The flag stops the rollover branch from running again while the notice and the refetch
        // are pending. Refresh's callback clears it.
        if (this.isUpdate) {
            return;
        }

        if (TimeControl.CurrentTime < this.endTime) {
            TimeSpan d = this.endTime - TimeControl.CurrentTime;
            // The fields are days, hours, minutes and seconds, two digits each. 9 h 30 min 5 s
            // left gives 00:09:30:05, and exactly midnight gives 01:00:00:00.
            string time = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", d.Days, d.Hours, d.Minutes, d.Seconds);
            this.RemainingTime.text = time;
        } else {
            this.isUpdate = true;
            this.RemainingTime.text = "00:00:00:00";
            // The next reset is computed now, so the countdown resumes toward the following
            // midnight once the refresh clears the flag.
            this.endTime = TimeControl.CurrentTime.Date.AddDays(1);

            Hide();

            // ポップアップ表示
            Params popupParams = new Params();
            popupParams.icon = LocaleControl.GetString(32011001);
            popupParams.title = LocaleControl.GetString(32012001);
            popupParams.message = LocaleControl.GetString(32023001);
            popupParams.btnOkText = LocaleControl.GetString(32014001);
            // The popup stays hidden until the notice is closed. Its callback then refetches
            // status and shows this popup again.
            Open("Popup_Notice_1Btn", popupParams, delegate (Popup pop, Popup.Result btn)
            {
                Refresh();
                Show();
            });
        }
    }

    /// <summary>
    /// 再取得
    /// </summary>
    private void Refresh()
    {
        LoadingIndicator.Active();
        MissionControl.GetMissionStatus(delegate(MissionControl.GET_MISSION_STATUS_RESULT result)
        {
            LoadingIndicator.Complete();
            // The flag is cleared on every result, so the countdown restarts even when the request
            // fails.
            this.isUpdate = false;

            // Only Ok rebinds the slots. Every other result goes to ApiExceptControl.Except.
            switch (result)
            {
            case MissionControl.GET_MISSION_STATUS_RESULT.Ok:
                RefreshObjects();
                break;
            case MissionControl.GET_MISSION_STATUS_RESULT.Except:
            default:
                ApiExceptControl.Except();
                break;
            }
        });
    }

    /// <summary>
    /// オブジェクトの更新
    /// </summary>
    private void RefreshObjects()
    {
        // Slots are rebound in place with the same index split as CreateObjects, using the mission
        // count stored when the slots were built. No slot is created or removed.
        int index = 0;
        foreach (DailyMissionObject obj in DailyMissionObjects)
        {
            if (index < missionObjectCount)
            {
                obj.Refresh(GetDailyMissionViewData(MissionControl.DisplayList[index]), false);
            }
            else
            {
                obj.Refresh(GetSubscribeRewardViewData(SubscribeRewardControl.Find((short)(index - missionObjectCount))), true);
            }

            index++;
        }
    }

    /// <summary>
    /// 対応ビュー用の形に変換
    /// </summary>
    /// <returns></returns>
    private DailyMissionObject.Params GetDailyMissionViewData(MissionControl.Data data)
    {
        // Null data returns default Params with nothing filled in.
        DailyMissionObject.Params viewData = new DailyMissionObject.Params();

        if (data != null) {
            MissionDailyControl.Data missionData = data.MissionData;

            viewData.type = DailyMissionObject.MISSION_TYPE.NORMAL;
            viewData.isLeagueRank = false;

            string title = missionData.Title;

            // League-rank missions show a target text and leave targetValue and currentValue
            // unset. All other types carry both values for progress. In both cases the title is
            // formatted with the comma-separated target as argument 0.
            switch (missionData.Type) {
                case MissionDailyType.ACHIEVE_DAILY_LEAGUE_RANK: {
                    viewData.isLeagueRank = true;
                    viewData.titleString = string.Format(title, missionData.TargetValue.ToCommaSeparatedString());
                    viewData.targetString = string.Format(LocaleControl.GetString(32043001), missionData.TargetValue.ToCommaSeparatedString());
                    break;
                }
                default: {
                    viewData.titleString = string.Format(title, missionData.TargetValue.ToCommaSeparatedString());
                    viewData.targetValue = missionData.TargetValue;
                    viewData.currentValue = data.Value;
                    break;
                }
            }

            // Reward quantity and icon path are set only when the mission has an item.
            if (missionData.Item != null) {
                viewData.rewardQuantity = missionData.Item.Quantity.Value;
                viewData.rewardDownloadPath = missionData.Item.IconDownloadPath;
            }

            // The view state is a direct numeric cast of the mission's state.
            viewData.state = (DailyMissionObject.MISSION_STATE)data.State;
            if (missionData.Item != null) {
                viewData.iconType = (DailyMissionObject.ICON_TYPE)missionData.Item.IconType.Value;
            }
            viewData.isButtonActive =
                ((viewData.state == DailyMissionObject.MISSION_STATE.Clear) ? true :
                    ((viewData.state == DailyMissionObject.MISSION_STATE.Complete) ? false :
                        ((missionData.Uri == null || missionData.Uri.Host == "null") ? false : true)));
        }

        return viewData;
    }

    /// <summary>
    /// 対応ビュー用の形に変換
    /// </summary>
    /// <returns></returns>
    private DailyMissionObject.Params GetSubscribeRewardViewData(SubscribeRewardControl.Data data)
    {
        DailyMissionObject.Params viewData = new DailyMissionObject.Params();

        // Null data still yields a target of 1.
        viewData.targetValue = 1;

        if (data != null) {
            SubscribeType type = data.SubscribeType;
            // A subscription type other than SPECIAL or SUPER keeps the default mission type.
            if (type == SubscribeType.SPECIAL) {
                viewData.type = DailyMissionObject.MISSION_TYPE.SPECIAL;
            } else if (type == SubscribeType.SUPER) {
                viewData.type = DailyMissionObject.MISSION_TYPE.SUPER;
            }

            // The slot is locked when the user holds no subscription of this type. The lock text
            // is shown only then, and progress reads 0 of 1 when locked and 1 of 1 otherwise.
            Boolean isLock = UserControl.FindSubscribe(type) == null;
            viewData.lockString = isLock ? data.LockText : string.Empty;
            viewData.titleString = data.Title;
            viewData.targetValue = 1;
            viewData.currentValue = isLock ? 0 : 1;
            viewData.isLeagueRank = false;

            if (data.Item != null) {
                viewData.rewardQuantity = data.Item.Quantity.Value;
                viewData.rewardDownloadPath = data.Item.IconDownloadPath;
            }

            long currentDay = TimeControl.CurrentDay;
            // A subscribed user sees Clear when IsUpdateDailySubscribeReward is true for the
            // current day, and Complete otherwise.
            viewData.state = (isLock ? DailyMissionObject.MISSION_STATE.Lock :
                ((UserControl.IsUpdateDailySubscribeReward(type, currentDay)) ? DailyMissionObject.MISSION_STATE.Clear : DailyMissionObject.MISSION_STATE.Complete));
            if (data.Item != null) {
                viewData.iconType = (DailyMissionObject.ICON_TYPE)data.Item.IconType.Value;
            }
            // Only Complete disables the button, so Lock and Clear slots react to clicks.
            viewData.isButtonActive = (viewData.state == DailyMissionObject.MISSION_STATE.Complete) ? false : true;
        }

        return viewData;
    }

    /// <summary>
    /// ミッションをクリック
    /// </summary>
    /// <param name="go"></param>
    private void OnMissionClick(GameObject go)
    {
        // The select sound plays on every click, whatever the slot's state.
        SoundFx.Play(AssetControl.SOUND_SELECT);

        // The index comes from the name given to the slot in CreateObjects.
        int index = int.Parse(go.name);
        // Only InProgress, Lock and Clear states react to a click; any other state just plays the
        // sound.
        if (DailyMissionObjects[index].MissionState == DailyMissionObject.MISSION_STATE.InProgress)
        {
            // 対象へいく
            Close();
            // Only reached for mission slots, because reward slots are never built in the InProgress
            // state and so never index DisplayList out of range.
            UriExecuteControl.OpenUri(MissionControl.DisplayList[index].Uri, null);
        }
        else if (DailyMissionObjects[index].MissionState == DailyMissionObject.MISSION_STATE.Lock)
        {
            // サブスクストアを開く
            Uri uri = new Uri("ss://store?type=SubscribeStoreData");
            // The popup is closed before the store link is opened.
            Close();
            UriExecuteControl.OpenUri(uri, null);
        }
        else if (DailyMissionObjects[index].MissionState == DailyMissionObject.MISSION_STATE.Clear)
        {
            // 報酬を貰う
            GetReward(index);
        }
    }

    /// <summary>
    /// 報酬を受け取る
    /// </summary>
    /// <param name="index"></param>
    private void GetReward(int index)
    {
        // The popup stays hidden during the request. It is shown again only after the OK and
        // TimeoutMission results. The NonexistentMission branch and the error branches do not call
        // Show here.
        Hide();

        if (index < missionObjectCount) {
            LoadingIndicator.Active();
            // The claimed mission is the DisplayList entry at the slot's index, passed as the last
            // argument.
            MissionControl.GetMissionReward(
                (MissionControl.GET_MISSION_REWARD_RESULT result, List<ProvideControl.Data> list) =>
                {
                    LoadingIndicator.Complete();

                    switch (result) {
                    case MissionControl.GET_MISSION_REWARD_RESULT.OK:
                        // ProvideControl is cleared and then filled with the rewards and the
                        // display params, and Open is called only after that.
                        ProvideControl.Clear();
                        ProvideControl.AddRewards(list);

                        // ミッション完了の表示
                        string title = LocaleControl.GetString(32011001);
                        string message = LocaleControl.GetString(32012001);
                        string buttonText = LocaleControl.GetString(32014001);
                        ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, title, message, buttonText));

                        ProvideControl.Open(() =>
                        {
                            // After the reward screen closes, the popup reappears with rebound
                            // slots and the completed list is saved again.
                            this.Show();
                            RefreshObjects();
                            MissionControl.CompleteMissionListSaveForClient();
                        });

                        break;

                    case MissionControl.GET_MISSION_REWARD_RESULT.TimeoutMission:
                        // ポップアップ表示
                        Popup.Params popupParams = new Popup.Params();
                        popupParams.icon = LocaleControl.GetString(32011001);
                        popupParams.title = LocaleControl.GetString(32012001);
                        popupParams.message = LocaleControl.GetString(32023002);
                        popupParams.btnOkText = LocaleControl.GetString(32014001);
                        Popup.Open("Popup_Notice_1Btn", popupParams, delegate (Popup pop, Popup.Result btn)
                        {
                            this.Show();
                        });
                        break;

                    case MissionControl.GET_MISSION_REWARD_RESULT.NonexistentMission:
                        ViewControl.OpenNonexistentMissionPopup();
                        break;

                    default:
                        ApiExceptControl.Except();
                        break;
                    }
                }, MissionControl.DisplayList[index]);
        } else {
            SubscribeType type;
            // The first slot after the missions is claimed as SPECIAL and the second as SUPER.
            // This matches the reward ids 0 and 1 that CreateObjects used for those slots.
            if (index == this.missionObjectCount) {
                type = SubscribeType.SPECIAL;
            } else {
                type = SubscribeType.SUPER;
            }

            LoadingIndicator.Active();
            // This follows the same indicator and reward-screen flow as the mission branch, with
            // the subscription type as the request argument.
            UserControl.AffectDailySubscribeEffect(type, (UserControl.AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT result, List<ProvideControl.Data> list) =>
                {
                    LoadingIndicator.Complete();

                    switch (result) {
                    case UserControl.AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Ok:
                        ProvideControl.Clear();
                        ProvideControl.AddRewards(list);

                        // ミッション完了の表示
                        string title = LocaleControl.GetString(32011001);
                        string message = LocaleControl.GetString(32012001);
                        string buttonText = LocaleControl.GetString(32014001);
                        ProvideControl.AddParams(new ProvideControl.Params(ProvideControl.TYPE.All, title, message, buttonText));

                        ProvideControl.Open(() =>
                        {
                            this.Show();
                            RefreshObjects();
                            MissionControl.CompleteMissionListSaveForClient();
                        });

                        break;

                    // Invalid and Expire open their own popups. NotLogin, Except and any other
                    // result go to ApiExceptControl.Except.
                    case UserControl.AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Invalid:
                        ViewControl.OpenInvalidSubscribePopup();
                        break;

                    case UserControl.AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Expire:
                        ViewControl.OpenExpireSubscribePopup();
                        break;

                    case UserControl.AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.NotLogin:
                    case UserControl.AFFECT_DAILY_SUBSCRIBE_EFFECT_RESULT.Except:
                    default:
                        ApiExceptControl.Except();
                        break;
                    }
                });
        }
    }
}
}
