// Stand-in for the channel SDK's payment (in-app purchase): this device has no store account, so no
// payment is ever taken and each one ends as cancelled. Only a test may set Pay to take one.
using System;

namespace sdkplugin
{
    public class PluginIAP
    {
        public enum PAYRESULT
        {
            SUCCESS,
            CANCEL,
        }

        // Set by tests only, never by the game or the host: plays the store that takes the
        // payment of the order (and tells the game server of it), answering true when paid.
        // Unset, every payment is cancelled.
        public static Func<string, bool> Pay;

        private static PluginIAP instance;

        public static PluginIAP getInstance()
        {
            if (instance == null)
            {
                instance = new PluginIAP();
            }
            return instance;
        }

        // Pays for the product under the game's order id; onResult gets the result and the order
        // id it was for.
        public void payForProduct(string orderId, string productId, double price, Action<PAYRESULT, string> onResult)
        {
            onResult(Pay != null && Pay(orderId) ? PAYRESULT.SUCCESS : PAYRESULT.CANCEL, orderId);
        }
    }
}
