/*
 * Converts 0 to 255 byte-style colour channels into Unity Color values, which use 0 to 1 floats,
 * and exposes a fixed palette named after its channel values.
 */
using UnityEngine;

namespace com.quaretra.superstar.app {
    public class SSColor  {
        /// <summary>
        /// Each channel is divided by 255.0f, so 0 maps to 0, 255 maps to 1 and 128 maps to about
        /// 0.502; alpha is fixed at 1 (opaque).
        /// </summary>
        public static Color Convert(int r, int g, int b) {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, 1.0f);
        }

        /// <summary>
        /// Inputs are not clamped, so a channel above 255 or below 0 yields a component outside the
        /// 0 to 1 range.
        /// </summary>
        public static Color Convert(int r, int g, int b, int a) {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
        }

        /// <summary>
        /// Each read builds a new Color through Convert. Color is a struct, so a caller that
        /// changes the result does not change the palette.
        /// </summary>
        public static Color RGB_255_0_70
        {
            get { return SSColor.Convert(255, 0, 70); }
        }
        public static Color RGB_232_6_128
        {
            get { return SSColor.Convert(232, 6, 128); }
        }
        public static Color RGB_0_183_238
        {
            get { return SSColor.Convert(0, 183, 238); }
        }
        public static Color RGB_0_226_133
        {
            get { return SSColor.Convert(0, 226, 133); }
        }
        public static Color RGB_255_241_0
        {
            get { return SSColor.Convert(255, 241, 0); }
        }
        public static Color RGB_246_210_141
        {
            get { return SSColor.Convert(246, 210, 141); }
        }
        public static Color RGB_255_0_190
        {
            get { return SSColor.Convert(255, 0, 190); }
        }
        public static Color RGB_251_199_0
        {
            get { return SSColor.Convert(251, 199, 0); }
        }
        public static Color RGB_0_216_255
        {
            get { return SSColor.Convert(0, 216, 255); }
        }
        public static Color RGB_117_0_207
        {
            get { return SSColor.Convert(117, 0, 207); }
        }
        public static Color RGB_98_2_173
        {
            get { return SSColor.Convert(98, 2, 173); }
        }
    }
}
