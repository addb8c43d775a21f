using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// An item of a collection library.
    /// </summary>
    public interface ILibraryItem
    {
        Guid UniqueID { get; }

        string Name { get; set; }

        string FullPath { get; }

        string Description { get; }

        string Filename { get; set; }

        BitmapSource ThumbNail { get; set; }

        LibraryName LibraryType { get; }

        SourceType SourceType { get; }

        /// <summary>
        /// Gets the start of the part of the source that the item uses.
        /// </summary>
        TimeSpan StartTime { get; }

        /// <summary>
        /// Gets the stop of the part of the source that the item uses.
        /// </summary>
        TimeSpan StopTime { get; }

        /// <summary>
        /// Gets a value indicating whether the user may remove the item: false for what the application ships.
        /// </summary>
        bool IsRemovable { get; }
    }
}
