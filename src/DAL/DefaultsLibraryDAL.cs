using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Calvirel.BrabeLor.DAL
{
    /// <summary>
    /// A library kept in one XML file of the user's folder and filled from defaults shipped beside the assembly
    /// under the same file name.
    /// </summary>
    public abstract class DefaultsLibraryDAL
    {
        internal readonly LibraryXmlFile m_file;
        private readonly string m_fileName;
        private List<XElement> m_defaults;

        internal DefaultsLibraryDAL(string fileName, string rootName)
        {
            m_file = new LibraryXmlFile(fileName, rootName);
            m_fileName = fileName;
        }

        /// <summary>
        /// Gets the number of entries of the user's file; after the defaults are reloaded, the number of defaults,
        /// which the library then adds to the file.
        /// </summary>
        public int LibraryItemsCount
        {
            get { return (m_defaults != null) ? m_defaults.Count : m_file.Entries.Count; }
        }

        /// <summary>
        /// Renames the entry of the user's file; false when it is not there.
        /// </summary>
        public bool Rename(string uniqueID, string oldName, string newName)
        {
            return m_file.Rename(uniqueID, oldName, newName);
        }

        /// <summary>
        /// Loads the defaults and empties the user's file.
        /// </summary>
        protected void ReloadDefaults()
        {
            m_defaults = LibraryXmlFile.LoadDefaults(m_fileName);
            m_file.Clear();
        }

        /// <summary>
        /// Gets the default at the index; null when there is none.
        /// </summary>
        internal XElement GetDefaultAt(int index)
        {
            return (m_defaults == null) ? null : m_defaults.ElementAtOrDefault(index);
        }
    }
}
