using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A movie saved by the movie editor; <see cref="LibraryItem.FullPath"/> is its XML file.
    /// </summary>
    public class MovieItem : LibraryItem
    {
        /// <summary>
        /// Library type is always Movies and source type always Undefined; callers cannot choose
        /// either.
        /// </summary>
        public MovieItem(Guid uniqueID, string fullPath, string name, string description, TimeSpan startTime, TimeSpan stopTime,
            BitmapSource thumbNail)
            : base(uniqueID, fullPath, name, description, startTime, stopTime, thumbNail, LibraryName.Movies, SourceType.Undefined)
        {
        }
    }
}
