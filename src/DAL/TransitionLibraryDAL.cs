using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.DAL
{
    /// <summary>
    /// Keeps the transition library in one XML file of the user's folder, filled from the default transitions
    /// shipped beside the assembly. A transition's file is its picture, which is also its thumbnail.
    /// </summary>
    public class TransitionLibraryDAL : DefaultsLibraryDAL
    {
        private static TransitionLibraryDAL m_instance;

        private TransitionLibraryDAL()
            : base("Transitions.xml", "Transitions")
        {
        }

        public static TransitionLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TransitionLibraryDAL();
            }

            return m_instance;
        }

        /// <summary>
        /// Loads the default transitions and empties the user's file.
        /// </summary>
        public void ReloadTransitionXmlfile()
        {
            ReloadDefaults();
        }

        /// <summary>
        /// Reads the default transition at the index, with its thumbnail; false when there is none.
        /// </summary>
        public bool GetLibraryItemAt(int index, ref Guid uniqueID, ref string name, ref string fileName, ref string description,
            ref string filePath, ref BitmapSource thumbnail, ref TimeSpan duration, ref SourceType sourceType)
        {
            XElement entry = GetDefaultAt(index);
            if (entry == null)
            {
                return false;
            }

            ReadTransition(entry, ref uniqueID, ref name, ref fileName, ref description, ref filePath, ref duration, ref sourceType);
            thumbnail = Images.GetImageThumbnail(filePath);
            return true;
        }

        /// <summary>
        /// Reads the entry at the index of the user's file, with the path of its thumbnail; false when there is none.
        /// </summary>
        public bool GetLibraryItemAtDocument(int index, ref Guid uniqueID, ref string name, ref string fileName, ref string description,
            ref string filePath, ref string thumbnailPath, ref TimeSpan duration, ref SourceType sourceType)
        {
            XElement entry = m_file.Entries.ElementAtOrDefault(index);
            if (entry == null)
            {
                return false;
            }

            ReadTransition(entry, ref uniqueID, ref name, ref fileName, ref description, ref filePath, ref duration, ref sourceType);
            thumbnailPath = filePath;
            return true;
        }

        /// <summary>
        /// Puts a transition at the end of the user's file.
        /// </summary>
        public void AddTransitionItemToRootElement(TransitionItem item)
        {
            m_file.Add(new XElement("Transition",
                new XAttribute("UniqueID", item.UniqueID),
                new XAttribute("Name", item.Name),
                new XAttribute("Description", item.Description),
                new XAttribute("FullPath", item.FullPath),
                new XAttribute("Duration", item.StopTime - item.StartTime),
                new XAttribute("SourceType", item.SourceType)), false);
        }

        /// <summary>
        /// Moves the source entry to just before the target entry; false when either is missing.
        /// </summary>
        public bool SwitchTransitionItemToRootElement(string sourceID, string targetID)
        {
            return m_file.Switch(sourceID, targetID);
        }

        private static void ReadTransition(XElement entry, ref Guid uniqueID, ref string name, ref string fileName, ref string description,
            ref string filePath, ref TimeSpan duration, ref SourceType sourceType)
        {
            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            description = (string)entry.Attribute("Description");
            filePath = LibraryXmlFile.GetPath(entry, "FullPath");
            fileName = Path.GetFileName(filePath);
            duration = (TimeSpan)entry.Attribute("Duration");
            sourceType = LibraryXmlFile.GetEnum<SourceType>(entry, "SourceType");
        }
    }
}
