/*
 * Keeps an in-memory list of library clips (pictures, videos, titles, logos, intros and outros) in
 * step with the records held by ClipLibraryDAL, TitlesLibraryDAL and IntroOutroLibraryDAL.
 * Initialize must run first. It rebuilds the items from the stored clip records, or from the
 * default titles and intro/outro when there are no records or loading fails, then fills thumbnails
 * on the UI dispatcher and raises OnClipLibraryLoadedFinished. The observable m_clips list starts
 * with a fixed Import placeholder at index 0, which the loading, reload and removal code skips,
 * while m_titles and m_introOutros hold subsets of the same item objects. Add, switch, remove and
 * rename also pass their changes to ClipLibraryDAL, while MoveFinalItem changes only the in-memory
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;

using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;
using Calvirel.BrabeLor.Libraries;
using Calvirel.BrabeLor.DAL;
using System.Collections.ObjectModel;

namespace Calvirel.BrabeLor.Libraries
{
    public class ClipLibrary : ICollectionLibrary
    {
        /// <summary>
        /// Signature of OnClipLibraryLoadedFinished, which is raised only at the end of a
        /// successful Initialize, never from its failure paths.
        /// </summary>
        public delegate void ClipLibraryLoadedFinishedHandler();

        /// <summary>
        /// True once Initialize or ReloadAllDefaultItem has finished, and briefly false while
        /// ReloadAllDefaultItem rebuilds the lists.
        /// </summary>
        bool m_isInitialized;
        /// <summary>
        /// Every item the library exposes through Items, including the Import placeholder at index
        /// 0.
        /// </summary>
        ObservableCollection<ILibraryItem> m_clips;
        /// <summary>
        /// Title and Logo items, the same instances that are also in m_clips.
        /// </summary>
        List<ILibraryItem> m_titles;
        /// <summary>
        /// Intro and Outro items in the order they were added; GetIntro reads index 0 and GetOutro
        /// reads index 1.
        /// </summary>
        List<ILibraryItem> m_introOutros;
        /// <summary>
        /// Duration given to pictures in AddItem; videos get their real length from DirectShowUtil
        /// instead.
        /// </summary>
        readonly TimeSpan DefaultPictureDuration = TimeSpan.Zero;
        public event ClipLibraryLoadedFinishedHandler OnClipLibraryLoadedFinished;

        public ClipLibrary()
        {
            // The Import placeholder is added before anything else, so it sits at index 0; loops
            // that start at 1 and the index > 0 check in RemoveItem rely on this position.
            m_clips = new ObservableCollection<ILibraryItem>();
            ILibraryItem imports = new ClipItem(Guid.Empty, null, null,"Import",TimeSpan.Zero,TimeSpan.Zero, null, LibraryName.Import, SourceType.Internal, string.Empty);
            m_clips.Add(imports);

            m_titles = new List<ILibraryItem>();
            m_introOutros = new List<ILibraryItem>();
        }
        /// <summary>
        /// initialize library
        /// 1.Check if the clipsLibrary.xml file exist
        /// 2.If not, reload all the default items. 
        ///   If yes, load all the items which saved in xml file.(Guid,Name,FullPath,ThumbNail,LibraryTyep,SourceType,Duration)
        /// </summary>
        /// <exception cref="ApplicationException">The exception needs MainWindow to show the dialog(MessageBox) to prompt user and generate log </exception>        
        public void Initialize()
        {
            // A FormatException from the stored records is caught separately so a different user
            // message is thrown; any other failure also falls back to the defaults.
            try
            {
                ClipLibraryDAL clipLibrary = ClipLibraryDAL.GetInstance();
                if (clipLibrary.LibraryItemsCount > 0)
                {
                    for (int i = 0; i < clipLibrary.LibraryItemsCount; i++)
                    {
                        // Each record has its own try, so a broken record is logged with its index
                        // and skipped while the rest still load.
                        try
                        {
                            ClipLibraryDAL.ClipParameters clipparame = default(ClipLibraryDAL.ClipParameters);
                            Guid guid = Guid.Empty;
                            string name = string.Empty;
                            string fullPath = string.Empty;
                            string thumbNailPath = string.Empty;
                            TimeSpan duration = TimeSpan.Zero;
                            LibraryName type = LibraryName.Picture;
                            List<TextArea> supportedAreas = new List<TextArea>();
                            SourceType sourceType = SourceType.Internal;
                  
                            // A false return means the record could not be read, and it is skipped
                            // without a warning.
                            if (false==clipLibrary.GetLibraryItemAt(i, ref guid, ref name, ref fullPath, ref thumbNailPath, ref duration,ref clipparame,ref type,ref supportedAreas,ref sourceType))
                                continue;

                            //if LibraryType==video, make sure the picture or video duration is right.
                            if (type == LibraryName.Video)
                            {
                                // A video whose file is missing is dropped from the list rather
                                // than shown. When the file exists but its last write time differs
                                // from the LastModifiedTime saved by AddItem, the duration is
                                // measured again because the stored one may be stale.
                                if (File.Exists(fullPath))
                                {
                                    DateTime nowtime = File.GetLastWriteTime(fullPath);
                                    if (nowtime != clipparame.LastModifiedTime)
                                    {
                                        duration = DirectShowUtil.GetVideoDuration(fullPath);
                                    }
                                }
                                else
                                {
                                    Trace.Warning("Load the ClipItem failed :{0}", i);//this file's video or picture is missing.
                                    continue;
                                }
                            }

                            // Titles and logos become TitleItem objects and go into m_titles as
                            // well as m_clips; every other type becomes a ClipItem. Thumbnails are
                            // passed as null here and are filled in later by
                            // LoadThumbmailFromClipItem.
                            if (type == LibraryName.Title || type == LibraryName.Logo)
                            {
                                ILibraryItem titleItem = new TitleItem(guid, fullPath, name, null,  TimeSpan.Zero,duration, null, type, supportedAreas,sourceType,thumbNailPath);
                                m_clips.Add(titleItem);
                                m_titles.Add(titleItem);
                            }
                            else
                            {
                                ILibraryItem clipItem = new ClipItem(guid, fullPath, name, null, TimeSpan.Zero, duration, null, type, sourceType, thumbNailPath);
                                m_clips.Add(clipItem);
                                
                                // Intros and outros enter m_introOutros in the order the records
                                // are stored, and that order decides what GetIntro and GetOutro
                                // return.
                                if (type == LibraryName.Intro || type == LibraryName.Outro)
                                {
                                    m_introOutros.Add(clipItem);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Trace.Warning(String.Format("Unable to initialize the clip:{0}, exception is :{1}", i, e));
                        }
                    }

                    // Dispatcher.Invoke with Send priority runs the thumbnail pass synchronously
                    // on the application's UI thread, so the BitmapSource objects are created and
                    // assigned on the thread that owns the dispatcher. Only the branch that loads
                    // stored records takes this path; default items get their thumbnails in
                    // LoadTitles and LoadIntroOutro.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                         new LoadClipItemThumbnailEvent(LoadThumbmailFromClipItem));
                }
                else
                {
                    // An empty stored library is not treated as an error: the default titles and
                    // intro/outro are loaded, and the loaded event is still raised.
                    ReloadAllDefaultItem();
                }

                m_isInitialized = true;

                if (OnClipLibraryLoadedFinished != null)
                {
                    OnClipLibraryLoadedFinished();
                }

            }
            catch (FormatException e)
            {
                // The defaults are reloaded before the exception is thrown, so the library stays
                // usable, with IsInitialized true, even though the caller sees a failure.
                ReloadAllDefaultItem();
                Trace.Error("Failed to initialize the user-definded clips. {0}", e.ToString());
                throw new ApplicationException(Libraries.Properties.Resources.MSG_ClipLibraryWrongFormat);
            }
            catch (Exception e)
            {
                // For a failed initialzation, all user defined items are pruned, only default items are added in.
                ReloadAllDefaultItem();
                Trace.Error("Failed to initialize the user-definded clip. {0}", e.ToString());
                throw new ApplicationException(Libraries.Properties.Resources.MSG_ClipLibraryFail);
            }
        }

        private delegate void LoadClipItemThumbnailEvent();
        /// <summary>
        /// Fills ThumbNail for every item after the placeholder. A thumbnail file that exists on
        /// disk is preferred. Otherwise videos and intros use the frame at zero, outros use the
        /// frame at two seconds, and pictures, titles and logos are thumbnailed from their own
        /// image file. Any other type gets the missing-file image.
        /// </summary>
        private void LoadThumbmailFromClipItem()
        {
            // With only the placeholder present (Count 1) there is nothing to do; the loop starts
            // at 1 so the placeholder keeps its own thumbnail.
            if (m_clips.Count > 1)
            {
                for (int i = 1; i < m_clips.Count; i++)
                {
                    BitmapSource bitmapSource;
                    ClipItem clipItem = null;
                    switch (m_clips[i].LibraryType)
                    {
                        case LibraryName.Video:
                        case LibraryName.Intro:
                            clipItem = (ClipItem)m_clips[i];
                            if (File.Exists(clipItem.ThumbNailPath))
                            {
                                bitmapSource = Images.GetImageThumbnail(clipItem.ThumbNailPath);
                            }
                            else
                            {
                                bitmapSource = Images.GetVideoThumbnail(clipItem.FullPath, TimeSpan.Zero);
                            }
                            break;
                        case LibraryName.Outro:
                            clipItem = (ClipItem)m_clips[i];
                            if (File.Exists(clipItem.ThumbNailPath))
                            {
                                bitmapSource = Images.GetImageThumbnail(clipItem.ThumbNailPath);
                            }
                            else
                            {
                                // An outro falls back to the frame two seconds in, not the first
                                // frame that intros and videos use.
                                bitmapSource= Images.GetVideoThumbnail(clipItem.FullPath, new TimeSpan(0, 0, 2));
                            }
                            break;
                        case LibraryName.Picture:
                            ClipItem picture = (ClipItem)m_clips[i];
                            if (File.Exists(picture.ThumbNailPath))
                            {
                                bitmapSource = Images.GetImageThumbnail(picture.ThumbNailPath);
                            }
                            else
                            {
                                bitmapSource = Images.GetImageThumbnail(picture.FullPath);
                            }
                            break;
                        case LibraryName.Title:
                        case LibraryName.Logo:
                            TitleItem title = (TitleItem)m_clips[i];
                            if (File.Exists(title.ThumbNailPath))
                            {
                                bitmapSource = Images.GetImageThumbnail(title.ThumbNailPath);
                            }
                            else
                            {
                                bitmapSource = Images.GetImageThumbnail(title.FullPath);
                            }
                            break;
                        default:
                            bitmapSource = Images.GetMissingFileThumbnail(); 
                            break;
                    }
                    m_clips[i].ThumbNail = bitmapSource;
                }
            }
        }

        /// <summary>
        /// Replaces every user item with the defaults. The lists are cleared and m_clips is emptied
        /// from the end down to index 1, which keeps the Import placeholder. Titles are loaded
        /// before the intro/outro, and IsInitialized is false while this runs.
        /// </summary>
        private void ReloadAllDefaultItem()
        {
            m_isInitialized = false;

            m_introOutros.Clear();
            m_titles.Clear();

            // Removing from the end leaves the lower indices in place and keeps index 0 untouched,
            // so the placeholder survives.
            for (int i = m_clips.Count - 1; i >= 1; i--)
            {
                m_clips.RemoveAt(i);
            }

            LoadTitles();
            LoadIntroOutro();

            m_isInitialized = true;
        }

        /// <summary>
        /// Builds TitleItem objects from TitlesLibraryDAL and hands each one back to that DAL
        /// through AddTitleItemToRootElement. A title that fails to load is logged and skipped.
        /// </summary>
        private void LoadTitles()
        {
            TitlesLibraryDAL titleLibrary = TitlesLibraryDAL.GetInstance();
            int iTitlecount = titleLibrary.LibraryItemsCount;
            for (int i = 0; i < iTitlecount; i++)
            {
                Guid guid = Guid.Empty;
                string name = string.Empty;
                string fullPath = string.Empty;
                BitmapSource thumbNailImage = null;
                TimeSpan duration = TimeSpan.Zero;
                LibraryName type = LibraryName.Title;
                List<TextArea> supportedAreas = new List<TextArea>();
                SourceType sourceType = SourceType.Img2Mpeg;
                try
                {
                    if (false == titleLibrary.GetLibraryItemAt(i, ref guid, ref name, ref fullPath, ref thumbNailImage, ref duration, ref supportedAreas, ref type, ref sourceType))
                        continue;

                    // Whatever thumbnail the DAL returned is replaced by one made from the title's
                    // own image file.
                    thumbNailImage = Images.GetImageThumbnail(fullPath);
                    ILibraryItem titleItem = new TitleItem(guid, fullPath, name, null, TimeSpan.Zero,
                            duration, thumbNailImage, type, supportedAreas, sourceType, string.Empty);
                    titleLibrary.AddTitleItemToRootElement(titleItem);
                    // Because each title is inserted at index 1, titles end up in reverse order
                    // after the placeholder; for stored titles A, B, C the list reads Import, C,
                    // B, A.
                    m_clips.Insert(1, titleItem);
                    m_titles.Add(titleItem);
                }
                catch (Exception ex)
                {
                    Trace.Warning("the default clipitem load failed: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Loads the default intro and then the outro, appending each to the end of m_clips and to
        /// m_introOutros. The same ref variables are reused for both calls, and only the type is
        /// changed between them.
        /// </summary>
        private void LoadIntroOutro()
        {
            Guid guid = Guid.Empty;
            string name = string.Empty;
            string fullPath = string.Empty;
            BitmapSource thumbNailImage = null;
            TimeSpan duration = TimeSpan.Zero;
            LibraryName type = LibraryName.Intro;
            SourceType sourceType = SourceType.Img2Mpeg;

            if (true == IntroOutroLibraryDAL.GetInstance().GetIntro(ref guid, ref name, ref fullPath, ref thumbNailImage, ref duration))
            {
                ClipItem introItem = new ClipItem(guid, fullPath, name, string.Empty, TimeSpan.Zero,
                        duration, thumbNailImage, type, sourceType, string.Empty);
                m_clips.Add(introItem);
                m_introOutros.Add(introItem);
                IntroOutroLibraryDAL.GetInstance().AddIntroOutroItemToRootElement(introItem);
            }

            // The intro is added before the outro, so when both exist GetIntro and GetOutro return
            // them in that order.
            type = LibraryName.Outro;
            if (true == IntroOutroLibraryDAL.GetInstance().GetOutro(ref guid, ref name, ref fullPath, ref thumbNailImage, ref duration))
            {
                ClipItem outroItem = new ClipItem(guid, fullPath, name, string.Empty, TimeSpan.Zero,
                        duration, thumbNailImage, type, sourceType, string.Empty);
                m_clips.Add(outroItem);
                m_introOutros.Add(outroItem);
                IntroOutroLibraryDAL.GetInstance().AddIntroOutroItemToRootElement(outroItem);
            }
        }



        /// <summary>
        /// Determine whether the library is initialized
        /// </summary>        
        public bool IsInitialized
        {
            get
            {
                return m_isInitialized;
            }
        }


        /// <summary>
        /// Add a clip item to the library
        /// </summary>
        /// <param name="filePath">Full path of the file</param>
        /// <returns>The newly-created clip item</returns>
        public ILibraryItem AddItem(string filePath, SourceType sourceType)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException("Invalid argument when adding a clip item to library.");
            }
            if (!File.Exists(filePath))
            {
                // A missing file is reported before the try, so this specific message reaches the
                // caller unwrapped.
                throw new ApplicationException(string.Format(Libraries.Properties.Resources.MSG_ClipFileMissing, Path.GetFileName(filePath), Path.GetDirectoryName(filePath)));
            }

            try
            {
                string newfullPath = filePath;

                string root = Directory.GetDirectoryRoot(filePath);
                DriveInfo driveInfo = new DriveInfo(root);
                // Files on a removable drive are copied locally first, and the stored record and
                // the item both point at the copy.
                if (driveInfo.DriveType == DriveType.Removable)
                {
                    // copy file from removeable device to local folder
                    newfullPath = CopyFileFromRemovableDevice(filePath);
                }

                ClipLibraryDAL.ClipParameters parameters;
                // The write time is saved so that Initialize can later spot a changed video file
                // and measure its duration again.
                parameters.LastModifiedTime = File.GetLastWriteTime(newfullPath);
                string ext = Path.GetExtension(newfullPath);
                string name = Path.GetFileNameWithoutExtension(newfullPath);
                BitmapSource thumbNail = null;
                TimeSpan duration = DefaultPictureDuration; // If it is a picture, this is the default duration
                LibraryName libraryType = LibraryName.Picture;
                // The extension comparisons ignore case, so .AVI and .Jpg are accepted too.
                if (string.Compare(ext, ".avi", true) == 0 || 
                    string.Compare(ext, ".wmv", true) == 0)
                {
                     thumbNail = Images.GetVideoThumbnail(newfullPath, TimeSpan.Zero);
                     duration = DirectShowUtil.GetVideoDuration(newfullPath);
                     libraryType = LibraryName.Video;
                }
                else if (string.Compare(ext, ".bmp", true) == 0 || 
                         string.Compare(ext, ".jpg", true) == 0)
                {
                     thumbNail = Images.GetImageThumbnail(newfullPath);
                 }
                else
                {
                    // This is thrown inside the try, so the catch below logs it and the caller
                    // receives MSG_ClipAddFail instead of this message.
                    throw new ApplicationException(string.Format(Libraries.Properties.Resources.MSG_ClipFormatNotSupported, filePath));
                }

                // Add to the xml file
                ClipLibraryDAL clipLibrary = ClipLibraryDAL.GetInstance();
                Guid guid = Guid.NewGuid();
                // The in-memory item is created only when the DAL accepts the record; otherwise
                // null is returned and the list is unchanged.
                if (clipLibrary.AddItem(
                    guid,
                    name,
                    newfullPath,
                    thumbNail,
                    duration,
                    parameters))
                {
                    ClipItem clipItem = new ClipItem(guid, newfullPath, name, null, TimeSpan.Zero, duration, thumbNail, libraryType, sourceType, string.Empty);
                    // Index 1 puts the newest item first after the placeholder.
                    m_clips.Insert(1, clipItem);
                    // Add clip item to the Root element of the xml.
                    clipLibrary.AddClipItemToXmlRootElement(clipItem);
                    return clipItem;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Trace.Error("ClipLibrary: Exception when adding item {0}. Error: {1}", filePath, e.ToString());
                throw new ApplicationException(Libraries.Properties.Resources.MSG_ClipAddFail);
            }
        }

        /// <summary>
        /// Copies the file into the import image folder under a name that is not yet taken and
        /// returns the new path. For clip.jpg the first try is clip.jpg; if that exists, it tries
        /// clip_1.jpg, then clip_2.jpg, and so on until the name is free.
        /// </summary>
        private string CopyFileFromRemovableDevice(string file)
        {
            string destPath = string.Empty;
            string ext = System.IO.Path.GetExtension(file);
            string filename = System.IO.Path.GetFileName(file);
            string namewithoutext = System.IO.Path.GetFileNameWithoutExtension(file);

            int i = 0;
            do
            {
                if (i == 0)
                {
                    destPath = Folders.GetImportImageFilePath(filename);
                }
                else
                {
                    filename = namewithoutext + "_" + i + ext;
                    destPath = Folders.GetImportImageFilePath(filename);
                }
                i++;
            } while (File.Exists(destPath));

            File.Copy(file, destPath);

            return destPath;
        }


        /// <summary>
        /// Move a library item to the position of another one
        /// </summary>
        /// <param name="sourceItem">The item to be moved</param>
        /// <param name="targetItem">The item at the position what to be moved into</param>
        public void SwitchItem(ILibraryItem sourceItem, ILibraryItem targetItem)
        {
            if (m_clips.Contains(sourceItem) && m_clips.Contains(targetItem))
            {
                int fromIndex = this.m_clips.IndexOf(sourceItem);
                int toIndex = this.m_clips.IndexOf(targetItem);
                // Nothing changes when the source is the target or already sits directly before
                // it.
                if (fromIndex + 1 == toIndex || fromIndex == toIndex)
                {
                    return;
                }
                try
                {
                    if (!ClipLibraryDAL.GetInstance().SwitchClipItemToRootElement(sourceItem.UniqueID.ToString(), targetItem.UniqueID.ToString()))
                    {
                        return;
                    }
                    // Moving upward, Move(from, to) puts the source at the target's old index and
                    // pushes the target down one place. Moving downward, removing the source
                    // shifts the target to to−1, so Move(from, to−1) lands just before it; for
                    // example from 2 to 5 becomes Move(2, 4), leaving the target at 5.
                    if (fromIndex > toIndex)
                    {
                        this.m_clips.Move(fromIndex, toIndex);
                    }
                    else
                    {
                        this.m_clips.Move(fromIndex, toIndex - 1);
                    }
                }
                catch (Exception e)
                {
                    Trace.Error("clipLibrary : move fail in {0},  Error :{1}", sourceItem.Name, e.ToString()); 
                }
            }
            else
            {
                // No exception raised, Warning only
                Trace.Warning("clipLibrary : {0} or {1} is nonexistence in library.", sourceItem.Name, targetItem.Name);
            }
        }

        /// <summary>
        /// Move the source item to the last index.
        /// </summary>
        /// <param name="sourceItem">The item to be moved</param>                
        public void MoveFinalItem(ILibraryItem sourceItem)
        {
            if (m_clips.Contains(sourceItem) && m_clips.IndexOf(sourceItem) != (m_clips.Count - 1))
            {
                int fromIndex = this.m_clips.IndexOf(sourceItem);
                int toIndex = this.m_clips.Count - 1;
                this.m_clips.Move(fromIndex, toIndex);
            }
        }

        /// <summary>
        /// Remove an item from the library
        /// </summary>
        public void RemoveItem(ILibraryItem item)
        {
            if (item == null)
            {
                return;
            }
            if (!item.IsRemovable)
            {
                throw new ApplicationException(Libraries.Properties.Resources.MSG_MusicLibraryRemoveDefault);
            }
            try
            {
                // The index > 0 check keeps the placeholder at index 0 from ever being removed
                // here.
                if (m_clips.Contains(item) && m_clips.IndexOf(item) > 0)
                {
                    // The in-memory removal happens before the DAL call and the file delete, so if
                    // either of those throws, the item is already gone from the list when the
                    // ApplicationException is raised.
                    m_clips.Remove(item);
                    ClipLibraryDAL.GetInstance().RemoveClipItemToRootElement(item.UniqueID.ToString());
                    switch (item.SourceType)
                    {
                        case (SourceType.Snapshot):
                        case (SourceType.Video):
                        case (SourceType.Import):
                            File.Delete(item.FullPath);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Trace.Error("ClipLibrary: Exception when remove item {0}. Error: {1}", item.Name, e.ToString());
                throw new ApplicationException(Libraries.Properties.Resources.MSG_ClipRemoveFail); 
            }
        }



        /// <summary>
        /// Only linking is offered, and only for clip types. The result is allowedEffects masked to
        /// Link, so it is None when the caller does not allow Link or the type, such as Import, is
        /// not in the list.
        /// </summary>
        public DragDropEffects GetDragDropEffect(LibraryName libraryType, DragDropEffects allowedEffects)
        {
            DragDropEffects ddEffects = DragDropEffects.None;
            switch (libraryType)
            {
                case LibraryName.Picture:
                case LibraryName.Video:
                case LibraryName.Title:
                case LibraryName.Intro:
                case LibraryName.Outro:
                case LibraryName.Logo:
                    {
                        ddEffects = allowedEffects & DragDropEffects.Link;
                        break;
                    }
            }

            return ddEffects;
        }

        /// <summary>
        /// Gets the clip items
        /// </summary>
        public ObservableCollection<ILibraryItem> Items
        {
            // Returns the field itself, so callers see and can change the same collection this
            // class maintains.
            get
            {
                return m_clips;
            }
        }

        /// <summary>
        /// Get the intro item. Return first item in the <see cref="m_introOutros"/> list can be  null
        /// </summary>
        /// <returns>The intro item</returns>
        public ILibraryItem GetIntro()
        {
            if ((m_introOutros != null) && (m_introOutros.Count > 0))
            {  
                return m_introOutros[0];
            }
            return null;
        }

        /// <summary>
        /// Get the outro item. Return second item in the <see cref="m_introOutros"/> list can be null
        /// </summary>
        /// <returns>The outro item</returns>
        public ILibraryItem GetOutro()
        {
            if ((m_introOutros != null) && (m_introOutros.Count > 1))
            {
                return m_introOutros[1];
            }
            return null;
        }

        // update xml file
        public bool RenameLibraryItem(ILibraryItem sourceitem,string strRename)
        {
            bool bresult = false;
            if (ClipLibraryDAL.GetInstance().Rename(sourceitem.UniqueID.ToString(), sourceitem.Name, strRename))
            {
                bresult = true;
                sourceitem.Name = strRename;
            }
            return bresult;
        }
    }
}
