using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A title on the video timeline, with the areas where its text goes.
    /// </summary>
    public class TitleElement : MovieElement
    {
        public TitleElement(Guid titleID, Guid uniqueID, BitmapSource thumbNail, LibraryName libraryType,
            TimeSpan startTime, TimeSpan stopTime, string fullPath, string name, string description, List<TextArea> supportedAreas)
            : base(uniqueID, thumbNail, libraryType, fullPath, stopTime - startTime, name, description)
        {
            TitleID = titleID;
            SupportedAreas = supportedAreas;
        }

        /// <summary>
        /// Gets the ID of the title style that the element uses; empty for a plain title.
        /// </summary>
        public Guid TitleID { get; private set; }

        public List<TextArea> SupportedAreas { get; private set; }
    }
}
