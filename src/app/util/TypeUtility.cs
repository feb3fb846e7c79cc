using System;
using com.quaretra.superstar.client.model.asset;

namespace com.quaretra.superstar.app.util
{
    public static class TypeUtility
    {
        /// <summary>
        /// The display term of a table record, adjusted by the two margins (minutes added to the
        /// start and to the end). A record without a term gives an invalid term.
        /// </summary>
        public static Term ToTerm(object asset, int startMargin, int endMargin)
        {
            TermData data = asset as TermData;
            if (data == null || !data.startAt.HasValue || !data.endAt.HasValue)
            {
                return new Term();
            }
            return new Term(data.startAt.Value.AddMinutes(startMargin), data.endAt.Value.AddMinutes(endMargin));
        }
    }
}
