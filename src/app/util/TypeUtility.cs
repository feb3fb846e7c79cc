using System;

namespace com.quaretra.superstar.app.util
{
    public static class TypeUtility
    {
        /// <summary>
        /// The display term of a table record, adjusted by the two margins.
        /// </summary>
        public static Term ToTerm(object asset, int startMargin, int endMargin)
        {
            throw new NotImplementedException();
        }
    }
}
