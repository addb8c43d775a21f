using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Calvirel.BrabeLor.Models;
using System.Windows;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// Provides access to the timeline library.
    /// </summary>
    public interface ITimeLineLibrary
    {
        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
        ObservableCollection<IMovieElement> Items
        {
            // The getter returns the live collection. Edits made through it skip the AddItem and
            // RemoveItem overloads and the lists of affected items those members return or fill.
            get;
            // Assigning a new collection raises nothing on the old one. Handlers subscribed to the
            // previous instance's CollectionChanged stay attached to it and see no later changes.
            // LoadItems is the other member here that fills the timeline, and it takes a List
            // rather than an ObservableCollection.
            set;
        }

        /// <summary>
        /// Gets the max timespan value.
        /// </summary>
        /// <value>The value.</value>
        TimeSpan MaxValue
        {
            // Get-only, so only the implementation can change this bound; callers read it but
            // cannot set it.
            get;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="uniqueID">The unique ID.</param>
        /// <returns></returns>
        IMovieElement GetItem(Guid uniqueID);

        /// <summary>
        /// Gets the timeline item at the specified current time.
        /// </summary>
        /// <param name="currentTime">The current time.</param>
        /// <returns></returns>
        IMovieElement GetItemByCurrentTime(TimeSpan currentTime);

        /// <summary>
        /// Unlike the other removal members, this names its target by two strings rather than by an
        /// IMovieElement or a Guid. Both the name and the file path are passed together to identify
        /// one thumbnail.
        /// </summary>
        void RemoveItemThumbnailByName(string strName, string strFilePath);

        /// <summary>
        /// Adds an item.
        /// </summary>
        /// <param name="item">An instance of a type that implemenents the IMovieElement interface.</param>
        void AddItem(IMovieElement item);

        /// <summary>
        /// Adds the specified library item.
        /// </summary>
        /// <param name="libraryItem">The library item.</param> 
        /// <param name="left">The left.</param>
        /// <returns>The timeline item.</returns>
        IMovieElement AddItem(ILibraryItem libraryItem, double left);

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="onLineItem">The on line item.</param>
        void AddItem(IMovieElement item, IMovieElement onLineItem);

        /// <summary>
        /// Adds the specified dragged item.
        /// </summary>
        /// <param name="draggedItem">The dragged item.</param>
        /// <param name="onLineItem">The on line item.</param>
        /// <returns></returns>
        IMovieElement AddItem(ILibraryItem draggedItem, IMovieElement onLineItem);

        /// <summary>
        /// Exchanges the item.
        /// </summary>
        /// <param name="draggedItem">The dragged item.</param>
        /// <param name="left">The left.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        object ExchangeItem(IMovieElement draggedItem, double left, ArrayList list);

        /// <summary>
        /// Exchanges the item.
        /// </summary>
        /// <param name="draggedItem">The dragged item.</param>
        /// <param name="onLineItem">The on line item.</param>
        /// <returns></returns>
        object ExchangeItem(IMovieElement draggedItem, IMovieElement onLineItem);

        /// <summary>
        /// Moves the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="offset">The offset.</param>
        /// <returns>Moved item</returns>
        object MoveItem(IMovieElement item, double offset, ArrayList list);

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Items affected by remove</returns>
        IMovieElement[] RemoveItem(IMovieElement item);

        /// <summary>
        /// Removes the item for transition item command.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="list">The list.</param>      
        void RemoveItem(IMovieElement item, ArrayList list);

        /// <summary>
        /// Updates the width of the items.
        /// </summary>
        /// <param name="scale">The scale.</param>
        /// <param name="multiple">The multiple.</param>
        void UpdateItemsWidth(double scale, double multiple);

        /// <summary>
        /// Updates the width of a timeline item.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="width">The width.</param>
        /// <param name="list">The list.</param>
        IMovieElement UpdateItemWidth(Guid guid, double width, ArrayList list);

        /// <summary>
        /// Gets the old values.
        /// </summary>
        /// <returns></returns>
        ArrayList GetOldValues();

        /// <summary>
        /// Sets the property value for the specified timeline item.
        /// </summary>
        /// <param name="uniqueID">The GUID.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        IMovieElement SetPropertyValue(Guid uniqueID, string propertyName, object value);

        /// <summary>
        /// Modifies timeline item margins.
        /// Transition command execute duration may changed, modify timeline item margins immediately.
        /// </summary>
        /// <param name="uniqueID"></param>
        /// <param name="duration"></param>
        void ChangeMarginLeft(Guid uniqueID, TimeSpan duration);

        /// <summary>
        /// Gets the time of the element in the visible range of the timeline.
        /// </summary>
        /// <param name="element">The element to get the time for.</param>
        /// <returns>The portion of the element that is visible starting from the current timestamp.</returns>
        TimeSpan GetVisibleTime(IMovieElement element);

        /// <summary>
        /// Loads timeline from the list
        /// </summary>
        /// <param name="items">The timeline items to load.</param>
        void LoadItems(List<IMovieElement> items);

        /// <summary>
        /// Gets the drag drop effect.
        /// </summary>
        /// <param name="libraryType">Type of the library.</param>
        /// <param name="uniqueID">The unique ID.</param>
        /// <param name="allowedEffects">The allowed effects.</param>
        /// <returns></returns>
        DragDropEffects GetDragDropEffect(LibraryName libraryType, Guid uniqueID, DragDropEffects allowedEffects);

        /// <summary>
        /// Gets the drag drop effect on item.
        /// </summary>
        /// <param name="sourceLibraryType">Type of the source library.</param>
        /// <param name="sourceUniqueID">The source unique ID.</param>
        /// <param name="targetLibraryType">Type of the target library.</param>
        /// <param name="targetUniqueID">The target unique ID.</param>
        /// <param name="allowedEffects">The allowed effects.</param>
        /// <returns></returns>
        DragDropEffects GetDragDropEffectOnItem(LibraryName sourceLibraryType, Guid sourceUniqueID, LibraryName targetLibraryType, Guid targetUniqueID, DragDropEffects allowedEffects);

        /// <summary>
        /// Release resource
        /// </summary>
        void Release();
    }
}
