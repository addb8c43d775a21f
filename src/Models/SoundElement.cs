using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A music or sound effect on the sound timeline.
    /// </summary>
    public class SoundElement : MovieElement
    {
        /// <summary>
        /// Only the length is kept: start 0:05 and stop 0:20 give 0:15; stop before start gives
        /// negative.
        /// </summary>
        public SoundElement(Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType, string fullPath,
            TimeSpan startTime, TimeSpan stopTime, string name, string description)
            : base(uniqueID, thumbNail, libraryType, fullPath, stopTime - startTime, name, description)
        {
        }
    }
}
