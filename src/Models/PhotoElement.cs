/*
 * Declares a picture element whose only difference from ClipElement is its type, since both
 * forward identical arguments to SplitableMovieElement.
 */
using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A picture on the video timeline.
    /// </summary>
    public class PhotoElement : SplitableMovieElement
    {
        /// <summary>
        /// Passes all arguments straight to the base constructor; libraryType is taken from the
        /// caller rather than fixed, unlike MovieItem or GraphicItem.
        /// </summary>
        public PhotoElement(Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType, string fullPath,
            TimeSpan startTime, TimeSpan stopTime, string name, string description)
            : base(uniqueID, thumbNail, libraryType, fullPath, startTime, stopTime, name, description)
        {
        }
    }
}
