using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A graphic of the graphic library: a picture laid over the movie, which may hold text.
    /// </summary>
    public class GraphicItem : LibraryItem
    {
        public GraphicItem(Guid uniqueID, string thumbnailPath, string name, string fullPath, TimeSpan startTime, TimeSpan stopTime,
            BitmapSource thumbNail, SourceType sourceType, string description)
            : base(uniqueID, fullPath, name, description, startTime, stopTime, thumbNail, LibraryName.Graphics, sourceType)
        {
            ThumbnailPath = thumbnailPath;
        }

        public string ThumbnailPath { get; private set; }

        public TextSupportType TextType { get; set; }

        public List<TextArea> SupportedAreas { get; set; }

        public GraphicLocation Location { get; set; }

        /// <summary>
        /// Gets or sets the size of the graphic, in percent of its picture.
        /// </summary>
        public int Size { get; set; }
    }
}
