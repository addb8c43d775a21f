using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.DAL
{
    /// <summary>
    /// Keeps the music library in one XML file of the user's folder.
    /// </summary>
    public class MusicLibraryDAL
    {
        private static MusicLibraryDAL m_instance;
        private readonly LibraryXmlFile m_file = new LibraryXmlFile("Music.xml", "Music");
        private readonly Dictionary<Guid, XElement> m_addedEntries = new Dictionary<Guid, XElement>();

        private MusicLibraryDAL()
        {
        }

        public static MusicLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new MusicLibraryDAL();
            }

            return m_instance;
        }

        /// <summary>
        /// Gets the list icon of the sound effects or of the music, shipped in the default data.
        /// </summary>
        public BitmapSource GetThumbnail(bool isSoundEffect)
        {
            return Images.GetImageThumbnail(Path.Combine(Folders.GetDefaultData(), "Icons", isSoundEffect ? "SoundEffect.png" : "Music.png"));
        }

        /// <summary>
        /// Gets the number of entries in the file.
        /// </summary>
        public int LibraryItemsCount
        {
            get { return m_file.Entries.Count; }
        }

        /// <summary>
        /// Reads the entry at the index of the file; false when there is none.
        /// </summary>
        public bool GetLibraryItemAt(int index, out Guid uniqueID, out string name, out string location, out LibraryName libraryName,
            out SourceType sourceType)
        {
            uniqueID = Guid.Empty;
            name = location = string.Empty;
            libraryName = LibraryName.Undefined;
            sourceType = SourceType.Undefined;
            XElement entry = m_file.Entries.ElementAtOrDefault(index);
            if (entry == null)
            {
                return false;
            }

            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            location = (string)entry.Attribute("FullPath");
            libraryName = LibraryXmlFile.GetEnum<LibraryName>(entry, "LibraryType");
            sourceType = LibraryXmlFile.GetEnum<SourceType>(entry, "SourceType");
            return true;
        }

        /// <summary>
        /// Makes the entry of a new sound; <see cref="AddMusicItemToRootElement"/> then puts it into the file.
        /// False when the file already holds that ID.
        /// </summary>
        public bool AddItem(Guid uniqueID, string name, string filePath, LibraryName libraryName, SourceType sourceType)
        {
            if (m_file.Find(uniqueID.ToString()) != null)
            {
                return false;
            }

            m_addedEntries[uniqueID] = new XElement("Sound",
                new XAttribute("UniqueID", uniqueID),
                new XAttribute("Name", name),
                new XAttribute("FullPath", filePath),
                new XAttribute("LibraryType", libraryName),
                new XAttribute("SourceType", sourceType));
            return true;
        }

        /// <summary>
        /// Puts the entry that <see cref="AddItem"/> made for the sound at the top of the file.
        /// </summary>
        public void AddMusicItemToRootElement(MusicItem item)
        {
            XElement entry;
            if (m_addedEntries.TryGetValue(item.UniqueID, out entry))
            {
                m_addedEntries.Remove(item.UniqueID);
                m_file.Add(entry, true);
            }
        }

        /// <summary>
        /// Moves the source entry to just before the target entry; false when either is missing.
        /// </summary>
        public bool SwitchMusicItemToRootElement(string sourceID, string targetID)
        {
            return m_file.Switch(sourceID, targetID);
        }

        /// <summary>
        /// Drops the entry; false when it is not there.
        /// </summary>
        public bool RemoveMusicItemToRootElement(string uniqueID)
        {
            return m_file.Remove(uniqueID);
        }

        /// <summary>
        /// Renames the entry; false when it is not there.
        /// </summary>
        public bool Rename(string uniqueID, string oldName, string newName)
        {
            return m_file.Rename(uniqueID, oldName, newName);
        }
    }
}
