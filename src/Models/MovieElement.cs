/*
 * Holds the shared state of a timeline element and its place on the timeline. The constructor sets
 * only the reference stop time, to the given duration, so the reference span starts at 0 and ends
 * at that duration. A timeline moves the element by setting ReferenceStartTime and
 * ReferenceStopTime, and Duration is worked out from them on each read. Width and Margin hold
 * layout values with change notifications, and they start at 0 and an empty Thickness. Release
 * drops the thumbnail through the property setter, so bound views are told of the change.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The members that every timeline element shares. A new element sits at 0 … its duration
    /// until a timeline places it.
    /// </summary>
    public abstract class MovieElement : PropertyChangedBase, IMovieElement
    {
        private BitmapSource m_thumbNail;
        private TimeSpan m_referenceStartTime;
        private TimeSpan m_referenceStopTime;
        private double m_width;
        private Thickness m_margin;

        protected MovieElement(Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType, string fullPath,
            TimeSpan duration, string name, string description)
        {
            UniqueID = uniqueID;
            m_thumbNail = thumbNail;
            LibraryType = libraryType;
            FullPath = fullPath;
            m_referenceStopTime = duration;
            Name = name;
            Description = description;
        }

        public Guid UniqueID { get; private set; }

        public string Name { get; private set; }

        public string FullPath { get; private set; }

        public string Description { get; private set; }

        public BitmapSource ThumbNail
        {
            get { return m_thumbNail; }
            set { SetProperty(ref m_thumbNail, value); }
        }

        public LibraryName LibraryType { get; private set; }

        public TimeSpan ReferenceStartTime
        {
            get { return m_referenceStartTime; }
            set { SetProperty(ref m_referenceStartTime, value); }
        }

        public TimeSpan ReferenceStopTime
        {
            get { return m_referenceStopTime; }
            set { SetProperty(ref m_referenceStopTime, value); }
        }

        /// <summary>
        /// Duration raises no change notification of its own, so a view bound to it is not told
        /// when either reference time changes.
        /// </summary>
        public TimeSpan Duration
        {
            // For example, with the reference times set to 2 s and 5 s, Duration is 3 s.
            get { return m_referenceStopTime - m_referenceStartTime; }
        }

        public double Width
        {
            get { return m_width; }
            set { SetProperty(ref m_width, value); }
        }

        public Thickness Margin
        {
            get { return m_margin; }
            set { SetProperty(ref m_margin, value); }
        }

        /// <summary>
        /// A second call raises nothing, because SetProperty sees that the value is already null.
        /// </summary>
        public void Release()
        {
            ThumbNail = null;
        }
    }
}
