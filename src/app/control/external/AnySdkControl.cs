using System;

namespace com.quaretra.superstar.app.control.external
{
	/// <summary>
	/// Wrapper of the AnySDK channel SDK: channel login state, exit, billing and the floating
	/// button.
	/// </summary>
	public static class AnySdkControl
	{
		/// <summary>
		/// Channel id of the build, e.g. "001169".
		/// </summary>
		public static string Channel { get; private set; }

		/// <summary>
		/// An operator build, which shows the operator menu.
		/// </summary>
		public static bool IsOperator { get; private set; }

		public static bool UseGuestOnly { get; private set; }

		public static bool UseChannel { get; private set; }

		public static bool IsChannelLogout { get; private set; }

		public static bool IsChannelSwitchAccount { get; private set; }

		public static void Open()
		{
			throw new NotImplementedException();
		}

		public static void Close()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Returns true when the SDK handles the exit itself. Only a channel SDK has an exit dialog
		/// of its own; on a device without a channel the game asks with its own popup.
		/// </summary>
		public static bool DoExit()
		{
			if (string.IsNullOrEmpty(sdkplugin.PluginUser.getInstance().getChannelId()))
			{
				return false;
			}
			// The channel SDK's exit comes with the channel login.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Starts the store payment. The SDK answers through StoreControl.IAP_Done, IAP_Cancel,
		/// IAP_Fail, IAP_FailFromChannel or IAP_AccountExpired.
		/// </summary>
		public static void TryPurchase(long purchaseObjectId, string productCode, string productNameForIap1, string productNameForIap2, double price)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The SDK floating button.
		/// </summary>
		public static class FBtn
		{
			public static void Enable(bool enable)
			{
				throw new NotImplementedException();
			}

			public static void Reset()
			{
				throw new NotImplementedException();
			}

			public static void Show()
			{
				throw new NotImplementedException();
			}

			/// <summary>
			/// Whether the button is on the screen.
			/// </summary>
			public static bool IsShown { get; private set; }

			public static void Clear()
			{
				IsShown = false;
			}

			public static void Lock()
			{
				throw new NotImplementedException();
			}

			public static void Unlock()
			{
				throw new NotImplementedException();
			}
		}
	}
}
