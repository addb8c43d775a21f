/*
 * Keeps an observable in-memory list of graphic items that mirrors the store held by the singleton
 * GraphicLibraryDAL. Initialize turns each stored entry into a GraphicItem, or rebuilds the store
 * from defaults when it is empty or loading throws. Thumbnails for stored entries are then filled
 * in on the WPF dispatcher. SwitchItem and RenameLibraryItem change the DAL first and touch the
 * in-memory list only when that call succeeds, while MoveFinalItem reorders the list alone. Adding
 * and removing items throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

using Calvirel.BrabeLor.DAL;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Libraries.Properties;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.Libraries
{
    public class GraphicLibrary : ICollectionLibrary
    {
        /// <summary>
        /// Items returns this collection itself, so anything bound to Items sees every Add, Move
        /// and Clear made here.
        /// </summary>
        ObservableCollection<ILibraryItem> m_items;
        /// <summary>
        /// Set by Initialize's success path and by ReloadGraphicDefault; nothing here sets it back
        /// to false.
        /// </summary>
        private bool m_isInitialized;

        // Thumbnail Retrieval Worker Delegate
        private delegate void LoadGraphicItemThumbnailEvent();

        /// <summary>
        /// Constructor
        /// </summary>
        public GraphicLibrary()
        {
            m_items = new ObservableCollection<ILibraryItem>();
        }

        /// <summary>
        /// Metho to initialize the library, load the library items from the DAL/DataIO Load method.
        /// </summary>
        public void Initialize()
        {         
            GraphicLibraryDAL graphicDAL = GraphicLibraryDAL.GetInstance();

            try
            {
                // An empty store is rebuilt from defaults, and ReloadGraphicDefault sets the
                // initialized flag itself.
                if (graphicDAL.LibraryItemsCount <= 0)
                {
                    ReloadGraphicDefault();
                }
                else
                {
                    // A failure on one entry is logged and skipped, so m_items can end up shorter
                    // than LibraryItemsCount without the load aborting.
                    for (int i = 0; i < graphicDAL.LibraryItemsCount; i++)
                    {
                        try
                        {
                            string name = String.Empty;
                            string thumbnailImagePath = String.Empty;
                            string path = String.Empty;
                            BitmapSource thumbnail = null;
                            TimeSpan startTime = TimeSpan.Zero;
                            Guid uniqueID = Guid.Empty;
                            int textType = 0;
                            List<TextArea> supportedAreas = null;
                            string sourceinfo = String.Empty;
                            string filePath = String.Empty;
                            SourceType sourceType = SourceType.IMAGE;
                            // RightTop and a size of 100 stay in effect when the DAL leaves these
                            // ref values untouched.
                            GraphicLocation location = GraphicLocation.RightTop;
                            int size = 100;

                            // A false return marks an entry the DAL could not read. This path also
                            // reads sourceinfo, which the defaults path leaves empty.
                            if (graphicDAL.GetLibraryItemAtDocument(i, ref uniqueID, ref name, ref path, ref thumbnailImagePath, ref filePath, ref sourceinfo, ref startTime, ref textType, ref supportedAreas, ref sourceType, ref location, ref size))
                            {
                                // The thumbnail is still null here and is filled in by
                                // LoadThumbnailFromGraphicItem once all entries are read.
                                GraphicItem graphicItem = new GraphicItem(uniqueID, thumbnailImagePath, name, path, TimeSpan.Zero, startTime, thumbnail, sourceType, sourceinfo);
                                // The stored number is cast without a range check, so an undefined
                                // value becomes an unnamed TextSupportType value.
                                graphicItem.TextType = (TextSupportType)textType;
                                graphicItem.SupportedAreas = supportedAreas;
                                graphicItem.Filename = filePath;
                                graphicItem.Location = location;
                                graphicItem.Size = size;
                                m_items.Add(graphicItem);
                            }
                            else
                            {
                                Trace.Warning("GraphicLibrary: Failed to load item {0}", i);
                            }
            
                        }
                        catch (Exception)
                        {
                            Trace.Warning("GraphicLibrary: Failed to load item {0},", i);
                        }
                    }

                    // Invoke runs synchronously, so Initialize waits until every item's ThumbNail
                    // has been set on the dispatcher thread. The defaults path skips this step
                    // because the DAL supplies thumbnails there.
                    Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new
                                LoadGraphicItemThumbnailEvent(LoadThumbnailFromGraphicItem));
                }
                m_isInitialized = true;
            }
            catch (FormatException fe)
            {
                // Both catch blocks rebuild the defaults before wrapping the error, so the list
                // holds the default items when the ApplicationException reaches the caller. A
                // FormatException gets its own user message.
                this.ReloadGraphicDefault();
                Trace.Error("Failed to initialize the graphics. {0}", fe.ToString());
                throw new ApplicationException(Calvirel.BrabeLor.Libraries.Properties.Resources.MSG_GraphicLibraryWrongFormat);
            }
            catch (Exception e)
            {
                this.ReloadGraphicDefault();
                Trace.Error("Failed to initialize the graphics. {0}", e.ToString());
                throw new ApplicationException(Calvirel.BrabeLor.Libraries.Properties.Resources.MSG_GraphicLibraryFail);
            }
        }

        //PreLoad the thumbnails
        private void LoadThumbnailFromGraphicItem()
        {
            if (m_items.Count > 0)
            {
                for (int i = 0; i < m_items.Count; i ++)
                {
                    // Starts from the missing-file placeholder, which is replaced only when the
                    // thumbnail file exists on disk.
                    BitmapSource thumbnail = Images.GetMissingFileThumbnail();
                    GraphicItem item = (GraphicItem)m_items[i];

                    if (File.Exists(item.ThumbnailPath))
                    {
                        thumbnail = Images.GetImageThumbnail(item.ThumbnailPath);
                    }
                    m_items[i].ThumbNail = thumbnail;
                }
            }
        }

        /// <summary>
        /// Clears the list and has the DAL reset its store to the defaults. It then reads each
        /// default entry back, including its thumbnail, and writes it into the DAL's root element.
        /// </summary>
        public void ReloadGraphicDefault()
        {
            this.m_items.Clear();
            GraphicLibraryDAL graphicDAL = GraphicLibraryDAL.GetInstance();
            graphicDAL.ReLoadDefaultGraphicLibrary();

            for (int i = 0; i < graphicDAL.LibraryItemsCount; ++i)
            {
                string name = String.Empty;
                string thumbnailImagePath = String.Empty;
                string path = String.Empty;
                BitmapSource thumbnail = null;
                TimeSpan startTime = TimeSpan.Zero;
                Guid uniqueID = Guid.Empty;
                int textType = 0;
                List<TextArea> supportedAreas = null;
                string filePath = String.Empty;
                GraphicLocation location = GraphicLocation.RightTop;
                SourceType sourceType = SourceType.IMAGE;
                int size = 100;

                try
                {
                    // Unlike GetLibraryItemAtDocument, this call returns the thumbnail itself, so
                    // no dispatcher pass is needed afterwards.
                    if (graphicDAL.GetLibraryItemAt(i, ref uniqueID, ref name, ref path, ref thumbnailImagePath, ref filePath, ref thumbnail, ref startTime, ref textType, ref supportedAreas, ref sourceType, ref location, ref size))
                    {
                        GraphicItem graphicItem = new GraphicItem(uniqueID, thumbnailImagePath, name, path, TimeSpan.Zero, startTime, thumbnail, sourceType, String.Empty);
                        graphicItem.TextType = (TextSupportType)textType;
                        graphicItem.SupportedAreas = supportedAreas;
                        graphicItem.Filename = filePath;
                        graphicItem.Location = location;
                        graphicItem.Size = size;
                        m_items.Add(graphicItem);

                        // Only items that loaded successfully are written back, so the DAL's root
                        // element holds exactly the items now in m_items.
                        graphicDAL.AddGraphicItemToRootElement(graphicItem);
                    }
                    else
                    {
                        Trace.Warning("GraphicLibrary: Failed to load item {0}", i);
                    }

                }
                catch (Exception)
                {
                    Trace.Warning("GraphicLibrary: Failed to load item {0}", i);
                }
            }

            // Set even if every entry failed, which leaves an empty but initialized library.
            m_isInitialized = true;
        }

        /// <summary>
        /// Gets whether or not the library has been initialized.
        /// </summary>
        public bool IsInitialized
        {
            get { return m_isInitialized; }
        }

        /// <summary>
        /// Method to Add a new library item
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public ILibraryItem AddItem(String filePath, SourceType sourceType)
        {
            throw new NotSupportedException("AddItem method is not supported by GraphicLibrary class.");
        }

        /// <summary>
        /// Method to switch the library items, updates the library and the DataIO 
        /// </summary>
        /// <param name="sourceItem"></param>
        /// <param name="targetItem"></param>
        public void SwitchItem(ILibraryItem sourceItem, ILibraryItem targetItem)
        {
            // Nothing happens unless both items are in the list. The effect is to place sourceItem
            // directly before targetItem.
            if (m_items.Contains(sourceItem) && m_items.Contains(targetItem))
            {
                int sourceIndex = m_items.IndexOf(sourceItem);
                int targetIndex = m_items.IndexOf(targetItem);
                // Source already directly before target (for example source 2, target 3) or the
                // same item means the order would not change.
                if (sourceIndex + 1 == targetIndex || sourceIndex == targetIndex)
                {
                    return;
                }
                // The DAL is updated first, and on failure the list is left as is so both orders
                // stay in step.
                if (!GraphicLibraryDAL.GetInstance().SwitchGraphicItemToRootElement(sourceItem.UniqueID.ToString(), targetItem.UniqueID.ToString()))
                {
                    return;
                }
                if (sourceIndex > targetIndex)
                {
                    // Moving up, for example source 5 and target 2: Move(5,2) puts the source at 2
                    // and shifts the target to 3.
                    m_items.Move(sourceIndex, targetIndex);
                }
                else
                {
                    // Moving down, for example source 1 and target 4: taking the source out shifts
                    // the target to 3, so Move(1,3) lands the source just before it.
                    m_items.Move(sourceIndex, targetIndex - 1);
                }
            }
        }


        public void MoveFinalItem(ILibraryItem sourceItem)
        {
            // Any exception from the move is replaced by a NotSupportedException, so the original
            // error is not passed on.
            try
            {
                // An item that is absent or already last is left alone. The DAL is not told about
                // this move.
                if ((m_items.Contains(sourceItem)) && (m_items.IndexOf(sourceItem) != m_items.Count - 1))
                {
                    int iSourceIndex = m_items.IndexOf(sourceItem);
                    int iLastIndex = m_items.Count - 1;
                    m_items.Move(iSourceIndex, iLastIndex);
                }
            }
            catch (Exception)
            { throw new NotSupportedException("Graphic class moved fail."); }
        }

        /// <summary>
        /// Method to get the drag and drop effect depending on the allowed effected and library type
        /// </summary>
        /// <param name="libraryType"></param>
        /// <param name="allowedEffects"></param>
        /// <returns></returns>
        public DragDropEffects GetDragDropEffect(LibraryName libraryType, DragDropEffects allowedEffects)
        {
            // Only a drag from the GRAPHICS library gives an effect, and only Link. For example,
            // Copy|Link yields Link, while Copy alone yields None.
            DragDropEffects result = DragDropEffects.None;
            if (libraryType == LibraryName.GRAPHICS)
            {
                result = allowedEffects & DragDropEffects.Link;
            }
            return result;
        }

        /// <summary>
        /// Method to remove a library item
        /// </summary>
        /// <param name="item"></param>
        public void RemoveItem(ILibraryItem item)
        {
            throw new NotSupportedException("RemoveItem method is not supported by GraphicLibrary class.");
        }

        /// <summary>
        /// Gets the Collection of LibraryItems
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ILibraryItem> Items
        {
            get { return m_items; }
        }

        /// <summary>
        /// Method to rename the library item
        /// </summary>
        /// <param name="sourceitem"></param>
        /// <param name="strRename"></param>
        public bool RenameLibraryItem(ILibraryItem sourceitem, string strRename)
        {
            bool flag = false;
            // The DAL is keyed by the UniqueID string and gets both the old and the new name. The
            // in-memory name changes only if the DAL reports success, and that result is returned.
            if (GraphicLibraryDAL.GetInstance().Rename(sourceitem.UniqueID.ToString(), sourceitem.Name, strRename))
            {
                flag = true;
                sourceitem.Name = strRename;
            }
            return flag;
        }
    }
}
