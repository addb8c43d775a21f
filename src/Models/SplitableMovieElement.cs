/*
 * Adds the in and out points within the source file to a timeline element. The base reference span
 * is built from stopTime minus startTime, so 10 s to 25 s gives a span of 0 to 15 s. Later changes
 * to StartTime or StopTime raise notifications but leave the reference times and Duration
 * unchanged.
 */
using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A timeline element that uses the part <see cref="StartTime"/> … <see cref="StopTime"/> of its source file.
    /// </summary>
    public abstract class SplitableMovieElement : MovieElement, ISplitableMovieElement
    {
        private TimeSpan m_startTime;
        private TimeSpan m_stopTime;

        protected SplitableMovieElement(Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType, string fullPath,
            TimeSpan startTime, TimeSpan stopTime, string name, string description)
            : base(uniqueID, thumbNail, libraryType, fullPath, stopTime - startTime, name, description)
        {
            m_startTime = startTime;
            m_stopTime = stopTime;
        }

        public TimeSpan StartTime
        {
            get { return m_startTime; }
            set { SetProperty(ref m_startTime, value); }
        }

        public TimeSpan StopTime
        {
            get { return m_stopTime; }
            set { SetProperty(ref m_stopTime, value); }
        }
    }
}
