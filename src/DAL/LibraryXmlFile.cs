using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.DAL
{
    /// <summary>
    /// A library's XML file in the user's folder, read at first use and saved after every change;
    /// and the readers of the entries that it shares with the default data shipped beside the assembly.
    /// </summary>
    internal class LibraryXmlFile
    {
        private const string IdAttribute = "UniqueID";
        private readonly string m_path;
        private readonly string m_rootName;
        private XDocument m_document;

        public LibraryXmlFile(string fileName, string rootName)
        {
            // The path is fixed here; nothing is read from disk until Root is first used.
            m_path = Path.Combine(Folders.GetUserData(), fileName);
            m_rootName = rootName;
        }

        /// <summary>
        /// Gets the entries in the order of the file.
        /// </summary>
        public List<XElement> Entries
        {
            // Each call builds a new list, so a caller can keep it while entries are added or
            // removed.
            get { return Root.Elements().ToList(); }
        }

        private XElement Root
        {
            get
            {
                if (m_document == null)
                {
                    // Set first: a file that can't be read throws once, and what is written next replaces it.
                    m_document = new XDocument(new XElement(m_rootName));
                    if (File.Exists(m_path))
                    {
                        m_document = XDocument.Load(m_path);
                    }
                }

                return m_document.Root;
            }
        }

        /// <summary>
        /// Finds the entry whose attribute has the value; null when there is none.
        /// </summary>
        public XElement Find(string value, string attribute = IdAttribute)
        {
            // An entry without the attribute reads as null, so a null value matches the first such
            // entry. When values repeat, the first entry in file order wins.
            return Root.Elements().FirstOrDefault(entry => (string)entry.Attribute(attribute) == value);
        }

        /// <summary>
        /// Puts the entry at the top or the end of the file.
        /// </summary>
        public void Add(XElement entry, bool atTop)
        {
            if (atTop)
            {
                Root.AddFirst(entry);
            }
            else
            {
                Root.Add(entry);
            }

            Save();
        }

        /// <summary>
        /// Moves the source entry to just before the target entry; false when either is missing or both are one entry.
        /// </summary>
        public bool Switch(string source, string target, string attribute = IdAttribute)
        {
            XElement sourceEntry = Find(source, attribute);
            XElement targetEntry = Find(target, attribute);
            if (sourceEntry == null || targetEntry == null || sourceEntry == targetEntry)
            {
                return false;
            }

            // The entry is taken out first because adding an element that still has a parent puts
            // in a copy, which would leave the entry twice.
            sourceEntry.Remove();
            targetEntry.AddBeforeSelf(sourceEntry);
            Save();
            return true;
        }

        /// <summary>
        /// Renames the entry with that ID and name; false when it is not there.
        /// </summary>
        public bool Rename(string uniqueID, string oldName, string newName)
        {
            XElement entry = Find(uniqueID);
            // The old name must match too, so a rename based on a stale name changes nothing.
            if (entry == null || (string)entry.Attribute("Name") != oldName)
            {
                return false;
            }

            entry.SetAttributeValue("Name", newName);
            Save();
            return true;
        }

        /// <summary>
        /// Drops the entry whose attribute has the value; false when it is not there.
        /// </summary>
        public bool Remove(string value, string attribute = IdAttribute)
        {
            XElement entry = Find(value, attribute);
            if (entry == null)
            {
                return false;
            }

            entry.Remove();
            Save();
            return true;
        }

        /// <summary>
        /// Drops every entry.
        /// </summary>
        public void Clear()
        {
            Root.RemoveNodes();
            Save();
        }

        /// <summary>
        /// Saves the file.
        /// </summary>
        public void Save()
        {
            m_document.Save(m_path);
        }

        /// <summary>
        /// Reads the entries of a default data file shipped beside the assembly.
        /// </summary>
        public static List<XElement> LoadDefaults(string fileName)
        {
            // The defaults are read on every call and never written back.
            return XDocument.Load(Path.Combine(Folders.GetDefaultData(), fileName)).Root.Elements().ToList();
        }

        /// <summary>
        /// Gets the path of an entry's file: a path of the default data is relative to its folder; empty when there is none.
        /// </summary>
        public static string GetPath(XElement entry, string attribute)
        {
            string path = (string)entry.Attribute(attribute);
            // Path.Combine returns a rooted path unchanged, so only relative paths end up under
            // the default data folder.
            return string.IsNullOrEmpty(path) ? string.Empty : Path.Combine(Folders.GetDefaultData(), path);
        }

        /// <summary>
        /// Gets an entry's enum value.
        /// </summary>
        public static T GetEnum<T>(XElement entry, string attribute)
        {
            // The name match is case-sensitive. A missing attribute, or a name that is not in T,
            // throws.
            return (T)Enum.Parse(typeof(T), (string)entry.Attribute(attribute));
        }

        /// <summary>
        /// Gets the text areas of a title or graphic entry.
        /// </summary>
        public static List<TextArea> GetTextAreas(XElement entry)
        {
            // Each cast throws when its attribute is missing, so every area needs all four.
            // Numbers are read with XmlConvert, so the culture does not matter.
            return entry.Elements("TextArea").Select(area => new TextArea
            {
                X = (double)area.Attribute("X"),
                Y = (double)area.Attribute("Y"),
                Width = (double)area.Attribute("Width"),
                Height = (double)area.Attribute("Height")
            }).ToList();
        }

        /// <summary>
        /// Makes the elements that keep text areas in an entry.
        /// </summary>
        public static IEnumerable<XElement> CreateTextAreas(IEnumerable<TextArea> areas)
        {
            // Values are written with XmlConvert, so GetTextAreas reads the same numbers back.
            // ToList makes the elements once; a lazy query would make new ones on each
            // enumeration.
            return areas.Select(area => new XElement("TextArea",
                new XAttribute("X", area.X),
                new XAttribute("Y", area.Y),
                new XAttribute("Width", area.Width),
                new XAttribute("Height", area.Height))).ToList();
        }
    }
}
