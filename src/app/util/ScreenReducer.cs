using System;
using System.Collections.Generic;

namespace com.quaretra.superstar.app.util
{
    /// <summary>
    /// Renders at a reduced resolution for the quality setting.
    /// </summary>
    public static class ScreenReducer
    {
        public class ResolutionInfo
        {
            private readonly int width;
            private readonly int height;

            public ResolutionInfo(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }

        public static List<ResolutionInfo> Resolutions = new List<ResolutionInfo>();

        /// <summary>
        /// Applies the resolution of the quality; -1 is the full resolution.
        /// </summary>
        public static void ResetResolution(int quality)
        {
            throw new NotImplementedException();
        }
    }
}
