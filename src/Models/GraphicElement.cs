using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A graphic on the graphics timeline; the timeline gives it its place and duration.
    /// </summary>
    public class GraphicElement : MovieElement
    {
        public GraphicElement(Guid graphicID, Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType, string fullPath,
            string name, string description, List<TextArea> supportedAreas)
            : base(uniqueID, thumbNail, libraryType, fullPath, TimeSpan.Zero, name, description)
        {
            GraphicID = graphicID;
            SupportedAreas = supportedAreas;
        }

        /// <summary>
        /// Gets the ID of the library graphic that the element was made from.
        /// </summary>
        public Guid GraphicID { get; private set; }

        public List<TextArea> SupportedAreas { get; private set; }

        public TextSupportType TextType { get; set; }
    }
}
