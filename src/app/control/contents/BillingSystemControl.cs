using System.Collections.Generic;

namespace com.quaretra.superstar.app.control.contents
{
    /// <summary>
    /// Billing configuration of the channel.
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
    }
}
