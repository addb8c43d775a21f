using System;

namespace Calvirel.BrabeLor.Utils
{
    /// <summary>
    /// Reads the length of media files, with TagLibSharp.
    /// </summary>
    public static class DirectShowUtil
    {
        /// <summary>
        /// Gets the length of a sound file.
        /// </summary>
        public static TimeSpan GetAudioDuration(string path)
        {
            return GetDuration(path);
        }

        /// <summary>
        /// Gets the length of a video file.
        /// </summary>
        public static TimeSpan GetVideoDuration(string path)
        {
            return GetDuration(path);
        }

        private static TimeSpan GetDuration(string path)
        {
            using (TagLib.File file = TagLib.File.Create(path))
            {
                return file.Properties.Duration;
            }
        }
    }
}
