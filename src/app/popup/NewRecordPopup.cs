/*
 * Fills a record popup from its Params, tints the title, score, music name and halo gold for a
 * world record or white for a personal one, and centres the league trophy and class row. OnBuild
 * queues AnimTask, which keeps the OK, back and share buttons disabled until the Body animation
 * stops. The two share handlers play a select sound and go through ToShare, which tags the share
 * with the selected music's group and name. The share buttons are hidden when PluginBridge.isOpe()
 * is true.
 */
using UnityEngine;
using System.Collections;
using sdkplugin;
using com.quaretra.superstar.app.control;
using com.quaretra.superstar.app.control.contents;
using com.quaretra.superstar.app.view;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.popup
{
	public class NewRecordPopup : Popup
	{
		public UICache IconLight;

		public UICache Body;

		public Profile Profile;

		public UILabel NickName;

		public UICache LeagueTrophyBase;
		public UITexture LeagueTrophy;

		public UICache LeagueClassBase;
		public UILabel LeagueClass;
		public UILabel Score;

		public UICache HaloBase;
		public UITexture HaloSprite;

		public UITexture Album;
		public UILabel MusicName;

		public SimpleButton BtnWechat;
		public SimpleButton BtnFriends;
		
		private Color newWorldColor = SSColor.Convert(255,210,0);//world record
		private Color newMyColor = Color.white;//my record
		
		private Color haloWorldColor = SSColor.Convert(250,160,0);//world record
		private Color haloMyColor = Color.white;//my record


		public class Params : Popup.Params
		{
			public TexturePath profilePath;
			public bool isMark;
			public string nickname;
			public string score;

			public Texture2D leagueTrophy;
			public string leagueClass;

			public TexturePath albumPath;
			public string musicName;

			public bool isWorldRecord;
		}

		protected override void OnBuild()
		{
			// The 'as' cast yields null if ParamBuffer is another Params type, and the next line
			// then throws.
			Params p = ParamBuffer as Params;
			
			Profile.UpdateFace( p.profilePath );
			Profile.UpdateMark( p.isMark );
			NickName.text = p.nickname;
			Score.text = p.score;

			LeagueTrophy.mainTexture = p.leagueTrophy;
			LeagueClass.text = p.leagueClass;
			ResetLeaguePosition();

			UIWidgetExtension.SetTexture( Album, p.albumPath );
			MusicName.text = p.musicName;

			if( !PluginBridge.isOpe() ){
				BtnWechat.gameObject.SetActive( true);
				BtnFriends.gameObject.SetActive( true );
			} else {
				BtnWechat.gameObject.SetActive( false );
				BtnFriends.gameObject.SetActive( false );
			}

			// The share buttons start disabled even when shown, and only AnimTask turns them on
			// again.
			BtnWechat.IsEnable = false;
			BtnFriends.IsEnable = false;
			
			if( p.isWorldRecord )
			{
				IconLight.gameObject.SetActive( true );
				Icon.color			= newWorldColor;
				TitleLabel.color 	= newWorldColor;
				Score.color 		= newWorldColor;
				MusicName.color 	= newWorldColor;
				HaloSprite.color 	= haloWorldColor;
			}
			else
			{
				IconLight.gameObject.SetActive( false );
				Icon.color			= newMyColor;
				TitleLabel.color 	= newMyColor;
				Score.color 		= newMyColor;
				MusicName.color 	= newMyColor;
				HaloSprite.color 	= haloMyColor;
			}

			CoroutineTaskManager.AddTask( AnimTask() );
		}

		/// <summary>
		/// Puts the trophy and the class label side by side, centred on x = 0. With label width 100
		/// and trophy width 40, both bases go to x = -70 + 40 = -30. The right-pivoted trophy then
		/// spans -70..-30 and the left-pivoted label spans -30..70.
		/// </summary>
		public void ResetLeaguePosition()
		{
			// If any reference is unassigned, the method returns and leaves the positions as they
			// are.
			if( LeagueTrophyBase == null ||
				LeagueTrophy == null ||
				LeagueClassBase == null ||
				LeagueClass == null )
			{
				return;
			}

			LeagueTrophy.pivot = UIWidget.Pivot.Right;
			LeagueClass.pivot = UIWidget.Pivot.Left;

			Vector2 size = LeagueClass.relativeSize;
			float trophyWidth = LeagueTrophy.cachedTransform.localScale.x;
			size.x += trophyWidth;

			Vector3 tPos = LeagueTrophyBase.transform.localPosition;
			Vector3 cPos = LeagueClassBase.transform.localPosition;

			tPos.x = cPos.x = (-(size.x/2f))+trophyWidth;

			LeagueTrophyBase.transform.localPosition = tPos;
			LeagueClassBase.transform.localPosition = cPos;
		}

		private IEnumerator AnimTask()
		{
			// A single WaitForEndOfFrame instance is reused for every yield.
			WaitForEndOfFrame wfef = new WaitForEndOfFrame();

			BtnOkAsCommon.IsEnable = false;
			ParamBuffer.backBtnLock = true;

			// The do-while waits at least one frame before checking isPlaying, so the buttons stay
			// locked for that frame even if the animation has not started.
			do
			{
				yield return wfef;
			}
			while( Body.animation.isPlaying );

			BtnOkAsCommon.IsEnable = true;
			ParamBuffer.backBtnLock = false;

			BtnWechat.IsEnable = true;
			BtnFriends.IsEnable = true;
		}

		private void OnWeChat()
		{
			SoundFx.Play( AssetControl.SOUND_SELECT );
			
			ToShare( PluginBridge.SHARE_TYPE.Chat );
		}

		private void OnFriends()
		{
			SoundFx.Play( AssetControl.SOUND_SELECT );
			
			ToShare( PluginBridge.SHARE_TYPE.Moment );
		}

		private void ToShare( PluginBridge.SHARE_TYPE type )
		{
			List<string> tags = new List<string>();

			// With no selected music the tag list stays empty, but the share is still sent.
			if( GameControl.SelectedMusic != null ){
				tags.Add( GameControl.SelectedMusic.DisplayGroupName );
				tags.Add( GameControl.SelectedMusic.MusicName );
			}
			
			PluginBridge.ToShare( type, PluginBridge.SHARE_PAGE.NEW_SCORE, tags );
		}
	}
}
