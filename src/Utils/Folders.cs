using System;
using System.IO;

namespace Calvirel.BrabeLor.Utils
{
    /// <summary>
    /// The folders of the libraries: the default data shipped beside the assembly, and the user's own.
    /// </summary>
    public static class Folders
    {
        /// <summary>
        /// Gets the folder of the default data shipped beside the assembly.
        /// </summary>
        public static string GetDefaultData()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(Folders).Assembly.Location), "Data");
        }

        /// <summary>
        /// Gets the folder of the default music.
        /// </summary>
        public static string GetMusics()
        {
            return Path.Combine(GetDefaultData(), "Music");
        }

        /// <summary>
        /// Gets the per-user folder where the libraries keep their files; it is created when missing.
        /// </summary>
        public static string GetUserData()
        {
            return GetFolder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Calvirel", "BrabeLor");
        }

        /// <summary>
        /// Gets the path that a sound copied from a removable drive gets.
        /// </summary>
        public static string GetImportAudioFilePath(string fileName)
        {
            return Path.Combine(GetFolder(GetUserData(), "Import", "Audio"), fileName);
        }

        /// <summary>
        /// Gets the path that a picture or video copied from a removable drive gets.
        /// </summary>
        public static string GetImportImageFilePath(string fileName)
        {
            return Path.Combine(GetFolder(GetUserData(), "Import", "Images"), fileName);
        }

        /// <summary>
        /// Gets the path of a thumbnail picture that a library saves.
        /// </summary>
        public static string GetThumbnailFilePath(string fileName)
        {
            return Path.Combine(GetFolder(GetUserData(), "Thumbnails"), fileName);
        }

        private static string GetFolder(params string[] parts)
        {
            string folder = Path.Combine(parts);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
