/*
 * Drives one day cell of an attendance calendar: its visibility, day label, reward icon and count,
 * optional event badge, receive button and check mark. A caller runs Initialize once to hide every
 * part, then Reset with a Params to lay the cell out, and Refresh later to change only the mask.
 * Reset applies the slot state first, then the reward, then an event badge when one is set, and
 * the mask last. Check animations record themselves in effectPlayed, and Update acts once when the
 * playing animation ends.
 */
using UnityEngine;
using System;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.popup;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.client.model.type;

namespace com.quaretra.superstar.app.view
{

public class CalendarObject : View
{
    /// <summary>
    /// Carries everything Reset needs for one cell; Dispose sets state to Disable, mask to
    /// NoneAddon, item to null and eventType to NONE.
    /// </summary>
    public class Params : IDisposable
    {
        public string               labelDay;
        public UnitState            state;
        public MaskState            mask;

        public PackageItem          item;
        public AttendanceEventType  eventType;
        public short                birthDay;

        public void Dispose()
        {
            labelDay    = null;
            state       = UnitState.Disable;
            mask        = MaskState.NoneAddon;
            item        = null;
            eventType   = AttendanceEventType.NONE;
            birthDay    = 0;
        }
    }

    /// <summary>
    /// Chooses how much of the cell is shown; SetSlotState maps each value to the parts it turns
    /// on.
    /// </summary>
    public enum UnitState
    {
        Disable = 0,
        VisibleDayHalf,
        VisibleDayFull,
        VisibleOnlyRwd,
    }

    /// <summary>
    /// Chooses what appears over the cell, such as the receive button and the check mark;
    /// SetMaskState maps each value.
    /// </summary>
    public enum MaskState
    {
        NoneAddon = 0,
        NonePast,
        NoneFuture,
        FocusToday,
        CheckDaily,
        ChangedCons,
    }

    private const int mulFactorOnDoubleEvt = 2;

    public Transform        LineBox;
    public UIDynamicSprite  BoxBG;

    public UILabel          DayLabel;

    public UICache          RewardBox;
    public UITexture        RewardTex;
    public UICache          RewardCardBox;
    public UILabel          RewardCashNum;
    public UILabel          RewardCardNum;

    public UICache          CheckBox;
    public UIDynamicSprite  CheckBG;
    public Animation        CheckEffect;

    public UIButtonMessage  ButtonReceive;
    public UIButtonColor    ButtonReceiveColor;
    /// <summary>
    /// Set only when SetEventState creates a badge and null until then, so each use in SetMaskState
    /// checks it first.
    /// </summary>
    private CalendarEventBadge EventBadge;

    /// <summary>
    /// Records which check animation was last started, so Update knows what to do once it stops
    /// playing.
    /// </summary>
    private enum AnimState
    {
        None = 0,
        Daily = 1,
        Consecutive = 2,
    }
    private AnimState effectPlayed = AnimState.None;

    private static readonly Color colorCheckDaily = SSColor.Convert(232, 6, 128, 210);

    private static readonly Color colorEvtTxtDouble   = Color.white;
    private static readonly Color colorEvtTxtSurprise = SSColor.Convert(70, 70, 70, 255);
    private static readonly Color colorEvtTxtPremium  = SSColor.Convert(255, 255, 0, 255);

    private static readonly Color colorEvtBGDouble    = SSColor.Convert(228, 0, 127, 255);
    private static readonly Color colorEvtBGSurprise  = Color.green;
    private static readonly Color colorEvtBGPremium   = SSColor.Convert(68, 30, 210, 255);

    private static readonly Color colorCashNumDefault = SSColor.Convert(255, 220, 156, 255);
    private static readonly Color colorCardNumDefault = Color.white;

    private static readonly int fontSizeEvtDouble   = 28;
    private static readonly int fontSizeEvtSurprise = 28;
    private static readonly int fontSizeEvtPremium  = 15;

    private static readonly int spacingXEvtDouble   = -1;
    private static readonly int spacingXEvtSurprise = -1;
    private static readonly int spacingXEvtPremium  =  0;

    /// <summary>
    /// Birthday rewards get a wider and taller texture (200 by 156) than the default 142 by 150.
    /// </summary>
    private static readonly Vector3 scaleRewardDefault = new Vector3(142f, 150f, 0f);
    private static readonly Vector3 scaleRewardBirth   = new Vector3(200f, 156f, 0f);

