/*
 * Draws one daily mission row in a list. Refresh first colours the box, gauge and progress number
 * by mission type, then lets the state override this: Complete turns everything grey with a check
 * mark and Lock shows a lock overlay and fades the content. It then writes the title, the "current
 * /target" text or a league-rank string, scales the gauge bar by progress, and shows the reward
 * texture with a quantity label chosen by icon type. Params can be reset with Dispose and filled
 * again for another row.
 */
using UnityEngine;
using System;
using System.Text;

namespace com.quaretra.superstar.app.view
{
    /// <summary>
    /// 日替わりミッションビュー
    /// </summary>
    public class DailyMissionObject : View
    {
        /// <summary>
        /// ミッションタイプ
        /// </summary>
        public enum MISSION_TYPE
        {
            /// <summary>
            /// 普通（光らない）
            /// </summary>
            NORMAL = 0,
            /// <summary>
            /// 特別（緑色）
            /// </summary>
            SPECIAL = 1,
            /// <summary>
            /// 超特別（赤色）
            /// </summary>
            SUPER = 2,
        }

        /// <summary>
        /// 報酬アイコンタイプ
        /// </summary>
        public enum ICON_TYPE
        {
            /// <summary>
            /// ジェムなど
            /// </summary>
            Normal = 0,
            /// <summary>
            /// カードデータ
            /// </summary>
            Card = 1,
            /// <summary>
            /// カードパック
            /// </summary>
            CardPack = 2,
        }

        /// <summary>
        /// ミッションの状態
        /// </summary>
        public enum MISSION_STATE
        {
            /// <summary>
            /// 解放条件待ち
            /// </summary>
            InProgress = 0,
            /// <summary>
            /// 達成
            /// </summary>
            Clear,
            /// <summary>
            /// 報酬獲得済み
            /// </summary>
            Complete,
            /// <summary>
            /// Lock shows the lock overlay with lockString and fades the row's content and reward
            /// frame.
            /// </summary>
            Lock,
        }

        public UICache BoxBg;
        public UICache BoxLine;

        /// <summary>
        /// ロック表示
        /// </summary>
        public UICache Lock;
        /// <summary>
        /// 取得時のチェック
        /// </summary>
        public UICache Complete;

        public UILabel LockLabel;
        public UISpriteColorGroup LockSpriteColor;

        public UISpriteColorGroup ContentSpriteColor;
        /// <summary>
        /// 文言
        /// </summary>
        public UILabel TitleLabel;

        /// <summary>
        /// 「30/30」表示用
        /// </summary>
        public UILabel CountLabel;

        public Transform GaugeTrans;
        public UISlicedSprite GaugeSprite;

        /// <summary>
        /// 報酬欄の枠用
        /// </summary>
        public UISpriteColorGroup RewardSpriteColor;
        public UITexture RewardTexture;

        public UICache RewardNormal;
        public UICache RewardCard;
        public UILabel NormalQuantityLabel;
        public UILabel CardQuantityLabel;

        public BoxCollider boxCollider;

        /// <summary>
        /// ミッションの状態
        /// </summary>
        [HideInInspector]
        public MISSION_STATE MissionState;

        /// <summary>
        /// Full gauge size; only x is scaled by progress, y and z stay fixed.
        /// </summary>
        private Vector3 GaugeBarScale = new Vector3(167, 8, 1);

        /// <summary>
        /// デフォルトのボックスの塗りつぶしカラー
        /// </summary>
        private readonly Color DEFAULT_BG_COLOR = SSColor.Convert(0, 0, 0, 76);
        private readonly Color DEFAULT_LINE_COLOR = SSColor.Convert(110, 110, 110, 170);
        private readonly Color CLEAR_COLOR = SSColor.Convert(255, 255, 0);
        private readonly Color CLEAR_BG_COLOR = SSColor.Convert(255, 255, 0, 128);

        private readonly Color SPECIAL_COLOR = SSColor.Convert(0, 255, 0);
        private readonly Color SPECIAL_BG_COLOR = SSColor.Convert(0, 255, 0, 38);
        private readonly Color SPECIAL_CLEAR_BG_COLOR = SSColor.Convert(0, 255, 0, 128);

        private readonly Color SUPER_COLOR = SSColor.Convert(255, 0, 170);
        private readonly Color SUPER_BG_COLOR = SSColor.Convert(255, 0, 170, 38);
        private readonly Color SUPER_CLEAR_BG_COLOR = SSColor.Convert(255, 0, 170, 128);

        /// <summary>
        /// 表示パラメータ
        /// </summary>
        public class Params : System.IDisposable
        {
            public string lockString;
            public string titleString;
            public int targetValue;
            public int currentValue;
            public string targetString;
            public bool isLeagueRank;
            public bool isButtonActive;
            public MISSION_TYPE type;
            public MISSION_STATE state;
            public ICON_TYPE iconType;
            public int rewardQuantity;
            public WWWFile.DownloadPath rewardDownloadPath;

            /// <summary>
            /// Dispose only resets every field to its default, so the same Params instance can be
            /// filled again for the next row.
            /// </summary>
            public void Dispose()
            {
                lockString = null;
                titleString = null;
                targetValue = 0;
                currentValue = 0;
                targetString = null;
                isLeagueRank = false;
                isButtonActive = false;
                type = MISSION_TYPE.NORMAL;
                state = MISSION_STATE.InProgress;
                iconType = ICON_TYPE.Normal;
                rewardQuantity = 0;
                rewardDownloadPath = null;
            }
        }

