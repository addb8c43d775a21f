using System;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A transition element on the video timeline.
    /// </summary>
    public interface ITransition : IMovieElement
    {
        /// <summary>
        /// Gets the ID of the library transition that the element was made from.
        /// </summary>
        Guid TransitionID { get; }
    }
}