    /// <summary>
    /// Hides the cell and each optional part and resets both count colors, so later states only
    /// need to turn on what they use. BoxBG is touched only when LineBox is set.
    /// </summary>
    public void Initialize()
    {
        gameObject.SetActive(false);

        if(LineBox != null) {
            LineBox.gameObject.SetActive(false);
            BoxBG.gameObject.SetActive(false);
        }
        RewardBox.gameObject.SetActive(false);
        RewardCardBox.gameObject.SetActive(false);
        RewardCashNum.gameObject.SetActive(false);
        RewardCardNum.gameObject.SetActive(false);
        CheckBox.gameObject.SetActive(false);
        CheckEffect.gameObject.SetActive(false);
        // Stopping the clip makes isPlaying false, so Update does not wait on an animation left
        // over from earlier use.
        CheckEffect.Stop();
        ButtonReceive.gameObject.SetActive(false);

        RewardCardNum.color = colorCardNumDefault;
        RewardCashNum.color = colorCashNumDefault;
    }

    public void Reset(Params p)
    {
        DayLabel.text = p.labelDay;

        SetSlotState(p.state);
        InitRewardWithItem(p);

        // For NONE no badge is created.
        if(p.eventType != AttendanceEventType.NONE) {
            SetEventState(p.eventType);
        }

        // The mask comes last because NonePast reads whether SetSlotState left the day label
        // active.
        SetMaskState(p.mask);
    }

    /// <summary>
    /// Only the mask changes; the day label, reward and badge stay as Reset left them.
    /// </summary>
    public void Refresh(Params p) 
    {
        SetMaskState(p.mask);
    }


    /// <summary>
    /// With no item the reward parts stay as Initialize left them. Otherwise the item's texture is
    /// shown at the default scale, and its icon type decides the rest: NORMAL shows the cash count,
    /// CARD the card frame and card count, BIRTH_DAY enlarges the texture, and CARD_PACK or
    /// GIFT_BOX show the texture alone.
    /// </summary>
    private void InitRewardWithItem(Params p)
    {
        var item = p.item;

        if(item != null)
        {
            int num = item.Quantity.Value;
            IconType it = (IconType)item.IconType.Value;

            RewardBox.gameObject.SetActive(true);
            RewardTex.gameObject.SetActive(true);
            RewardTex.SetTexture(item.IconDownloadPath);
            RewardTex.gameObject.transform.localScale = scaleRewardDefault;

            switch(it)
            {
            case IconType.NORMAL:
                RewardCashNum.gameObject.SetActive(true);
                RewardCashNum.text = num.ToCommaSeparatedString();
                break;

            case IconType.CARD:
                RewardCardBox.gameObject.SetActive(true);
                RewardCardNum.gameObject.SetActive(true);
                RewardCardNum.text = num.ToCommaSeparatedString();
                break;

            case IconType.CARD_PACK:
                break;

            case IconType.GIFT_BOX:
                break;

            case IconType.BIRTH_DAY:
                RewardTex.gameObject.transform.localScale = scaleRewardBirth;
                break;
            }
        }
    }

    /// <summary>
    /// Apart from VisibleOnlyRwd hiding the day label, each state only switches parts on, so it
    /// relies on Initialize having hidden them first. Disable deactivates the whole cell.
    /// </summary>
    private void SetSlotState(UnitState state)
    {
        switch(state)
        {
        case UnitState.Disable:
            gameObject.SetActive(false);
            break;

        case UnitState.VisibleDayHalf:
            gameObject.SetActive(true);
            DayLabel.gameObject.SetActive(true);
            break;

        case UnitState.VisibleDayFull:
            gameObject.SetActive(true);
            if(LineBox != null) {
                LineBox.gameObject.SetActive(true);
                BoxBG.gameObject.SetActive(true);
            }
            DayLabel.gameObject.SetActive(true);
            break;

        case UnitState.VisibleOnlyRwd:
            gameObject.SetActive(true);
            DayLabel.gameObject.SetActive(false);
            break;
        }
    }

    private void SetMaskState(MaskState state)
    {
        switch(state)
        {
        // A cell with nothing to add hides the receive button and stops and hides the badge
        // sparkle.
        case MaskState.NoneAddon:
            ButtonReceive.gameObject.SetActive(false);
            if(EventBadge != null) {
                EventBadge.StopSparkleBadge(true);
            }
            break;

        case MaskState.NonePast:
            // A past day offers the receive button only when its day label is active, so a
            // VisibleOnlyRwd cell never shows it here.
            if(DayLabel.gameObject.activeSelf) {
                ButtonReceive.gameObject.SetActive(true);
            }
            break;

        case MaskState.NoneFuture:
            ButtonReceive.gameObject.SetActive(false);
            break;

        case MaskState.FocusToday:
            ButtonReceive.gameObject.SetActive(true);
            break;

        // Shows the check mark in its fixed color and stops the sparkle while leaving the badge
        // visible.
        case MaskState.CheckDaily:
            ButtonReceive.gameObject.SetActive(false);
            CheckBox.gameObject.SetActive(true);
            CheckBG.color = colorCheckDaily;
            if(EventBadge != null) {
                EventBadge.StopSparkleBadge(false);
            }
            break;

        // The check color changes to colorCheckDaily only later, when Update sees the change
        // animation end.
        case MaskState.ChangedCons:
            ButtonReceive.gameObject.SetActive(false);
            CheckBox.gameObject.SetActive(true);
            PlayConsEffect();
            if(EventBadge != null) {
                EventBadge.StopSparkleBadge(false);
            }
            break;
        }
    }

