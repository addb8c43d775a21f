using System;
using System.Collections.ObjectModel;
using System.Windows;
using Calvirel.BrabeLor.Models;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// Provides access to the Source or Graphic library.
    /// </summary>
    public interface ICollectionLibrary
    {
        /// <summary>
        /// Initializes the library.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets a value indicating whether this library is initialized.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this library is initialized; otherwise, <c>false</c>.
        /// </value>
        bool IsInitialized
        {
            // Read-only to callers, so Initialize is the only member of this interface that can
            // move it from false to true.
            get;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <returns></returns>
        ILibraryItem AddItem(string filePath, SourceType sourceType);

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        void RemoveItem(ILibraryItem item);
        
        /// <summary>
        /// Switches the item.
        /// </summary>
        /// <param name="sourceItem">The source item.</param>
        /// <param name="targetItem">The target item.</param>
        void SwitchItem(ILibraryItem sourceItem, ILibraryItem targetItem);

        /// <summary>
        /// Moves the final item.
        /// </summary>
        /// <param name="sourceItem">The source item.</param>
        void MoveFinalItem(ILibraryItem sourceItem);

        /// <summary>
        /// Gets the drag drop effect.
        /// </summary>
        /// <param name="libraryType">Type of the library.</param>
        /// <param name="allowedEffects">The allowed effects.</param>
        /// <returns></returns>
        DragDropEffects GetDragDropEffect(LibraryName libraryType, DragDropEffects allowedEffects);

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        ObservableCollection<ILibraryItem> Items
        {
            // Get-only, so callers cannot replace the collection. ObservableCollection still lets
            // them add, remove or reorder entries directly, though, which bypasses AddItem,
            // RemoveItem, SwitchItem and MoveFinalItem. Bound views see changes from either path
            // through CollectionChanged.
            get;
        }

        /// <summary>
        /// Rename item.
        /// </summary>
        /// <param name="sourceItem">ILibraryItem sourceItem.</param>
        /// <returns>true:rename sucessed; false: failed;</returns>
        bool RenameLibraryItem(ILibraryItem sourceItem, string strRename);
    }
}
