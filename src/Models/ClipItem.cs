using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A picture, video, intro or outro of the clip library.
    /// </summary>
    public class ClipItem : LibraryItem
    {
        public ClipItem(Guid uniqueID, string fullPath, string name, string description, TimeSpan startTime, TimeSpan stopTime,
            BitmapSource thumbNail, LibraryName libraryType, SourceType sourceType, string thumbNailPath)
            : base(uniqueID, fullPath, name, description, startTime, stopTime, thumbNail, libraryType, sourceType)
        {
            ThumbNailPath = thumbNailPath;
        }

        /// <summary>
        /// Gets the path of the saved thumbnail picture; empty when there is none.
        /// </summary>
        public string ThumbNailPath { get; private set; }
    }
}
