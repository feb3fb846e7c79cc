using System;
using com.quaretra.superstar.app.control.contents;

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

		/// <summary>
		/// Reads what the device's SDK offers: an operator edition plays as a guest only, and a
		/// channel brings its own account, with the logout or account switch that it offers; with
		/// neither the game's own accounts are used.
		/// </summary>
		public static void Open()
		{
			Channel = sdkplugin.PluginUser.getInstance().getChannelId();
			IsOperator = sdkplugin.PluginBridge.isOpe();
			UseGuestOnly = IsOperator;
			UseChannel = !string.IsNullOrEmpty(Channel);
			IsChannelLogout = UseChannel && sdkplugin.PluginUser.getInstance().isSupportFunction("logout");
			IsChannelSwitchAccount = UseChannel && sdkplugin.PluginUser.getInstance().isSupportFunction("accountSwitch");
		}

		public static void Close()
		{
			UseGuestOnly = false;
			UseChannel = false;
		}

		/// <summary>
		/// Returns true when the SDK handles the exit itself. Only a channel SDK has an exit dialog
		/// of its own, whose yes quits the game; on a device without a channel the game asks with
		/// its own popup.
		/// </summary>
		public static bool DoExit()
		{
			if (string.IsNullOrEmpty(sdkplugin.PluginUser.getInstance().getChannelId()))
			{
				return false;
			}
			sdkplugin.PluginUser.getInstance().exit(SystemControl.Quit);
			return true;
		}

		/// <summary>
		/// Starts the store payment under the order id of the purchase (its id zero filled for the
		/// server, as the server's unfinished purchases are checked). A payment taken goes on to
		/// StoreControl.IAP_Done, which checks it with the server; any other answer is a cancel.
		/// </summary>
		public static void TryPurchase(long purchaseObjectId, string productCode, string productNameForIap1, string productNameForIap2, double price)
		{
			string orderId = purchaseObjectId.ToZeroFilledString(16, VersionControl.ServerNumber);
			sdkplugin.PluginIAP.getInstance().payForProduct(orderId, productCode, price, (result, paidOrderId) =>
			{
				if (result == sdkplugin.PluginIAP.PAYRESULT.SUCCESS)
				{
					StoreControl.IAP_Done(purchaseObjectId, paidOrderId);
				}
				else
				{
					StoreControl.IAP_Cancel();
				}
			});
		}

		/// <summary>
		/// The channel SDK's floating button: there is none here, so its calls do nothing.
		/// </summary>
		public static class FBtn
		{
			public static void Enable(bool enable)
			{
			}

			public static void Reset()
			{
			}

			public static void Show()
			{
			}

			public static void Clear()
			{
			}

			public static void Lock()
			{
			}

			public static void Unlock()
			{
			}
		}
	}
}
