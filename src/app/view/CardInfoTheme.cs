/*
 * Shows a card's theme levels as rows of member counts and live counts, or an empty-theme label.
 * Refresh first hides the line, level base and empty label; with Params it shows the line and
 * base, greys every row, fills each row's member count and "lv n" text, then whitens and marks row
 * themeLevel-1. With null Params only the empty label is shown, whose text Init sets.
 */
using UnityEngine;
using System;
using System.Text;

namespace com.quaretra.superstar.app.view
{
	// カードステータスパネル：カードテーマ
	public class CardInfoTheme : View
	{
		// テーマ設定
		[Serializable]
		public class Level
		{
			public UICache Selected;    // 選択中＝レベルアップ予定
			public UICache EquipIcon;   // 人数アイコン
			public UILabel EquipText;   // 人数
			public UICache RaveIcon;    // ライブ数アイコン
			public UILabel RaveText;    // ライブ数

			// 代入コンストラクタ
			public Level( UICache selected, UICache equipIcon, UILabel equipText, UICache raveIcon, UILabel raveText )
			{
				Selected    = selected;
				EquipIcon   = equipIcon;
				EquipText   = equipText;
				RaveIcon    = raveIcon;
				RaveText    = raveText;
			}
		}

		// テーマパネルに渡すパラメータ
		public class Params
		{
			public int memberCount;
			public int[] themeValues;
			public int themeLevel;
			public bool isRCard;
		}

		// テーマライン
		public UILabel ThemeEmpty;
		public UICache ThemeLine;
		public UICache ThemeLevelBase;
		public Level[] ThemeLevels;

		public void Init( string emptyText )
		{
			ThemeEmpty.text = emptyText;
		}

		public void Refresh( Params p )
		{
			// 初期化
			ThemeEmpty.gameObject.SetActive(false);
			ThemeLine.gameObject.SetActive(false);
			ThemeLevelBase.gameObject.SetActive(false);

			if( p != null )
			{
				// 有効表示
				ThemeLine.gameObject.SetActive(true);
				ThemeLevelBase.gameObject.SetActive(true);

				// カラー
				var color_GRAY = SSColor.Convert(130, 130, 130);

				// themeValues is read at every row index, so it needs at least ThemeLevels.Length
				// entries.
				for( var i = 0; i < ThemeLevels.Length; i++ )
				{
					var level = ThemeLevels[i];

					level.Selected.gameObject.SetActive(false);

					level.EquipIcon.sprite.color = color_GRAY;
					level.EquipText.color = color_GRAY;

					level.RaveIcon.sprite.color = color_GRAY;
					level.RaveText.color = color_GRAY;

					// 人数
					level.EquipText.text = (Mathf.Ceil( p.memberCount / 3f * ( i + 1 ) )).ToString();
					// ライブ数
					level.RaveText.text  = string.Format( "lv {0}", p.themeValues[i] );
				}
				// themeLevel 0 leaves every row grey; level n highlights ThemeLevels[n - 1].
				if( p.themeLevel > 0 )
				{
					var level = ThemeLevels[p.themeLevel - 1];

					var color_WHITE = SSColor.Convert(255, 255, 255);

					level.Selected.gameObject.SetActive(true);
					// The selection frame is yellow for R cards and blue for the others.
					level.Selected.widget.color = p.isRCard ? SSColor.Convert(255, 235, 0) : SSColor.RGB_0_183_238;

					level.EquipIcon.sprite.color = color_WHITE;
					level.EquipText.color = color_WHITE;

					level.RaveIcon.sprite.color = color_WHITE;
					level.RaveText.color = color_WHITE;
				}
			}
			// テーマ無し
			else{
				ThemeEmpty.gameObject.SetActive(true);
			}

		}

	}
}
