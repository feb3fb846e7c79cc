using System;

namespace com.quaretra.superstar.app.util
{
    /// <summary>
    /// A period of time, e.g. the display term of a store item.
    /// </summary>
    public class Term
    {
        public DateTime StartAt { get; private set; }

        public DateTime EndAt { get; private set; }

        /// <summary>
        /// False when the record sets no period.
        /// </summary>
        public bool IsValid { get; private set; }

        public bool Contains(DateTime time)
        {
            throw new NotImplementedException();
        }
    }
}
