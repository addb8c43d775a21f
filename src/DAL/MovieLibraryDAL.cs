using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.DAL
{
    /// <summary>
    /// Keeps the list of saved movies in one XML file of the user's folder. A saved movie is an XML file
    /// written by the movie editor: its name is the file's name, and its length the root's Duration attribute.
    /// </summary>
    public class MovieLibraryDAL
    {
        private static MovieLibraryDAL m_instance;
        /// <summary>
        /// The file is read on the first call that touches its entries, not here.
        /// </summary>
        private readonly LibraryXmlFile m_file = new LibraryXmlFile("Movies.xml", "Movies");
        private BitmapSource m_thumbNail;

        private MovieLibraryDAL()
        {
        }

        /// <summary>
        /// The instance is created lazily and shared, so every caller works on one list.
        /// </summary>
        public static MovieLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new MovieLibraryDAL();
            }

            return m_instance;
        }

        /// <summary>
        /// Gets the number of movies in the list.
        /// </summary>
        public int LibraryItemsCount
        {
            // Every entry is read again on each call.
            get { return m_file.Entries.Count; }
        }

        /// <summary>
        /// Puts a saved movie at the top of the list; false when its file is missing or already listed.
        /// </summary>
        public bool AddMovieToLibraryXML(string path)
        {
            // The path is compared as exact text, so another spelling of the same file gets a
            // second entry.
            if (!File.Exists(path) || m_file.Find(path, "FullPath") != null)
            {
                return false;
            }

            // New movies go first. The Guid is written in XmlConvert form, and ReadMovie casts it
            // back.
            m_file.Add(new XElement("Movie",
                new XAttribute("UniqueID", Guid.NewGuid()),
                new XAttribute("Name", Path.GetFileNameWithoutExtension(path)),
                new XAttribute("FullPath", path)), true);
            return true;
        }

        /// <summary>
        /// Reads the listed movie of that file; false when it is not listed.
        /// </summary>
        public bool GetMovieByXmlPath(string path, out Guid uniqueID, out string name, out string xmlFilePath, out TimeSpan duration,
            out BitmapSource thumbNail)
        {
            return ReadMovie(m_file.Find(path, "FullPath"), out uniqueID, out name, out xmlFilePath, out duration, out thumbNail);
        }

        /// <summary>
        /// Reads the movie at the index of the list; false when there is none. Location and XML file are the movie's file.
        /// </summary>
        public bool GetMovieAt(int index, out Guid uniqueID, out string name, out string location, out string xmlFilePath,
            out TimeSpan duration, out BitmapSource thumbNail)
        {
            // ElementAtOrDefault gives null for a negative or too-large index, and ReadMovie turns
            // that into false.
            bool found = ReadMovie(m_file.Entries.ElementAtOrDefault(index), out uniqueID, out name, out xmlFilePath, out duration, out thumbNail);
            location = xmlFilePath;
            return found;
        }

        /// <summary>
        /// Moves the source movie to just before the target movie, by name; false when either is missing or both names find one entry.
        /// </summary>
        public bool SwitchMovieItemToRootElement(string sourceName, string targetName)
        {
            // Names need not be unique; the first entry with each name is used.
            return m_file.Switch(sourceName, targetName, "Name");
        }

        /// <summary>
        /// Drops the movie of that name from the list; false when it is not there.
        /// </summary>
        public bool RemoveMovie(string name)
        {
            return m_file.Remove(name, "Name");
        }

        /// <summary>
        /// Renames a saved movie's file and its entry.
        /// </summary>
        /// <returns>The new path of the movie's file.</returns>
        public string RenameMovieXmlfile(string path, string newName)
        {
            // The folder and extension are kept, so "movies\a.xml" renamed to "b" becomes
            // "movies\b.xml".
            string newPath = Path.Combine(Path.GetDirectoryName(path), newName + Path.GetExtension(path));
            // The file moves before the entry changes, so a failed move leaves the list as it was.
            // A file that is not listed is still renamed.
            File.Move(path, newPath);
            XElement entry = m_file.Find(path, "FullPath");
            if (entry != null)
            {
                entry.SetAttributeValue("Name", newName);
                entry.SetAttributeValue("FullPath", newPath);
                m_file.Save();
            }

            return newPath;
        }

        private bool ReadMovie(XElement entry, out Guid uniqueID, out string name, out string xmlFilePath, out TimeSpan duration,
            out BitmapSource thumbNail)
        {
            // Out values are set first, so a false return hands back empty values.
            uniqueID = Guid.Empty;
            name = xmlFilePath = string.Empty;
            duration = TimeSpan.Zero;
            thumbNail = null;
            if (entry == null)
            {
                return false;
            }

            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            xmlFilePath = (string)entry.Attribute("FullPath");
            // The movie's own file is opened on every read, and a missing file throws here.
            // Duration is xs:duration text, so "PT1M30S" reads as 1:30; an absent attribute means
            // zero.
            duration = (TimeSpan?)XDocument.Load(xmlFilePath).Root.Attribute("Duration") ?? TimeSpan.Zero;
            if (m_thumbNail == null)
            {
                // One icon image is loaded once and handed to every movie.
                m_thumbNail = Images.GetImageThumbnail(Path.Combine(Folders.GetDefaultData(), "Icons", "Movie.png"));
            }

            thumbNail = m_thumbNail;
            return true;
        }
    }
}
