using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Calvirel.BrabeLor.Models;

namespace Calvirel.BrabeLor.DAL
{
    /// <summary>
    /// The default titles shipped with the application; the clip library's file keeps them once added.
    /// </summary>
    public class TitlesLibraryDAL
    {
        private static TitlesLibraryDAL m_instance;
        private List<XElement> m_titles;

        private TitlesLibraryDAL()
        {
        }

        public static TitlesLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new TitlesLibraryDAL();
            }

            return m_instance;
        }

        /// <summary>
        /// Gets the number of default titles.
        /// </summary>
        public int LibraryItemsCount
        {
            get { return Titles.Count; }
        }

        private List<XElement> Titles
        {
            get
            {
                if (m_titles == null)
                {
                    m_titles = LibraryXmlFile.LoadDefaults(ClipLibraryDAL.DefaultClipsFile).Where(entry => entry.Name == "Title").ToList();
                }

                return m_titles;
            }
        }

        /// <summary>
        /// Reads the default title at the index; false when there is none. The caller makes the thumbnail from the picture.
        /// </summary>
        public bool GetLibraryItemAt(int index, ref Guid uniqueID, ref string name, ref string fullPath, ref BitmapSource thumbNail,
            ref TimeSpan duration, ref List<TextArea> textAreas, ref LibraryName libraryType, ref SourceType sourceType)
        {
            XElement entry = Titles.ElementAtOrDefault(index);
            if (entry == null)
            {
                return false;
            }

            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            fullPath = LibraryXmlFile.GetPath(entry, "FullPath");
            duration = (TimeSpan)entry.Attribute("Duration");
            textAreas = LibraryXmlFile.GetTextAreas(entry);
            libraryType = LibraryXmlFile.GetEnum<LibraryName>(entry, "LibraryType");
            sourceType = LibraryXmlFile.GetEnum<SourceType>(entry, "SourceType");
            return true;
        }

        /// <summary>
        /// Puts a title at the top of the clip library's file.
        /// </summary>
        public void AddTitleItemToRootElement(ILibraryItem item)
        {
            ClipLibraryDAL.GetInstance().AddClipItemToXmlRootElement((ClipItem)item);
        }
    }
}
