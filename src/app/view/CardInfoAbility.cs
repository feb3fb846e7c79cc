/*
 * Fills a card status panel's score and energy gauges and their number labels from a Params
 * object. Refresh writes the numbers and tints them when a positive compare value is below the new
 * one. RefreshRise adds "+n" texts and, for non-R cards, redraws the gauges with a rise segment on
 * top of the base bar. Refresh_RCardAnimGauge animates an R card's score bar over time through
 * Wait callbacks, with colours taken by index from GaugeColorPalette. Update runs every frame and
 * restarts the R-card reflection animation whenever it stops while still flagged as playing.
 */
using UnityEngine;
using System;

namespace com.quaretra.superstar.app.view
{
	// カードステータスパネル：カード能力
	public class CardInfoAbility : View
	{
		[Serializable]
		public class GaugeColor
		{
			public Color BackColor = Color.black;
			public Color BarColor  = Color.white;
			public Color RiseColor = SSColor.RGB_0_216_255;

			public GaugeColor(){}
			public GaugeColor( Color back, Color bar, Color rise )
			{
				BackColor	= back;
				BarColor	= bar;
				RiseColor   = rise;
			}
		}

		// ゲージ設定
		[Serializable]
		public class CardGauge
		{
			public UIWidget	Back;
			public UIFrameAnimationGauge Bar;
			// 上昇値バー
			public UIFrameAnimationGauge RiseBar;
			// ゲージ反射アニメ（Rカード用）
			public UICache	BarEffAnim_R;
			// 尻尾（Rカード用）
			public UICache	Tail_R;

			// 反射アニメ再生中か？
			public bool IsBarEffAnimPlay;

			// 代入コンストラクタ
			public CardGauge( UIWidget back = null, UIFrameAnimationGauge bar = null, UIFrameAnimationGauge rise = null, UICache barEffAnimR = null, UICache tailR = null )
			{
				Back        = back;
				Bar         = bar;
				RiseBar     = rise;

				BarEffAnim_R= barEffAnimR;
				Tail_R      = tailR;
			}

			// 値設定
			public void ApplyGauge( int max, int current, int added )
			{
				// When max or current is zero or negative nothing is written, so the base bar
				// keeps whatever value it had before.
				if( 0 < max && 0 < current )
				{
					// 加算値アニメ終了状態
					if( 0 < added ){
						// Example: max 100, current 80, added 30 gives RiseBar 0.8 and Bar 0.5, so
						// the rise colour shows the 0.3 gained on top of the base bar; if added is
						// at least current, Bar is left untouched.
						RiseBar.Value = (float)current / (float)max; // 値
						var now = current - added; // 加算前の値
						if( 0 < now ){
							Bar.Value = (float)now / (float)max; // 下地ゲージ
						}
					// 通常
					}else{
						Bar.Value = (float)current / (float)max; // 値
					}
				}
			}
			// 色設定
			public void ApplyColor( GaugeColor c )
			{
				// All three widgets must be assigned, since each is dereferenced without a check.
				Back.color        = c.BackColor;
				Bar.Sprite.color  = c.BarColor;
				RiseBar.Sprite.color = c.RiseColor;
			}

			public void ShowTail( bool visible )
			{
				Tail_R.gameObject.SetActive( visible );
			}

			public void PlayEffAnimation( bool play )
			{
				// The flag recorded here is what Update_For_Unity3DBugfix reads to decide whether
				// a stopped animation must be restarted.
				BarEffAnim_R.AnimationPlayAndShow( play, true );
				IsBarEffAnimPlay = play;
			}

			public void Update_For_Unity3DBugfix()
			{
				// Restarts the reflection animation from time 0 whenever it is flagged as playing
				// but the Animation component reports it has stopped, which keeps it running for
				// as long as the flag is set.
				if( UICache.IsValid(BarEffAnim_R) && IsBarEffAnimPlay && BarEffAnim_R.animation && ! BarEffAnim_R.animation.isPlaying ){
					BarEffAnim_R.animation.ForcePlay( 0f );
				}
			}

			public void Clear()
			{
				// Colours are not reset here, so the null branch of Refresh applies palette entry
				// 0 after calling this.
				Bar.Value = 0;
				RiseBar.Value = 0;

				ShowTail( false );
				PlayEffAnimation( false );
			}
		}

		// 能力パネルに渡すパラメータ
		public class Params
		{
			public bool isRCard;
			public int score;
			public int energy;
			public int maxCardScore;
			public int maxCardEnergy;
			/// <summary>
			/// barValue is the R-card score bar fill, used as-is instead of a score/max ratio;
			/// scoreColor is an index into GaugeColorPalette.
			/// </summary>
			public float barValue;
			public int scoreColor;
		}