    /// <summary>
    /// Loads and instantiates the badge prefab as a child of this cell, then resets its local
    /// scale, position and rotation so it sits on the cell's origin at unit size. The object stays
    /// inactive while it is set up and is activated just before Refresh. A type with no case below
    /// refreshes the badge with default Params: zero colors, zero spacing, null text and zero
    /// scale.
    /// </summary>
    private void SetEventState(AttendanceEventType type)
    {
        // ATTACH EVT BADGE
        var go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Attendance/EventBadge"));
        go.SetActive(false);
        go.name = "eventBadge";
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        this.EventBadge = go.GetComponent<CalendarEventBadge>();

        var p = new CalendarEventBadge.Params();

        switch(type)
        {
        case AttendanceEventType.DOUBLE:
            p.colorEvtBG         = colorEvtBGDouble;
            p.spacingXEventName  = spacingXEvtDouble;
            p.textEventName      = LocaleControl.GetString(31013003);
            p.colorEvtName       = colorEvtTxtDouble;
            p.scaleEventName     = new Vector3(1f, 1f, 1f);

            RewardCashNum.color  = colorCashNumDefault;
            RewardCardNum.color  = colorCardNumDefault;
            break;

        case AttendanceEventType.DOUBLE_FOR_SUBSCRIBE:
            p.colorEvtBG         = colorEvtBGPremium;
            p.spacingXEventName  = spacingXEvtPremium;
            p.textEventName      = LocaleControl.GetString(31013004);
            p.colorEvtName       = colorEvtTxtPremium;
            p.scaleEventName     = new Vector3(0.54f, 0.54f, 1f);

            // For a subscribe event the card count takes the premium badge color only for special
            // or super users; otherwise the count colors stay as they were.
            if(UserControl.IsSpecial || UserControl.IsSuper)
            {
                RewardCashNum.color = colorCashNumDefault;
                RewardCardNum.color = colorEvtBGPremium;
            }
            break;

        case AttendanceEventType.SURPRISE:
            p.colorEvtBG         = colorEvtBGSurprise;
            p.spacingXEventName  = spacingXEvtSurprise;
            p.textEventName      = LocaleControl.GetString(31013005);
            p.colorEvtName       = colorEvtTxtSurprise;
            p.scaleEventName     = new Vector3(1f, 1f, 1f);

            RewardCashNum.color  = colorCashNumDefault;
            RewardCardNum.color  = colorEvtBGSurprise;
            break;
        }

        go.SetActive(true);
        EventBadge.Refresh(p);
    }

    /// <summary>
    /// Marks Daily so that, once the clip ends, Update asks the attendance popup to refresh the
    /// calendar.
    /// </summary>
    public void PlayCheckEffect()
    {
        effectPlayed = AnimState.Daily;
        CheckEffect.gameObject.SetActive(true);
        CheckEffect.Play("checkEffectDaily");
    }

    /// <summary>
    /// Also started from SetMaskState for ChangedCons; Update applies the daily check color when it
    /// ends.
    /// </summary>
    public void PlayConsEffect()
    {
        CheckEffect.gameObject.SetActive(true);
        CheckEffect.Play("checkEffectChange");
        effectPlayed = AnimState.Consecutive;
    }

    /// <summary>
    /// Runs every frame; while no clip plays it acts on effectPlayed and then clears it, so each
    /// played effect triggers its follow-up once. Example: after PlayCheckEffect, isPlaying stays
    /// true for the clip's length; on the first frame after it ends NeedToRefreshCalendar becomes
    /// true and effectPlayed returns to None.
    /// </summary>
    public void Update()
    {
        if(!CheckEffect.isPlaying)
        {
            if(effectPlayed == AnimState.Daily) {
                AttendancePopup.NeedToRefreshCalendar = true;
            }
            else if(effectPlayed == AnimState.Consecutive) {
                CheckBG.color = colorCheckDaily;
            }
            effectPlayed = AnimState.None;
        }
    }
}

}
