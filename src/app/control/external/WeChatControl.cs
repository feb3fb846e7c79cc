/*
 * Keeps an opened flag and forwards calls to WeChatBridgeCS. Open clears the flag, sets it again
 * and initialises the bridge with an app ID. SendImage maps the bridge's error code to a result: 0
 * gives Ok and any other code gives Except, and a null callback is skipped.
 */
using System;

namespace com.quaretra.superstar.app.control.external
{
	public class WeChatControl
	{
		private const string CLASSNAME = "WeChatControl";
		
		public static bool IsOpened {
			get;
			private set;
		}

		public enum SEND_IMAGE_RESULT
		{
			Ok = 0,
			Except
		}

		public static void Open()
		{
			Close();
			IsOpened = true;
			
			WeChatBridgeCS.InitWithAppID("WECHAT_APP_ID");
		}

		public static void Close()
		{
			if(IsOpened)
			{
				IsOpened = false;
			}
		}

		public static void SendImage(Action<SEND_IMAGE_RESULT> callback)
		{
			WeChatBridgeCS.SendImageMoments((int error) => 
			{
				switch(error)
				{	
					case 0:
					{
						if(callback != null)
						{
							callback(SEND_IMAGE_RESULT.Ok);
						}
					}
					break;
					
					default:
					{
						if(callback != null)
						{
							callback(SEND_IMAGE_RESULT.Except);
						}
					}
					break;
				}
			});
		}
	}
}
