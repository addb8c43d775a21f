/*
 * A timeline transition that carries a second Guid, TransitionID, apart from its UniqueID, and
 * both are fixed at construction. The given duration passes straight to the base, so its reference
 * span starts as 0 to that duration.
 */
using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A transition between two clips on the video timeline.
    /// </summary>
    public class TransitionElement : MovieElement, ITransition
    {
        public TransitionElement(Guid transitionID, Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType,
            TimeSpan duration, string fullPath, string name, string description)
            : base(uniqueID, thumbNail, libraryType, fullPath, duration, name, description)
        {
            TransitionID = transitionID;
        }

        public Guid TransitionID { get; private set; }
    }
}
