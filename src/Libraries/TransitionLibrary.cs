/*
 * Loads the transition library from the singleton TransitionLibraryDAL into an observable
 * collection of TransitionItem objects, falling back to rebuilding the default set when the stored
 * document is empty or fails to load. Initialize reads the stored entries without thumbnails, then
 * fills each item's thumbnail synchronously through the application dispatcher. Reordering and
 * renaming first ask the DAL to change its stored document and touch the in-memory collection only
 * when the DAL reports success, so both stay in the same order. Adding and removing items are
 * refused with NotSupportedException.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Calvirel.BrabeLor.DAL;
using Calvirel.BrabeLor.Libraries.Properties;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;
using System.IO;
using System.Windows.Threading;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// Provides access to the transition library.
    /// </summary>
    public class TransitionLibrary : ICollectionLibrary
    {
        #region variant
        /// <summary>
        /// Backing store exposed through Items; every item added by this class is a TransitionItem,
        /// which LoadThumbnailFromTransItem relies on when it casts.
        /// </summary>
        ObservableCollection<ILibraryItem> m_items;
        /// <summary>
        /// Set by Initialize after a successful load and by ReloadTransitionLibraryDedault,
        /// including when that reload runs in Initialize's catch blocks just before an
        /// ApplicationException is thrown.
        /// </summary>
        bool m_isInitialized;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TransitionLibrary"/> class.
        /// </summary>
        public TransitionLibrary()
        {
            m_items = new ObservableCollection<ILibraryItem>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the library.
        /// </summary>
        public void Initialize()
        {
            // The DAL is a shared singleton, so this library and any other caller see the same
            // stored document.
            TransitionLibraryDAL instance = TransitionLibraryDAL.GetInstance();
            try
            {
                //Load library from file
                if (instance.LibraryItemsCount <= 0)
                {
                    // An empty stored library is treated as missing, and the default set is
                    // rebuilt instead; that method also marks the library initialized.
                    ReloadTransitionLibraryDedault();
                    return;
                }                
                for (int i = 0; i < instance.LibraryItemsCount; i++)
                {
                    string title = string.Empty;
                    string description = string.Empty;
                    string filePath = string.Empty;
                    BitmapSource thumbnailImage = null;
                    TimeSpan defaultDuration = TimeSpan.Zero;
                    Guid guidOfLibrary = Guid.Empty;
                    string strFileName = string.Empty;
                    SourceType sourceType = SourceType.Image;
                    string xmlElementName = string.Empty;
                    
                    // A failure on one entry is logged and that entry skipped, so the rest of the
                    // library still loads.
                    try
                    {
                        if (instance.GetLibraryItemAtDocument(i, ref guidOfLibrary, ref title, ref strFileName, ref description, ref filePath, ref xmlElementName, ref defaultDuration, ref sourceType))
                        {                            
                            // The thumbnail argument is still null here; images are attached
                            // afterwards by LoadThumbnailFromTransItem.
                            ILibraryItem item = new TransitionItem(guidOfLibrary, filePath, title, description, TimeSpan.Zero, defaultDuration, thumbnailImage, sourceType, xmlElementName);
                            item.Filename = strFileName;
                            m_items.Add(item);
                        }
                        else
                        {
                            Trace.Warning("TransitionLibrary: Failed to load item {0}", i);
                        }
                    }
                    catch (Exception)
                    {
                        Trace.Warning("TransitionLibrary: Failed to load item {0}", i);
                    }
                }
                
                // Invoke blocks until the thumbnails are assigned on the UI thread, so every item
                // has a thumbnail before the library is marked initialized.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new LoadTransitionItemThumbnailEvent(LoadThumbnailFromTransItem));

                m_isInitialized = true;
            }            
            catch (FormatException e)
            {
                ReloadTransitionLibraryDedault();
                Trace.Error("Failed to initialize the transitions. {0}", e.ToString());
                // The FormatException handler is checked before the general one, so a malformed
                // document gets its own message; both rebuild the defaults before rethrowing.
                throw new ApplicationException(Resources.MSG_TransitionLibraryWrongFormat);
            }
            catch (Exception e)
            {
                ReloadTransitionLibraryDedault();
                Trace.Error("Failed to initialize the graphics. {0}", e.ToString());
                throw new ApplicationException(Resources.MSG_TransitionLibraryFail);
            }
        }

        private delegate void LoadTransitionItemThumbnailEvent();
        private void LoadThumbnailFromTransItem()
        {
            if (m_items.Count > 0)
            {
                for (int i = 0; i < m_items.Count; ++i)
                {
                    // Each item starts with the missing-file image and keeps it unless its
                    // ThumbnailPath exists on disk.
                    BitmapSource thumbnailImage = Images.GetMissingFileThumbnail();
                    TransitionItem item = (TransitionItem)m_items[i];
                    if (File.Exists(item.ThumbnailPath))
                    {
                        thumbnailImage = Images.GetImageThumbnail(item.ThumbnailPath);
                    }
                    m_items[i].ThumbNail = thumbnailImage;
                }
            }
        }

        /// <summary>
        /// Rebuilds the collection from the DAL's reloaded default file and writes every loaded
        /// item back into the DAL's root element; the items are created with an empty XML element
        /// name.
        /// </summary>
        public void ReloadTransitionLibraryDedault()
        {
            m_items.Clear();
            TransitionLibraryDAL instance = TransitionLibraryDAL.GetInstance();

            instance.ReloadTransitionXmlfile();
            for (int i = 0; i < instance.LibraryItemsCount; i++)
            {
                string title = string.Empty;
                string description = string.Empty;
                string filePath = string.Empty;
                BitmapSource thumbnailImage = null;
                TimeSpan defaultDuration = TimeSpan.Zero;
                Guid guidOfLibrary = Guid.Empty;
                string strFileName = string.Empty;
                SourceType sourceType = SourceType.Image;
                
                try
                {
                    if (instance.GetLibraryItemAt(i, ref guidOfLibrary, ref title, ref strFileName, ref description, ref filePath, ref thumbnailImage, ref defaultDuration, ref sourceType))
                    {
                        TransitionItem item = new TransitionItem(guidOfLibrary, filePath, title, description, TimeSpan.Zero, defaultDuration, thumbnailImage, sourceType,string.Empty);
                        item.Filename = strFileName;
                        
                        m_items.Add(item);
                        instance.AddTransitionItemToRootElement(item);
                    }
                    else
                    {
                        Trace.Warning("TransitionLibrary: Failed to load item {0}", i);
                    }
                }
                catch (Exception)
                {
                    Trace.Warning("TransitionLibrary: Failed to load item {0}", i);
                }
            }

            m_isInitialized = true;
        }
        #endregion

        #region ICollectionLibrary Members

        public bool IsInitialized
        {
            get
            {
                return m_isInitialized;
            }
        }

        public ILibraryItem AddItem(string filePath, SourceType sourceType)
        {
            throw new NotSupportedException("AddItem method is not supported by TransitionLibrary class.");
        }
        
        public void RemoveItem(ILibraryItem item)
        {
            throw new NotSupportedException("RemoveItem method is not supported by TransitionLibrary class.");
        }
              
        /// <summary>
        /// Places sourceItem immediately before targetItem. With [A,B,C,D], switching A before C
        /// gives Move(0,1), so [B,A,C,D]; switching D before B gives Move(3,1), so [A,D,B,C]. When
        /// sourceIndex is below targetIndex, removing the source shifts the target down one, hence
        /// targetIndex - 1.
        /// </summary>
        public void SwitchItem(ILibraryItem sourceItem, ILibraryItem targetItem)
        {
            if (m_items.Contains(sourceItem) && m_items.Contains(targetItem))
            {
                int indexOfSourceItem = m_items.IndexOf(sourceItem);
                int indexOfTargetItem = m_items.IndexOf(targetItem);

                // Nothing changes when the source already sits directly before the target or both
                // are the same item.
                if ((indexOfSourceItem + 1 == indexOfTargetItem) || (indexOfSourceItem == indexOfTargetItem))
                    return;
                
                // If the DAL cannot reorder its stored elements, the collection is left as it is
                // so the two orders do not differ.
                if (!TransitionLibraryDAL.GetInstance().SwitchTransitionItemToRootElement(sourceItem.UniqueID.ToString(), targetItem.UniqueID.ToString()))
                    return;
                
                if (indexOfSourceItem > indexOfTargetItem)
                    m_items.Move(indexOfSourceItem, indexOfTargetItem);
                else
                    m_items.Move(indexOfSourceItem, indexOfTargetItem - 1);
            }
        }
        /// <summary>
        /// Moves the item to the last position; unlike SwitchItem, this does not call the DAL.
        /// </summary>
        public void MoveFinalItem(ILibraryItem sourceItem)
        {
            if (m_items.Contains(sourceItem) && (m_items.IndexOf(sourceItem) != m_items.Count - 1))
            {
                int sourceIndex = m_items.IndexOf(sourceItem);
                int moveIndex = m_items.Count - 1;

                m_items.Move(sourceIndex, moveIndex);
            }
        }

        /// <summary>
        /// Only a drag from the transition library is accepted, and only as Link: allowed Copy|Link
        /// gives Link, allowed Copy alone gives None, as does any other library.
        /// </summary>
        public DragDropEffects GetDragDropEffect(LibraryName libraryType, DragDropEffects allowedEffects)
        {
            DragDropEffects dragDropEffect = DragDropEffects.None;
            if (libraryType == LibraryName.Transition)
                dragDropEffect = allowedEffects & DragDropEffects.Link;
            return dragDropEffect;
        }

        public ObservableCollection<ILibraryItem> Items
        {
            get
            {
                return m_items;
            }
        }

        /// <summary>
        /// The item's Name changes only after the DAL renames the stored entry, which is looked up
        /// by the item's UniqueID and current name; it returns false and leaves the name unchanged
        /// when the DAL fails.
        /// </summary>
        public bool RenameLibraryItem(ILibraryItem sourceitem, string strRename)
        {
            bool rename = false;
            //Update library info
            if (TransitionLibraryDAL.GetInstance().Rename(sourceitem.UniqueID.ToString(), sourceitem.Name, strRename))
            {
                rename = true;
                sourceitem.Name = strRename;
            }
            return rename;
        }

        #endregion
    }
}
