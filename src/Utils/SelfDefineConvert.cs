using System;

namespace Calvirel.BrabeLor.Utils
{
    /// <summary>
    /// Converts between a time on a timeline and its width in pixels.
    /// </summary>
    public static class SelfDefineConvert
    {
        /// <summary>
        /// The timeline's scale: pixels for one second.
        /// </summary>
        private const double PixelsPerSecond = 50d;

        /// <summary>
        /// Gets the width in pixels of a time.
        /// </summary>
        public static double ConvertTimeSpanToDouble(this TimeSpan time)
        {
            return time.TotalSeconds * PixelsPerSecond;
        }

        /// <summary>
        /// Gets the time of a width in pixels, to the millisecond.
        /// </summary>
        public static TimeSpan ConvertDoubleToTimeSpan(this double width)
        {
            return TimeSpan.FromMilliseconds(Math.Round(width * 1000d / PixelsPerSecond));
        }
    }
}
