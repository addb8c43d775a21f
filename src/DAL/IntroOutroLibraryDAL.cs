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
    /// The default intro and outro videos shipped with the application; the clip library's file keeps them once added.
    /// </summary>
    public class IntroOutroLibraryDAL
    {
        private static IntroOutroLibraryDAL m_instance;

        private IntroOutroLibraryDAL()
        {
        }

        public static IntroOutroLibraryDAL GetInstance()
        {
            if (m_instance == null)
            {
                m_instance = new IntroOutroLibraryDAL();
            }

            return m_instance;
        }

        /// <summary>
        /// Reads the default intro, with its first frame and its length; false when there is none.
        /// </summary>
        public bool GetIntro(ref Guid uniqueID, ref string name, ref string fullPath, ref BitmapSource thumbNail, ref TimeSpan duration)
        {
            return GetVideo("Intro", TimeSpan.Zero, ref uniqueID, ref name, ref fullPath, ref thumbNail, ref duration);
        }

        /// <summary>
        /// Reads the default outro, with its frame at two seconds and its length; false when there is none.
        /// </summary>
        public bool GetOutro(ref Guid uniqueID, ref string name, ref string fullPath, ref BitmapSource thumbNail, ref TimeSpan duration)
        {
            return GetVideo("Outro", TimeSpan.FromSeconds(2), ref uniqueID, ref name, ref fullPath, ref thumbNail, ref duration);
        }

        /// <summary>
        /// Puts an intro or outro at the end of the clip library's file.
        /// </summary>
        public void AddIntroOutroItemToRootElement(ClipItem item)
        {
            ClipLibraryDAL.GetInstance().AddEntry(item, false);
        }

        private static bool GetVideo(string entryName, TimeSpan thumbNailPosition, ref Guid uniqueID, ref string name,
            ref string fullPath, ref BitmapSource thumbNail, ref TimeSpan duration)
        {
            XElement entry = LibraryXmlFile.LoadDefaults(ClipLibraryDAL.DefaultClipsFile).FirstOrDefault(video => video.Name == entryName);
            string path = (entry == null) ? string.Empty : LibraryXmlFile.GetPath(entry, "FullPath");
            if (!File.Exists(path))
            {
                return false;
            }

            uniqueID = (Guid)entry.Attribute("UniqueID");
            name = (string)entry.Attribute("Name");
            fullPath = path;
            thumbNail = Images.GetVideoThumbnail(fullPath, thumbNailPosition);
            duration = DirectShowUtil.GetVideoDuration(fullPath);
            return true;
        }
    }
}
