/*
 * Displays one reward as a "+N" label, choosing the cash, gold or ticket panel from the reward
 * type, and for gold choosing a bonus animation clip by GOLD_STATE. The gold figure counts up in a
 * second phase: Update watches the GoldAnim.IsStart flag, clears it and queues GoldAnimTask, which
 * moves the text from gold to totalGold over TotalRhythmPointAnimTime and then enables OK.
 * OnDestroy sets IsDestroy, which the task's cancel signal reads so that it stops touching a
 * destroyed popup.
 */
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using com.quaretra.superstar.app.view.user;
using System.Collections;
using UnityEngine;

namespace com.quaretra.superstar.app.popup
{
  public class RewardPopup : Popup
  {
    public new class Params : Popup.Params
    {
      public ProvideControl.TYPE reward;
      public int cash;
      public GOLD_STATE goldState;
      public int gold;
      public int totalGold;
      public string subscribeHeader;
      public int subscribeBonus;
      public int level;
      public string levelHeader;
      public int levelBonus;
      public int gem;
      public int ticket;
    }

    public enum GOLD_STATE
    {
      None,
      Subscribe,
      Level,
      All
    }


    public UICache Cash;
    public UILabel CashText;

    public UICache Gold;
    public UILabel GoldText;
    public GoldAnim GoldAnim;
    public UICache GoldSubscribeBonusBase;
    public UILabel GoldSubscribeBonusHeader;
    public UILabel GoldSubscribeBonusText;
    public UICache GoldLevelBonusBase;
    public UILabel GoldLevelBonus;
    public UILabel GoldLevelBonusHeader;
    public UILabel GoldLevelBonusText;

    public UICache Ticket;
    public UILabel TicketText;

    public UICache Halo;
    public View Particle;

    /// <summary>
    /// Seconds the gold count-up takes; OnBuild raises it to 1.3 for GOLD_STATE.All.
    /// </summary>
    public float TotalRhythmPointAnimTime = 0.7f;

    public AnimationClip GoldRewardAnim;
    public AnimationClip GoldSubscribeBonusAnim;
    public AnimationClip GoldLevelBonusAnim;
    public AnimationClip GoldAllBonusAnim;

    /// <summary>
    /// Set by OnDestroy and read through the cancel signal given to GoldAnimTask.
    /// </summary>
    bool IsDestroy = false;


    protected override void OnBuild()
    {
      var param = (Params)ParamBuffer;

      // All three panels start hidden so that only the one matching param.reward is shown.
      Ticket.gameObject.SetActive(false);
      Cash.gameObject.SetActive(false);
      Gold.gameObject.SetActive(false);

      switch (param.reward)
      {
        case ProvideControl.TYPE.Cash:
          Cash.gameObject.SetActive(true);
          CashText.text = string.Format("+{0}", param.cash.ToCommaSeparatedString());
          CashText.color = SSColor.RGB_246_210_141;
          break;
        case ProvideControl.TYPE.Gold:
          Gold.gameObject.SetActive(true);

          GoldSubscribeBonusBase.gameObject.SetActive(false);
          GoldLevelBonusBase.gameObject.SetActive(false);

		  // Every bonus state disables OK here, and it is re-enabled only at the end of
		  // GoldAnimTask, so the player waits out the count-up. GOLD_STATE.None keeps the default
		  // clip and leaves OK as it is.
		  switch (param.goldState)
		  {
			  case GOLD_STATE.None:
				Gold.AnimationPlayAndShow(true, true);
			  break;
			  case GOLD_STATE.Subscribe:
			    Gold.ChangeAnimByClip(GoldSubscribeBonusAnim);
				Gold.AnimationPlayAndShow(true, true);
				UpdateSubscribe();
				BtnOkAsCommon.IsEnable = false;
			  break;
			  case GOLD_STATE.Level:
				Gold.ChangeAnimByClip(GoldLevelBonusAnim);
				Gold.AnimationPlayAndShow(true, true);
				UpdateLevel();
				BtnOkAsCommon.IsEnable = false;
			  break;
			  case GOLD_STATE.All:
				Gold.ChangeAnimByClip(GoldAllBonusAnim);
				Gold.AnimationPlayAndShow(true, true);
				UpdateSubscribe();
				UpdateLevel();

				TotalRhythmPointAnimTime = 1.3f;

				BtnOkAsCommon.IsEnable = false;
			  break;
		  }

          // Starts at the base gold; GoldAnimTask later counts this label up to totalGold.
          GoldText.text = string.Format("+{0}", param.gold.ToCommaSeparatedString());
          GoldText.color = SSColor.RGB_246_210_141;
          break;
        case ProvideControl.TYPE.Ticket:
          Ticket.gameObject.SetActive(true);
          TicketText.text = string.Format("+{0}", param.ticket.ToCommaSeparatedString());
          TicketText.color = SSColor.RGB_246_210_141;
          break;
      }

      Halo.animation.ForcePlay(true);
    }