		// 能力ゲージのアニメーション用パラメータ
		public class ParamAnimGauge
		{
			// アニメ後と前のスコア差
			public int deltaScore;
			// スコアゲージのバー値
			public float barValuePrev;
			// スコア色
			public int scoreColorPrev;
			// アニメーションディレイ
			public float timeDelay;
			// アニメーション時間
			public float timeLength;
			// スコア時間アニメーション用関数
			public Func<float, float> ScoreFunc;
			// バー値計算用関数
			public Func<float, float> barValueFunc;
			// スコア色計算用関数
			public Func<float, int> scoreColorFunc;
		}

		/// <summary>
		/// Index 0 colours normal energy gauges and empty panels, index 1 R-card energy gauges, and
		/// score gauges use Params.scoreColor, so the array needs at least two entries.
		/// </summary>
		public GaugeColor[]	GaugeColorPalette;

		public CardGauge ScoreGauge;
		public UILabel ScoreText;
		public UILabel ScoreRiseText;

		public CardGauge EnergyGauge;
		public UILabel EnergyText;
		public UILabel EnergyRiseText;

		void Update()
		{
			ScoreGauge.Update_For_Unity3DBugfix();
			EnergyGauge.Update_For_Unity3DBugfix();
		}

		// 表示更新
		public void Refresh( Params p, int compareScore = 0, int compareEnergy = 0 )
		{
			ScoreRiseText.text  = string.Empty;
			EnergyRiseText.text = string.Empty;

			if( p != null )
			{
				// スコア文字
				ScoreText.text = p.score.ToString();

				// Highlighting needs a positive compare value strictly below the new score, so the
				// default of 0 never highlights; R cards get yellow, others cyan.
				if( compareScore > 0 && compareScore < p.score ){
					ScoreText.color = ( p.isRCard )? SSColor.RGB_255_241_0 : SSColor.RGB_0_216_255;
				}else{
					ScoreText.color = Color.white;
				}

				// エナジー文字
				EnergyText.text = p.energy.ToString();

				if( compareEnergy > 0 && compareEnergy < p.energy ){
					EnergyText.color = ( p.isRCard )? SSColor.RGB_255_241_0 : SSColor.RGB_0_216_255;
				}else{
					EnergyText.color = Color.white;
				}

				// スコアゲージ
				UpdateScoreGauge( p );

				// エナジーゲージ
				UpdateEnergyGauge( p );
			}
			else{
				// スコア文字
				ScoreText.text = "-";
				ScoreText.color = Color.white;

				// エナジー文字
				EnergyText.text = "-";
				EnergyText.color = Color.white;
				 
				// ゲージ
				ScoreGauge.Clear();
				EnergyGauge.Clear();

				//ゲージ色
				ScoreGauge.ApplyColor ( GaugeColorPalette[0] );
				EnergyGauge.ApplyColor( GaugeColorPalette[0] );
			}
		}

		/// <summary>
		/// Both arguments are dereferenced without a null check; for non-R cards only the gauges
		/// are cleared and the number labels keep their old text.
		/// </summary>
		public void Refresh_RCardAnimGauge( Params p, ParamAnimGauge paramAnimGauge )
		{
			ScoreRiseText.text  = string.Empty;
			EnergyRiseText.text = string.Empty;

			if( p.isRCard )
			{
				// スコア文字
				ScoreText.text = p.score.ToString();
				ScoreText.color = Color.white;

				// エナジー文字
				EnergyText.text = p.energy.ToString();
				EnergyText.color = Color.white;

				// スコアゲージ
				if( paramAnimGauge.deltaScore != 0 ){
					// Example: a delta of 25 shows "+25", a delta of -10 shows "-10"; a delta of 0
					// draws the static gauge instead of animating.
					ScoreRiseText.text = ( paramAnimGauge.deltaScore > 0 )? string.Format( "+{0}", paramAnimGauge.deltaScore ) : paramAnimGauge.deltaScore.ToString();
					ScoreRiseText.color = SSColor.RGB_0_216_255;
					UpdateScoreGauge_RCardAnimGauge( paramAnimGauge );
				}else{
					UpdateScoreGauge( p );
				}

				// エナジーゲージ
				UpdateEnergyGauge( p );
			}else{
				ScoreGauge.Clear();
				EnergyGauge.Clear();
			}
		}

