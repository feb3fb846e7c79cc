/*
 * Runs a card pack opening sequence. Open stores a callback, shows the base and plays the loop
 * clip with the touch collider on. A touch goes to OnNext, which turns the collider off, plays the
 * pack type's sound, switches State to FireOpen and plays the opening clip once a white fade out
 * and back in has finished. Update polls IsOpenCompleted and runs the stored callback when the
 * opening clip has stopped.
 */
using UnityEngine;
using System;
using com.quaretra.superstar.app.control;

namespace com.quaretra.superstar.app.view
{
	public class CardPackOpenObject : View
	{

		public enum TYPE
		{
			Normal,
			Premium,
		}

		// 対象パック
		public TYPE PackType            = TYPE.Normal;
		public CardPackObject Pack;

		// カットパック用
		public UIDynamicSprite PackCutting;

		// ベース
		public UICache Base;
		public AnimationClip    AnimLoop;
		public AnimationClip    AnimFireOpen;

		// タッチボタン
		public UIButtonMessage TouchPack;
		public BoxCollider TouchPackCollider;
		public UILabel TouchPackLabel;

		public enum STATE
		{
			// ループ状態で出現のタッチ待ち
			Loop,
			// 開封
			FireOpen,
		}

		public STATE State { get; set; }
		public Action Callback { get; protected set; }

		public void Open( Action callback )
		{
			Callback = callback;

			Base.gameObject.SetActive( true );

			State = STATE.Loop;
			UpdateLayout();
		}

		public void RefreshPackInfo( int packSpriteIndex, string tocuhText )
		{
			Pack.Refresh( packSpriteIndex );
			if( PackType == TYPE.Normal ){
				// Only Normal packs swap the cut-pack sprite; index 3 gives the name "cardpack_3".
				PackCutting.spriteName = string.Format( "cardpack_{0}", packSpriteIndex ); 
			}
			TouchPackLabel.text = tocuhText;
		}

		public void Close()
		{
			Callback = null;
			Base.gameObject.SetActive( false );
		}

		public void UpdateLayout()
		{
			switch( State )
			{
			case STATE.Loop:
				Base.ChangeAnimByClip( AnimLoop );
				Base.animation.ForcePlay( true );
				TouchPackCollider.enabled = true;
				break;

			case STATE.FireOpen:
				Base.ChangeAnimByClip( AnimFireOpen );
				Base.animation.ForcePlay( true );
				break;
			}
		}

		public bool IsOpenCompleted
		{
			get
			{
				return ( Base.animation.isPlaying == false ) && ( State == STATE.FireOpen );
			}
		}

		// Update is called once per frame
		void Update()
		{
			// 開封アニメが完了したら
			// コールバック関数を呼ぶ
			if( IsOpenCompleted )
			{
				// The callback is cleared before it runs because IsOpenCompleted stays true on
				// later frames; a callback that calls Open again keeps its new callback.
				var c = Callback;
				Callback = null;

				if( c != null ){
					c();
				}
			}
		}

		private void OnTouch( GameObject go )
		{
			OnNext();
		}

		public void OnNext()
		{
			TouchPackCollider.enabled = false;

			if( PackType == TYPE.Normal ){
				SoundFx.Play( AssetControl.SOUND_OPENNORMAL );
			}else if( PackType == TYPE.Premium ){
				SoundFx.Play( AssetControl.SOUND_OPENPREMIUM );
			}

			// State is set before the fade so that UpdateLayout, run when the fade-in ends, picks
			// the opening clip.
			State = STATE.FireOpen;

			Fade.Out( Color.white, 0.1f, () => {
				Fade.In( Color.white, 0.1f, () => {
					UpdateLayout();
				});
			});
		}
	}
}