        /// <summary>
        /// リストに展開するときに使う
        /// </summary>
        public void Refresh(Params p, bool isSubscribe = false)
        {
            // Kept in a public field so other code can read the state this row was last drawn
            // with.
            MissionState = p.state;

            // 購読で達成状態じゃないものはボタンを押せないようにする
            // 限界突破でボタン押せないときがある
            boxCollider.enabled = p.isButtonActive;

            // 進捗度表示用
            string colorString = string.Empty;

            // タイプによって色を変える
            switch (p.type)
            {
                // A normal mission in progress gets a green gauge in a default box; any other
                // state turns its number, gauge and box yellow.
                case MISSION_TYPE.NORMAL:
                    {
                        if (p.state == MISSION_STATE.InProgress)
                        {
                            // 数字色
                            colorString = "[FFFFFF]";
                            GaugeSprite.color = SPECIAL_COLOR;
                            BoxBg.sprite.color = DEFAULT_BG_COLOR;
                            BoxLine.sprite.color = DEFAULT_LINE_COLOR;
                        }
                        else
                        {
                            colorString = "[FFFF00]";
                            GaugeSprite.color = CLEAR_COLOR;
                            BoxBg.sprite.color = CLEAR_BG_COLOR;
                            BoxLine.sprite.color = CLEAR_COLOR;
                        }
                    }
                    break;
                case MISSION_TYPE.SPECIAL:
                    {
                        // colorString is an NGUI colour tag placed before the current value in
                        // CountLabel; locked special and super rows use a faint white tag and a
                        // lighter box fill.
                        colorString = (p.state == MISSION_STATE.Lock) ? "[FFFFFF0C]" : "[00FF00]";
                        GaugeSprite.color = SPECIAL_COLOR;
                        BoxBg.sprite.color = (p.state == MISSION_STATE.Lock) ? SPECIAL_BG_COLOR : SPECIAL_CLEAR_BG_COLOR;
                        BoxLine.sprite.color = SPECIAL_COLOR;
                    }
                    break;
                case MISSION_TYPE.SUPER:
                    {
                        colorString = (p.state == MISSION_STATE.Lock) ? "[FFFFFF0C]" : "[FF00AA]";
                        GaugeSprite.color = SUPER_COLOR;
                        BoxBg.sprite.color = (p.state == MISSION_STATE.Lock) ? SUPER_BG_COLOR : SUPER_CLEAR_BG_COLOR;
                        BoxLine.sprite.color = SUPER_COLOR;
                    }
                    break;
                default:
                    break;
            }

            // Overlays and fade colours are reset on every call because list rows are reused for
            // different missions.
            Lock.gameObject.SetActive(false);
            Complete.gameObject.SetActive(false);
            ContentSpriteColor.Color = Color.white;
            RewardSpriteColor.Color = Color.white;

            // ステート依存の場所を
            switch (p.state)
            {
                // Complete overrides every type colour set above with grey and shows the check
                // mark.
                case MISSION_STATE.Complete:
                    {
                        colorString = "[5A5A5A]";
                        BoxBg.sprite.color = DEFAULT_BG_COLOR;
                        BoxLine.sprite.color = DEFAULT_LINE_COLOR;
                        GaugeSprite.color = SSColor.Convert(90, 90, 90, 255);

                        Complete.gameObject.SetActive(true);
                    }
                    break;
                case MISSION_STATE.Lock:
                    Lock.gameObject.SetActive(true);
                    LockLabel.text = p.lockString;
                    ContentSpriteColor.Color = SSColor.Convert(255, 255, 255, 12);
                    RewardSpriteColor.Color = SSColor.Convert(255, 255, 255, 25);

                    // Any type other than SPECIAL, NORMAL included, gets the super colour on the
                    // lock icon.
                    LockSpriteColor.Color = (p.type == MISSION_TYPE.SPECIAL) ? SPECIAL_COLOR : SUPER_COLOR;
                    break;
                default:
                    break;
            }

            // 文字部分
            TitleLabel.text = p.titleString;

            // リーグランクかどうか
            if (p.isLeagueRank)
            {
                // League-rank missions show targetString as-is and a gauge that is empty while in
                // progress and full in any other state.
                CountLabel.text = p.targetString;

                if (p.state == MISSION_STATE.InProgress)
                {
                    GaugeTrans.localScale = new Vector3(0f, GaugeBarScale.y, GaugeBarScale.z);
                }
                else
                {
                    GaugeTrans.localScale = GaugeBarScale;
                }
            }
            else
            {
                // The current value is drawn in colorString's colour, then " /target" in grey.
                CountLabel.text = string.Format("{0}{1}[5A5A5A] /{2}", colorString, p.currentValue.ToCommaSeparatedString(), p.targetValue.ToCommaSeparatedString());
                // ゲージ部分
                var gaugeRatio = p.targetValue != 0 ? Mathf.Clamp01((float)p.currentValue / (float)p.targetValue) : 0f;
                Vector3 v = GaugeBarScale;
                v.x = gaugeRatio * GaugeBarScale.x;

                GaugeTrans.localScale = v;
            }

            // 報酬画像表示
            RewardTexture.SetTexture((TexturePath)p.rewardDownloadPath, false);

            RewardCard.gameObject.SetActive(false);
            RewardNormal.gameObject.SetActive(false);

            // A CardPack icon shows neither quantity label, only the reward texture.
            if (p.iconType == ICON_TYPE.Card)
            {
                RewardCard.gameObject.SetActive(true);
                CardQuantityLabel.text = p.rewardQuantity.ToString();
            }
            else if (p.iconType == ICON_TYPE.Normal)
            {
                RewardNormal.gameObject.SetActive(true);
                NormalQuantityLabel.text = p.rewardQuantity.ToCommaSeparatedString();
            }
        }
    }
}
