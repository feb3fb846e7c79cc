/*
 * Gem reward popup whose Params carry the previous gem total, the gem delta and a rhythm bonus. It
 * can also hold a looping gem sound handle. OnStartSoundEffect plays that handle when one is
 * present, and OnClose releases it after the base close runs.
 */
using UnityEngine;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.view;
using sdkplugin;

namespace com.quaretra.superstar.app.popup
{
	public class NormalGemRewardPopup : Popup
	{
		public GemRewardObject[] GemRewardObjectList;

		public UICache BaseTransform;

		public UICache MaxReward;
		public UILabel MaxRewardHeader;
		public UILabel MaxRewardText;

		public AnimationClip ShuffleAnimClip;
		public AnimationClip ResultAnimClip;
		
		/// <summary>
		/// The states are numbered from 0, and State starts at Initial.
		/// </summary>
		private enum STATE
		{
			Initial = 0,
			Build,
			Suffle,
			Result,
			End
		}
		private STATE State = STATE.Initial;
		
		private bool IsRise = false;
		
		private MiniAudioCS AudioHandle_GemLoop = null;
		
		private float StartTime = 0.0f;
		
		public class Params : Popup.Params
		{
			public int gemStatOld;
			public int gemDelta;
			public int rhythmBonus;

			/// <summary>
			/// Every new Params starts with isInvisibleScene false, and callers can change it after
			/// construction.
			/// </summary>
			public Params()
			{
				isInvisibleScene = false;
			}
		}
		
		private void OnRefreshAnim()
		{
			Params param = this.ParamBuffer as Params;
		}
		
		protected override void OnBuild()
		{
		}
		
		private void Update()
		{

		}
		
		protected override bool OnClickOverride(GameObject go)
		{
			return base.OnClickOverride(go);
		}
		
		protected override void OnClose()
		{
			base.OnClose();
			// Setting the handle to null after Close means a repeated close, or a later
			// OnStartSoundEffect call, skips it.
			if(AudioHandle_GemLoop != null)
			{
				AudioHandle_GemLoop.Close();
				AudioHandle_GemLoop = null;
			}
		}
		
		private void StartResultAnim()
		{

		}
		
		private void OnStartSoundEffect()
		{
			if(AudioHandle_GemLoop != null)
			{
				AudioHandle_GemLoop.Play(1.0f, 0.5f, 0.0f, false);
			}
		}
	}
}
