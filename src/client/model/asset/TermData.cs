using System;

namespace com.quaretra.superstar.client.model.asset
{
    /// <summary>
    /// Table row with an optional display term; a row without both times has none.
    /// </summary>
    public class TermData
    {
        public DateTime? startAt;
        public DateTime? endAt;
    }
}
