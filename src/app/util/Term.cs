using System;

namespace com.quaretra.superstar.app.util
{
    /// <summary>
    /// A period of time, e.g. the display term of a store item.
    /// </summary>
    public class Term
    {
        public Term()
        {
        }

        public Term(DateTime startAt, DateTime endAt)
        {
            StartAt = startAt;
            EndAt = endAt;
            IsValid = true;
        }

        public DateTime StartAt { get; private set; }

        public DateTime EndAt { get; private set; }

        /// <summary>
        /// False when the record sets no period.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Always true for an invalid term: a record without a period is always shown.
        /// </summary>
        public bool Contains(DateTime time)
        {
            return !IsValid || (StartAt <= time && time < EndAt);
        }
    }
}