    void UpdateSubscribe()
    {
      Params param = (Params)ParamBuffer;

      GoldSubscribeBonusHeader.text = param.subscribeHeader;
      GoldSubscribeBonusText.text = string.Format("x{0}", param.subscribeBonus.ToCommaSeparatedString());
    }

    void UpdateLevel()
    {
      Params param = (Params)ParamBuffer;

      GoldLevelBonus.text = param.level.ToString();
      GoldLevelBonusHeader.text = param.levelHeader;
      GoldLevelBonusText.text = string.Format("+ {0}", param.levelBonus.ToCommaSeparatedString());

      // Places the header 9 units right of the level label's end: a label at x=100 with
      // relativeSize.x=20 puts the header at x=129.
      Vector3 levelPos = GoldLevelBonus.transform.localPosition;
      Vector2 levelSize = GoldLevelBonus.relativeSize;

      float levelPosX = levelPos.x + levelSize.x;

      Vector3 headerPos = GoldLevelBonusHeader.transform.localPosition;
      headerPos.x = levelPosX + 9;
      GoldLevelBonusHeader.transform.localPosition = headerPos;

      // Single-digit levels shift the bonus text 9 units left of its current spot, so the offset
      // stacks if UpdateLevel runs more than once.
      if(param.level < 10)
      {
        Vector3 bonusPos = GoldLevelBonusText.transform.localPosition;
        bonusPos.x -= 9;
        GoldLevelBonusText.transform.localPosition = bonusPos;
      }
    }
    
    void Update()
    {
      // IsStart is a one-shot flag, and clearing it keeps a new task from being queued every
      // frame. The signal cancels once the popup is destroyed or IsDestroy is set.
      if (GoldAnim.IsStart)
      {
        GoldAnim.IsStart = false;
        CoroutineTaskManager.AddTask(GoldAnimTask(new CancellableSignal(() => { return this == null || IsDestroy; })));
      }
    }

    public IEnumerator GoldAnimTask(CancellableSignal signal)
    {
      var wfef = new WaitForEndOfFrame();
      var p = (Params)ParamBuffer;

	  SoundFx.Play(AssetControl.SOUND_BOUNS);

      float progress = 0F;
      float startTime = Time.time;

      do
      {
		  float delta = Time.time - startTime;
        // progress is elapsed time over the duration, capped at 1. With gold=100, totalGold=300
        // and 0.7s, 0.35s in gives 0.5 and shows +200; the int cast truncates toward zero.
        progress = Mathf.Min(delta / this.TotalRhythmPointAnimTime, 1f);

        int totalGold = (int)(p.gold + ((p.totalGold - p.gold) * progress));

        this.GoldText.text = string.Format("+{0}", totalGold.ToCommaSeparatedString());
        
        yield return wfef;
        // Checked after each yield; a canceled task skips the final text and leaves OK disabled.
        if (CancellableSignal.IsCanceled(signal))
        {
          yield break;
        }
      }
      while (progress < 1f);

      this.GoldText.text = string.Format("+{0}", p.totalGold.ToCommaSeparatedString());
      BtnOkAsCommon.IsEnable = true;
    }

    void OnDestroy()
    {
      IsDestroy = true;
    }
  }
}
