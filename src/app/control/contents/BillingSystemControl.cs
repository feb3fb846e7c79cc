using System.Collections.Generic;
using com.quaretra.superstar.client.storage;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// Billing configuration of the channel; its Data are the rows of the billing table.
    /// </summary>
    public static class BillingSystemControl
    {
        public class Data
        {
            /// <summary>
            /// Which billing is missing: 1 message billing, 2 channel billing, 3 or 4 message
            /// billing on CU or EGAME SIMs.
            /// </summary>
            public short IsExist { get; set; }
            /// <summary>
            /// The top price allowed for message-first ("special") purchase.
            /// </summary>
            public int LimitedPrice { get; set; }
        }

        public static Dictionary<short, Data> Map { get; private set; }

        public static void Open()
        {
            Map = new Dictionary<short, Data>(Storage<short, Data>.Count);
            foreach (var pair in Storage<short, Data>.KeyValues)
            {
                Map.Add(pair.Key, pair.Value);
            }
        }
    }
}
