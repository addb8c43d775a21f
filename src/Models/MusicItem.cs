using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A music or sound effect of the music library.
    /// </summary>
    public class MusicItem : LibraryItem
    {
        /// <summary>
        /// Unlike movies and transitions, the library type and source type come from the caller
        /// rather than being fixed.
        /// </summary>
        public MusicItem(Guid uniqueID, string fullPath, string name, string description, TimeSpan startTime, TimeSpan stopTime,
            BitmapSource thumbNail, LibraryName libraryType, SourceType sourceType)
            : base(uniqueID, fullPath, name, description, startTime, stopTime, thumbNail, libraryType, sourceType)
        {
        }
    }
}
