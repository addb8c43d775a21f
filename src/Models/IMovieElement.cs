using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// An element on a timeline.
    /// </summary>
    public interface IMovieElement
    {
        Guid UniqueID { get; }

        string Name { get; }

        string FullPath { get; }

        string Description { get; }

        /// <summary>
        /// Settable, so the thumbnail can be replaced after creation; Release lets go of it.
        /// </summary>
        BitmapSource ThumbNail { get; set; }

        LibraryName LibraryType { get; }

        /// <summary>
        /// Gets or sets where the element starts on the timeline.
        /// </summary>
        TimeSpan ReferenceStartTime { get; set; }

        /// <summary>
        /// Gets or sets where the element stops on the timeline.
        /// </summary>
        TimeSpan ReferenceStopTime { get; set; }

        /// <summary>
        /// Gets how long the element lasts on the timeline.
        /// </summary>
        TimeSpan Duration { get; }

        /// <summary>
        /// Width and Margin are WPF layout values kept in the model beside the reference times.
        /// </summary>
        double Width { get; set; }

        Thickness Margin { get; set; }

        /// <summary>
        /// Lets go of the element's thumbnail.
        /// </summary>
        void Release();
    }
}
