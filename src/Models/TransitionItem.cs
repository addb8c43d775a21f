using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A transition of the transition library; its stop time is its default duration.
    /// </summary>
    public class TransitionItem : LibraryItem
    {
        /// <summary>
        /// Library type is always Transitions; stopTime carries the default duration.
        /// </summary>
        public TransitionItem(Guid uniqueID, string fullPath, string name, string description, TimeSpan startTime, TimeSpan stopTime,
            BitmapSource thumbNail, SourceType sourceType, string thumbnailPath)
            : base(uniqueID, fullPath, name, description, startTime, stopTime, thumbNail, LibraryName.Transitions, sourceType)
        {
            // Kept beside the thumbnail image and set only here, since the setter is private.
            ThumbnailPath = thumbnailPath;
        }

        public string ThumbnailPath { get; private set; }
    }
}
