using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Models
{
    /// <summary>
    /// A title or logo picture of the clip library, with the areas where its text goes.
    /// </summary>
    public class TitleItem : ClipItem
    {
        public TitleItem(Guid uniqueID, string fullPath, string name, string description, TimeSpan startTime, TimeSpan stopTime,
            BitmapSource thumbNail, LibraryName libraryType, List<TextArea> supportedAreas, SourceType sourceType, string thumbNailPath)
            : base(uniqueID, fullPath, name, description, startTime, stopTime, thumbNail, libraryType, sourceType, thumbNailPath)
        {
            SupportedAreas = supportedAreas;
        }

        public List<TextArea> SupportedAreas { get; private set; }
    }
}