		/// <summary>
		/// Rise texts are set only for positive deltas and are never emptied here, so this is meant
		/// to follow Refresh, which clears them; for R cards only the texts change.
		/// </summary>
		public void RefreshRise( Params p, int deltaScore, int deltaEnergy )
		{
			if( p != null )
			{
				var riseColor = ( p.isRCard )? SSColor.RGB_255_241_0 : SSColor.RGB_0_216_255;

				if( 0 < deltaScore ){
					ScoreRiseText.text  = string.Format( "+{0}", deltaScore );
					ScoreRiseText.color = riseColor;
				}
				if( 0 < deltaEnergy ){
					EnergyRiseText.text  = string.Format( "+{0}", deltaEnergy );
					EnergyRiseText.color = riseColor;
				}
				// Rカード以外
				if( ! p.isRCard ){
					// スコアゲージ
					UpdateScoreGauge( p, deltaScore );
					// エナジーゲージ
					UpdateEnergyGauge( p, deltaEnergy );
				}
			}
		}

		/// <summary>
		/// Rise bar, tail and reflection animation are reset first so each call starts from a known
		/// state before the card-type branch.
		/// </summary>
		private void UpdateScoreGauge( Params p, int deltaScore = 0 )
		{
			// 上昇値バー
			ScoreGauge.RiseBar.Value = 0;
			ScoreGauge.ShowTail( false );
			ScoreGauge.PlayEffAnimation( false );

			// Rカード
			if( p.isRCard ){
				ScoreGauge.ShowTail( true );

				// R cards take the fill straight from barValue and show the tail; deltaScore is
				// ignored for them.
				ScoreGauge.Bar.Value = p.barValue;

				//ゲージ色
				ScoreGauge.ApplyColor( GaugeColorPalette[p.scoreColor] );
			// 通常
			}else{
				ScoreGauge.ApplyGauge( p.maxCardScore, p.score, deltaScore );

				//ゲージ色
				ScoreGauge.ApplyColor( GaugeColorPalette[p.scoreColor] );
			}
		}

		private void UpdateEnergyGauge( Params p, int deltaEnergy = 0 )
		{
			// 上昇値バー
			EnergyGauge.RiseBar.Value = 0;
			EnergyGauge.ShowTail( false );
			EnergyGauge.PlayEffAnimation( false );

			// Rカード
			if( p.isRCard ){
				// An R card's energy bar is always drawn empty in palette colour 1.
				EnergyGauge.Bar.Value = 0;

				//ゲージ色
				EnergyGauge.ApplyColor( GaugeColorPalette[1] );
			// 通常
			}else{
				EnergyGauge.ApplyGauge( p.maxCardEnergy, p.energy, deltaEnergy );

				//ゲージ色
				EnergyGauge.ApplyColor( GaugeColorPalette[0] );
			}
		}

		/// -------------------------------------------------------
		/// Rカードスコアゲージアニメ用
		private void UpdateScoreGauge_RCardAnimGauge( ParamAnimGauge paramAnimGauge )
		{
			// 上昇値バー
			ScoreGauge.RiseBar.Value = 0;
			ScoreGauge.ShowTail( true );
			ScoreGauge.PlayEffAnimation( true );

			ScoreGauge.Bar.Value = paramAnimGauge.barValuePrev;
			ScoreGauge.ApplyColor( GaugeColorPalette[paramAnimGauge.scoreColorPrev] );

			// On each tick the Wait progress goes through ScoreFunc, and the result drives both
			// the bar value and the palette index, so scoreColorFunc must return a valid index
			// into GaugeColorPalette.
			var func = new Wait.OnProgressCallback( (Wait.Data h )=>
			{
				// Unity's overloaded bool check is false once this component is destroyed, so the
				// running wait is stopped instead of touching dead widgets.
				if( ! this )
				{
					Wait.Stop( h );
					return;
				}
				var val        = paramAnimGauge.ScoreFunc( h.Progress );    // 値(0～1.0f)
				var barValue   = paramAnimGauge.barValueFunc( val ); 	// バー値
				var scoreColor = paramAnimGauge.scoreColorFunc( val );	// スコア色

				ScoreGauge.Bar.Value = barValue;
				ScoreGauge.ApplyColor( GaugeColorPalette[scoreColor] );
			});

			// After the delay the object is checked again before the progress animation starts,
			// since it may have been destroyed while waiting.
			var animStart = new Wait.OnProgressCallback( (Wait.Data h2 )=>
			{
				if( this ){ Wait.ActiveWithProgress( paramAnimGauge.timeLength, false, func ); }
			});

			if( paramAnimGauge.timeDelay > 0 ){
				Wait.Active( paramAnimGauge.timeDelay, false, animStart );
			} else {
				Wait.ActiveWithProgress( paramAnimGauge.timeLength, false, func );
			}
		} // RCardAnimGauge
	} // class
}
