using System;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A timeline element that uses a part of its source file, and can be split and trimmed.
    /// </summary>
    public interface ISplitableMovieElement : IMovieElement
    {
        /// <summary>
        /// Gets or sets the start of the part of the source file in use.
        /// </summary>
        TimeSpan StartTime { get; set; }

        /// <summary>
        /// Gets or sets the stop of the part of the source file in use.
        /// </summary>
        TimeSpan StopTime { get; set; }
    }
}
