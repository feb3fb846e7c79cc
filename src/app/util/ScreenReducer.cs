using System.Collections.Generic;
using UnityEngine;

namespace com.quaretra.superstar.app.util
{
    /// <summary>
    /// Renders at a reduced resolution for the quality setting.
    /// </summary>
    public static class ScreenReducer
    {
        public class ResolutionInfo
        {
            public readonly int height;

            public ResolutionInfo(int width, int height)
            {
                this.height = height;
            }
        }

        public static List<ResolutionInfo> Resolutions = new List<ResolutionInfo>();

        // The screen's own size, as it was before the first change.
        private static int fullWidth;
        private static int fullHeight;

        /// <summary>
        /// Applies the resolution of the quality; -1 is the full resolution. A quality renders no
        /// higher than its resolution, in the screen's shape.
        /// </summary>
        public static void ResetResolution(int quality)
        {
            if (fullHeight == 0)
            {
                fullWidth = Screen.width;
                fullHeight = Screen.height;
            }
            float scale = 1f;
            if (0 <= quality && quality < Resolutions.Count)
            {
                scale = Mathf.Min(1f, Resolutions[quality].height / (float)fullHeight);
            }
            Screen.SetResolution(Mathf.RoundToInt(fullWidth * scale), Mathf.RoundToInt(fullHeight * scale), true);
        }
    }
}
