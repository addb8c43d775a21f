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
    /// Keeps the graphic library in one XML file of the user's folder, filled from the default graphics
    /// shipped beside the assembly.
    /// </summary>
    public class GraphicLibraryDAL : DefaultsLibraryDAL
    {
        private static GraphicLibraryDAL m_instance;

        private GraphicLibraryDAL()
            : base("Graphics.xml", "Graphics")
        {
        }

        public static GraphicLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new GraphicLibraryDAL();
            }

            return m_instance;
        }

        /// <summary>
        /// Loads the default graphics and empties the user's file.
        /// </summary>
        public void ReLoadDefaultGraphicLibrary()
        {
            ReloadDefaults();
        }

        /// <summary>
        /// Reads the default graphic at the index, with its thumbnail; false when there is none.
        /// </summary>
        public bool GetLibraryItemAt(int index, ref Guid uniqueID, ref string name, ref string path, ref string thumbnailPath,
            ref string fileName, ref BitmapSource thumbnail, ref TimeSpan duration, ref int textType, ref List<TextArea> supportedAreas,
            ref SourceType sourceType, ref GraphicLocation location, ref int size)
        {
            XElement entry = GetDefaultAt(index);
            if (entry == null)
            {
                return false;
            }

            ReadGraphic(entry, ref uniqueID, ref name, ref path, ref thumbnailPath, ref fileName, ref duration, ref textType,
                ref supportedAreas, ref sourceType, ref location, ref size);
            thumbnail = Images.GetImageThumbnail(thumbnailPath);
            return true;
        }

        /// <summary>
        /// Reads the entry at the index of the user's file; false when there is none.
        /// </summary>
        public bool GetLibraryItemAtDocument(int index, ref Guid uniqueID, ref string name, ref string path, ref string thumbnailPath,
            ref string fileName, ref string description, ref TimeSpan duration, ref int textType, ref List<TextArea> supportedAreas,
            ref SourceType sourceType, ref GraphicLocation location, ref int size)
        {
            XElement entry = m_file.Entries.ElementAtOrDefault(index);
            if (entry == null)
            {
                return false;
            }

            ReadGraphic(entry, ref uniqueID, ref name, ref path, ref thumbnailPath, ref fileName, ref duration, ref textType,
                ref supportedAreas, ref sourceType, ref location, ref size);
            description = (string)entry.Attribute("Description");
            return true;
        }

        /// <summary>
        /// Puts a graphic at the end of the user's file.
        /// </summary>
        public void AddGraphicItemToRootElement(GraphicItem item)
        {
            m_file.Add(new XElement("Graphic",
                new XAttribute("UniqueID", item.UniqueID),
                new XAttribute("Name", item.Name),
                new XAttribute("FullPath", item.FullPath),
                new XAttribute("ThumbnailPath", item.ThumbnailPath),
                new XAttribute("Description", item.Description),
                new XAttribute("Duration", item.StopTime - item.StartTime),
                new XAttribute("TextType", (int)item.TextType),
                new XAttribute("SourceType", item.SourceType),
                new XAttribute("Location", item.Location),
                new XAttribute("Size", item.Size),
                LibraryXmlFile.CreateTextAreas(item.SupportedAreas)), false);
        }

        /// <summary>
        /// Moves the source entry to just before the target entry; false when either is missing.
        /// </summary>
        public bool SwitchGraphicItemToRootElement(string sourceID, string targetID)
        {
            return m_file.Switch(sourceID, targetID);
        }

        private static void ReadGraphic(XElement entry, ref Guid uniqueID, ref string name, ref string path, ref string thumbnailPath,
            ref string fileName, ref TimeSpan duration, ref int textType, ref List<TextArea> supportedAreas, ref SourceType sourceType,
            ref GraphicLocation location, ref int size)
        {
            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            path = LibraryXmlFile.GetPath(entry, "FullPath");
            thumbnailPath = LibraryXmlFile.GetPath(entry, "ThumbnailPath");
            fileName = Path.GetFileName(path);
            duration = (TimeSpan)entry.Attribute("Duration");
            textType = (int)entry.Attribute("TextType");
            supportedAreas = LibraryXmlFile.GetTextAreas(entry);
            sourceType = LibraryXmlFile.GetEnum<SourceType>(entry, "SourceType");
            location = LibraryXmlFile.GetEnum<GraphicLocation>(entry, "Location");
            size = (int)entry.Attribute("Size");
        }
    }
}
