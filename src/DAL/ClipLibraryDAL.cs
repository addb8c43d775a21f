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
    /// Keeps the clip library in one XML file of the user's folder: the user's pictures and videos,
    /// the titles and the intro and outro.
    /// </summary>
    public class ClipLibraryDAL
    {
        /// <summary>
        /// What the clip library checks of a clip's file when it loads it again.
        /// </summary>
        public struct ClipParameters
        {
            public DateTime LastModifiedTime;
        }

        /// <summary>
        /// The default titles, intro and outro, in the default data shipped beside the assembly.
        /// </summary>
        internal const string DefaultClipsFile = "DefaultClips.xml";

        private static ClipLibraryDAL m_instance;
        private readonly LibraryXmlFile m_file = new LibraryXmlFile("Clips.xml", "Clips");
        private readonly Dictionary<Guid, XElement> m_addedEntries = new Dictionary<Guid, XElement>();

        private ClipLibraryDAL()
        {
        }

        public static ClipLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new ClipLibraryDAL();
            }

            return m_instance;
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
        public bool GetLibraryItemAt(int index, ref Guid uniqueID, ref string name, ref string fullPath, ref string thumbNailPath,
            ref TimeSpan duration, ref ClipParameters parameters, ref LibraryName libraryType, ref List<TextArea> textAreas,
            ref SourceType sourceType)
        {
            XElement entry = m_file.Entries.ElementAtOrDefault(index);
            if (entry == null)
            {
                return false;
            }

            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            fullPath = (string)entry.Attribute("FullPath");
            thumbNailPath = (string)entry.Attribute("ThumbNailPath");
            duration = (TimeSpan)entry.Attribute("Duration");
            parameters.LastModifiedTime = (DateTime?)entry.Attribute("LastModifiedTime") ?? DateTime.MinValue;
            libraryType = LibraryXmlFile.GetEnum<LibraryName>(entry, "LibraryType");
            textAreas = LibraryXmlFile.GetTextAreas(entry);
            sourceType = LibraryXmlFile.GetEnum<SourceType>(entry, "SourceType");
            return true;
        }

        /// <summary>
        /// Makes the entry of a new picture or video and saves its thumbnail; <see cref="AddClipItemToXmlRootElement"/>
        /// then puts it into the file. False when the file already holds that ID.
        /// </summary>
        public bool AddItem(Guid uniqueID, string name, string fullPath, BitmapSource thumbNail, TimeSpan duration, ClipParameters parameters)
        {
            if (m_file.Find(uniqueID.ToString()) != null)
            {
                return false;
            }

            string thumbNailPath = string.Empty;
            if (thumbNail != null)
            {
                thumbNailPath = Folders.GetThumbnailFilePath(uniqueID + ".png");
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(thumbNail));
                using (FileStream stream = File.Create(thumbNailPath))
                {
                    encoder.Save(stream);
                }
            }

            XElement entry = CreateEntry(uniqueID, name, fullPath, thumbNailPath, duration);
            entry.SetAttributeValue("LastModifiedTime", parameters.LastModifiedTime);
            m_addedEntries[uniqueID] = entry;
            return true;
        }

        /// <summary>
        /// Puts the entry of a clip at the top of the file.
        /// </summary>
        public void AddClipItemToXmlRootElement(ClipItem item)
        {
            AddEntry(item, true);
        }

        /// <summary>
        /// Puts the entry that <see cref="AddItem"/> made for the clip, or else one made from the clip,
        /// at the top or the end of the file.
        /// </summary>
        internal void AddEntry(ClipItem item, bool atTop)
        {
            XElement entry;
            if (m_addedEntries.TryGetValue(item.UniqueID, out entry))
            {
                m_addedEntries.Remove(item.UniqueID);
            }
            else
            {
                entry = CreateEntry(item.UniqueID, item.Name, item.FullPath, item.ThumbNailPath, item.StopTime - item.StartTime);
            }

            entry.SetAttributeValue("LibraryType", item.LibraryType);
            entry.SetAttributeValue("SourceType", item.SourceType);
            TitleItem title = item as TitleItem;
            if (title != null)
            {
                entry.Add(LibraryXmlFile.CreateTextAreas(title.SupportedAreas));
            }

            m_file.Add(entry, atTop);
        }

        /// <summary>
        /// Moves the source entry to just before the target entry; false when either is missing.
        /// </summary>
        public bool SwitchClipItemToRootElement(string sourceID, string targetID)
        {
            return m_file.Switch(sourceID, targetID);
        }

        /// <summary>
        /// Drops the entry and its saved thumbnail; false when it is not there.
        /// </summary>
        public bool RemoveClipItemToRootElement(string uniqueID)
        {
            File.Delete(Folders.GetThumbnailFilePath(uniqueID + ".png"));
            return m_file.Remove(uniqueID);
        }

        /// <summary>
        /// Renames the entry; false when it is not there.
        /// </summary>
        public bool Rename(string uniqueID, string oldName, string newName)
        {
            return m_file.Rename(uniqueID, oldName, newName);
        }

        private static XElement CreateEntry(Guid uniqueID, string name, string fullPath, string thumbNailPath, TimeSpan duration)
        {
            return new XElement("Clip",
                new XAttribute("UniqueID", uniqueID),
                new XAttribute("Name", name),
                new XAttribute("FullPath", fullPath),
                new XAttribute("ThumbNailPath", thumbNailPath),
                new XAttribute("Duration", duration));
        }
    }
}
