/*
 * Holds the shared state of a library entry: its identity, source file path, display name,
 * description, the start and stop times used from the source, thumbnail, kind and origin. Name,
 * FullPath, Filename and ThumbNail raise change notifications through SetProperty, so bound lists
 * update when they are set. The remaining values can be set only here, and the constructor is the
 * only place that sets them. The constructor never sets Filename, so it stays null until a caller
 * assigns it.
 */
using System;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// The members that every library item shares.
    /// </summary>
    public abstract class LibraryItem : PropertyChangedBase, ILibraryItem
    {
        private string m_name;
        private string m_fullPath;
        private string m_filename;
        private BitmapSource m_thumbNail;

        protected LibraryItem(Guid uniqueID, string fullPath, string name, string description, TimeSpan startTime,
            TimeSpan stopTime, BitmapSource thumbNail, LibraryName libraryType, SourceType sourceType)
        {
            UniqueID = uniqueID;
            m_fullPath = fullPath;
            m_name = name;
            Description = description;
            StartTime = startTime;
            StopTime = stopTime;
            m_thumbNail = thumbNail;
            LibraryType = libraryType;
            SourceType = sourceType;
        }

        public Guid UniqueID { get; private set; }

        public string Name
        {
            get { return m_name; }
            // SetProperty skips both the assignment and the event when the new value equals the
            // current one.
            set { SetProperty(ref m_name, value); }
        }

        public string FullPath
        {
            get { return m_fullPath; }
            set { SetProperty(ref m_fullPath, value); }
        }

        public string Description { get; private set; }

        public string Filename
        {
            get { return m_filename; }
            set { SetProperty(ref m_filename, value); }
        }

        public BitmapSource ThumbNail
        {
            get { return m_thumbNail; }
            set { SetProperty(ref m_thumbNail, value); }
        }

        public LibraryName LibraryType { get; private set; }

        public SourceType SourceType { get; private set; }

        public TimeSpan StartTime { get; private set; }

        public TimeSpan StopTime { get; private set; }

        public bool IsRemovable
        {
            // Only items whose origin is AppDefault are kept; every other SourceType, Undefined
            // included, counts as removable.
            get { return SourceType != SourceType.AppDefault; }
        }
    }
}
