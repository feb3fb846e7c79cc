/*
 * Draws one ranking row: profile face and mark, nickname, card, emblem, score, a medal or rank
 * number, and a coloured highlight box. GetSharedParam hands out a single Params per row object,
 * reset before each reuse, which the caller fills and passes to Refresh. IsDone implements
 * IWaitable so callers can wait until the emblem, profile and card finish loading.
 */
using UnityEngine;

namespace com.quaretra.superstar.app.view
{
	public class RankingObject : View, IWaitable
	{

		

		/// <summary>
		/// ボックス表示タイプです。
		/// </summary>
		public enum BOX_TYPE
		{
			None,
			Me,
			Promote,
			Degrade,
		}

		// --------------------------------------------------------------.
		// メダルタイプ
		public enum MEDAL_TYPE
		{
			Gold,
			Silver,
			Bronze,
			Count,
		}

	    // ---------------------------------------------------------.
		#region Params
		// --- params-------------------.
		public class Params : System.IDisposable
		{
			public bool isMe;
			public long rank;
			public TexturePath emblemPath;
			public TexturePath profilePath;
			public bool isMark;
			public string nickname;
			public bool isNumberScore;
			public string score;
			public CardObject.Params cardParams;

			public void Dispose()
			{
				isMe             = false;
				rank             = 0;
	            emblemPath       = default(TexturePath);
	            profilePath      = default(TexturePath);
				isMark           = false;
				nickname         = null;
				isNumberScore    = false;
				score            = null;
				cardParams       = null;
			}
		}
		#endregion

		// --- UI-Part-------------------.
		public UILabel  Count;
		public UICache  Medal;

		public UITexture Emblem;
		public Profile   Profile;
		public UILabel   NickName;

		public UILabel NumberScore;
		public UILabel NoRecordScore;

		public CardObject Card;

		// 選択時に表示するボックス
		public UICache SelectedBox = null;

		public RankingObject()
		{
		}


		// ---------------------------------------------------------.
		#region Initialize
		// --- shared params-------------------.
		Params SharedParam_;
		public Params GetSharedParam()
		{
			// The first call creates the instance; later calls clear and return the same one, so
			// any earlier holder sees its fields wiped.
			if( SharedParam_ == null ){ return SharedParam_ = new Params(); }

			SharedParam_.Dispose();
			return SharedParam_;
		}

		// --- public
		public void Refresh( Params p, BOX_TYPE boxType = BOX_TYPE.None )
		{
			// 更新
			UpdateInfo( p );
			UpdateNumber( p );
			UpdateSelectedBox( boxType, p.isMe );
		}

		// NOTE : gameObject active 変えると実装変わるyo
		protected void UpdateNumber( Params p )
		{
			this.Count.gameObject.SetActive(false);
			this.Medal.gameObject.SetActive(false);
			// Ranks are zero-based: 0 to 2 show medal sprites "ranking_0" to "ranking_2", and
			// higher ranks show rank + 1, so 3 shows "4".
			if( p.rank < 3 ){
				// メダル
				this.Medal.gameObject.SetActive(true);
				this.Medal.sprite.spriteName = string.Format( "ranking_{0}", p.rank );
			}else{
				this.Count.gameObject.SetActive(true);
				// 数字
				this.Count.text = ( p.rank + 1 ).ToString();
			}
		}

		protected void UpdateInfo( Params p )
		{
			this.Profile.UpdateFace( p.profilePath );
			this.Profile.UpdateMark( p.isMark );

			this.NickName.text = p.nickname;

			this.Card.Refresh( p.cardParams );
			this.Emblem.SetTexture( p.emblemPath );
			
			this.NumberScore.gameObject.SetActive(false);
			this.NoRecordScore.gameObject.SetActive(false);
			if( p.isNumberScore )
			{
				this.NumberScore.gameObject.SetActive(true);
				this.NumberScore.text = p.score;
			}else{
				this.NoRecordScore.gameObject.SetActive(true);
				this.NoRecordScore.text = p.score;

			}
		}
	
		protected void UpdateSelectedBox( bool isMe )
		{
			UpdateSelectedBox( BOX_TYPE.None, isMe );
		}
	
		/// <summary>
		/// The box is hidden first, then coloured yellow for Promote or blue for Degrade; isMe is
		/// checked last and overrides either with pink; nothing happens when SelectedBox is
		/// unassigned.
		/// </summary>
		protected void UpdateSelectedBox( BOX_TYPE boxType, bool isMe )
		{
			if( this.SelectedBox != null && this.SelectedBox.gameObject ){
				this.SelectedBox.gameObject.SetActive(false);
				switch( boxType )
				{
					case BOX_TYPE.Promote:
						this.SelectedBox.gameObject.SetActive(true);
						this.SelectedBox.sprite.color = SSColor.RGB_251_199_0;
						break;
	
					case BOX_TYPE.Degrade:
						this.SelectedBox.gameObject.SetActive(true);
						this.SelectedBox.sprite.color = SSColor.RGB_0_183_238;
						break;
				}
				// 自分のボックス表示
				if( isMe )
				{
					this.SelectedBox.gameObject.SetActive(true);
					this.SelectedBox.sprite.color = SSColor.RGB_255_0_190;
				}
			}
		}

		// IWaitable

		public bool IsDone
		{
			get {
	            // A destroyed or inactive row counts as done; an active row waits until the emblem
	            // is enabled and the profile and card report done.
	            if( this && ( this.gameObject != null ) && this.gameObject.activeSelf )
	            {
	                if( ! this.Emblem.enabled ){
	                    return false;
	                }

	                if( ! this.Profile.IsDone ){
	                    return false;
	                }

	                if( ! this.Card.IsDone ){
	                    return false;
	                }
	            }
				return true;
			}
		}

		#endregion
	}
}
