/*
 * Serves as the abstract base for one timeline track. It keeps an observable, ordered collection
 * of movie elements, finds elements by playback time or by unique id, and converts library items
 * into typed timeline elements whose width comes from their duration. Placing, moving, exchanging,
 * removing and resizing elements are left to subclasses. MaxValue reads only the last element's
 * stop time, so it assumes the collection is ordered by time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq;

using Calvirel.BrabeLor.Utils;
using Calvirel.BrabeLor.Models;
using Trace = Calvirel.BrabeLor.Utils.Trace;
using System.Windows;

namespace Calvirel.BrabeLor.Libraries
{
    public abstract class TimelineLibrary : ITimeLineLibrary
    {
        #region Fields
        /// <summary>
        /// Backing list for Items; the public setter can replace it with another collection.
        /// </summary>
        private ObservableCollection<IMovieElement> items;
        /// <summary>
        /// Shortest element duration; the parameterless constructor sets it to 250 ms, the other
        /// constructor to its argument.
        /// </summary>
        protected readonly TimeSpan miniDuration ;
        /// <summary>
        /// Set to 30 seconds only by the parameterless constructor; the duration constructor leaves
        /// it at its default of zero.
        /// </summary>
        protected readonly TimeSpan maxDuration;
        /// <summary>
        /// Used for pictures and titles whose library item has a zero stop time.
        /// </summary>
        private readonly TimeSpan DefaultPictureDuration = TimeSpan.FromSeconds(5d);
        #endregion

        #region Constructors
        public TimelineLibrary()
        {
            this.items = new ObservableCollection<IMovieElement>();
            this.miniDuration = new TimeSpan(0, 0, 0, 0, 250);
            this.maxDuration = new TimeSpan(0, 0, 0, 30);
        }

        public TimelineLibrary(TimeSpan duration)
        {
            this.items = new ObservableCollection<IMovieElement>();
            this.miniDuration = duration;
        }
        #endregion

        #region Properties
        public ObservableCollection<IMovieElement> Items
        {
            get { return items; }
            set { this.items = value; }
        }

        //used for showing total timespan in timelineview
        public TimeSpan MaxValue
        {
            // An empty track reports zero; otherwise the last element's stop time is taken as the
            // track's total length.
            get
            {
                if (Items.Count > 0)
                {
                    return Items[Items.Count - 1].ReferenceStopTime;
                }                

                return TimeSpan.Zero;
            }
        }

        protected TimeSpan MiniDuration
        {
            get { return miniDuration; }
        }
        #endregion

         #region ITimeLineLibrary Members
        /// <summary>
        /// Both bounds are inclusive, so on a shared boundary the earlier element in collection
        /// order wins: with A at 0–5 s and B at 5–8 s, a time of 5 s returns A. Returns null when
        /// no element covers the time.
        /// </summary>
        public virtual IMovieElement GetItemByCurrentTime(TimeSpan currentTime)
        {
            var result =
             from element in Items
             where (currentTime >= element.ReferenceStartTime
             && currentTime <= element.ReferenceStopTime)
             select element;

            var returnResult = result.Take(1).ToList();

            if (returnResult.Count > 0)
            {
                return returnResult[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An element matches only when both name and full path are equal. Every match gets the
        /// missing-file thumbnail, and nothing happens when none match.
        /// </summary>
        public virtual void RemoveItemThumbnailByName(string strName, string strFilePath)
        {
            var result =
             from element in items
             where (strName == element.Name
              && strFilePath == element.FullPath)
             select element;

            var returnResult = result.ToList();

            if (returnResult.Count > 0)
            {
                foreach (IMovieElement movieElement in returnResult)
                {
                    movieElement.ThumbNail = Images.GetMissingFileThumbnail();
                }
            }
        }

        /// <summary>
        /// Maps each library type to the matching element type with a new Guid. Any type not listed
        /// below is logged and raises an ApplicationException.
        /// </summary>
        protected virtual IMovieElement CreateItem(ILibraryItem libraryItem)
        {
            IMovieElement result = null;
            TimeSpan startTime = libraryItem.StartTime;
            TimeSpan stopTime = libraryItem.StopTime;

            switch (libraryItem.LibraryType)
            {
                case LibraryName.SuperMovie:
                case LibraryName.TVCommercial:
                case LibraryName.OtherVideo:
                    result = new ClipElement(Guid.NewGuid(), libraryItem.ThumbNail, LibraryName.Video, libraryItem.FullPath,
                    startTime, stopTime, libraryItem.Name, libraryItem.Description);
                    break;

                case LibraryName.Picture:
                    // Pictures always start at zero. With a zero stop time they get the 5-second
                    // default, so the width is derived from 0–5 s.
                    startTime = TimeSpan.Zero;
                    if (libraryItem.StopTime == TimeSpan.Zero)
                    {
                        stopTime = DefaultPictureDuration;
                    }

                    result = new PhotoElement(Guid.NewGuid(), libraryItem.ThumbNail, LibraryName.Photo, libraryItem.FullPath,
                   startTime, stopTime, libraryItem.Name, libraryItem.Description);
                    break;

                case LibraryName.Overlay:

                    // An Overlay item must be a GraphicItem; otherwise the cast yields null and
                    // reading SupportedAreas throws. No start or stop time is passed here, but the
                    // width below still uses the library item's times.
                    GraphicItem graphicItem = libraryItem as GraphicItem;
                    GraphicElement graphicElement = new GraphicElement(libraryItem.UniqueID, Guid.NewGuid(),
                        libraryItem.ThumbNail, LibraryName.Gaphic, libraryItem.FullPath,
                    libraryItem.Name, libraryItem.Description, graphicItem.SupportedAreas);
                    graphicElement.TextType = graphicItem.TextType;
                    result = graphicElement;
                    break;

                case LibraryName.Sound:
                case LibraryName.FunSound:
                    // Sound becomes background music and FunSound becomes a voice-over.
                    result = new SoundElement(Guid.NewGuid(), libraryItem.ThumbNail, libraryItem.LibraryType == LibraryName.Sound ?
                   LibraryName.BackgroundMusic : LibraryName.VoiceOver, libraryItem.FullPath, startTime, stopTime, libraryItem.Name, libraryItem.Description);
                    break;

                case LibraryName.Transition:
                    // Transitions keep the library item's UniqueID and store only a duration, stop
                    // minus start.
                    result = new TransitionElement(libraryItem.UniqueID, Guid.NewGuid(), libraryItem.ThumbNail, LibraryName.TransitionEffect,
                     stopTime - startTime, libraryItem.FullPath, libraryItem.Name, libraryItem.Description);
                    break;

                case LibraryName.Title:
                case LibraryName.BuildIn:
                    // A Title or BuildIn item must be a TitleItem for SupportedAreas to be read.
                    // BuildIn maps to TitleInCostume and Title to TitleText. Unlike transitions
                    // and graphics, the first id passed is Guid.Empty.
                    TitleItem titleItem = libraryItem as TitleItem;
                    if (libraryItem.StopTime == TimeSpan.Zero)
                    {
                        stopTime = DefaultPictureDuration;
                    }

                    LibraryName libraryName =
                        libraryItem.LibraryType == LibraryName.BuildIn ? LibraryName.TitleInCostume : LibraryName.TitleText;
                    TitleElement titleElement = new TitleElement(Guid.Empty, Guid.NewGuid(), libraryItem.ThumbNail, libraryName,
                        startTime, stopTime, libraryItem.FullPath, libraryItem.Name, libraryItem.Description, titleItem.SupportedAreas);

                    result = titleElement;
                    break;

                default:
                    Trace.Error("Timelinelibrary: unsupported library type, {0}", libraryItem);
                    throw new ApplicationException("Unsupported type.");
            }

            // Width is derived from the adjusted start and stop times, so a picture with a zero
            // stop time gets the width of 5 seconds.
            result.Width = SelfDefineConvert.ConvertTimeSpanToDouble(stopTime - startTime);

            return result;
        }

        /// <summary>
        /// Returns the first element with the given UniqueID, or null.
        /// </summary>
        public IMovieElement GetItem(Guid uniqueID)
        {
            var result = from timelineItem in Items
                         where timelineItem.UniqueID.Equals(uniqueID)
                         select timelineItem;

            var returnResult = result.Take(1).ToList();

            if (returnResult.Count > 0)
            {
                return returnResult[0];
            }
            else
            {
                return null;
            }
        }

        public virtual void AddItem(IMovieElement item, IMovieElement onLineItem)
        {
        }

        /// <summary>
        /// The list argument is ignored; removal goes to the abstract single-argument overload.
        /// </summary>
        public virtual void RemoveItem(IMovieElement item, ArrayList list)
        {
            RemoveItem(item);
        }

        /// <summary>
        /// Each width and left margin is multiplied by scale times multiple. With scale 2 and
        /// multiple 1.5, a width of 40 becomes 120 and a left margin of 10 becomes 30. The other
        /// margin sides are reset to zero, and repeated calls compound the factor.
        /// </summary>
        public virtual void UpdateItemsWidth(double scale , double multiple)
        {
            double actualScale;
            foreach (IMovieElement element in Items)
            {
                actualScale= scale*multiple;
                element.Width *=actualScale;
                element.Margin = new Thickness(element.Margin.Left * actualScale,
                                             0,0, 0);
            }
        }

        public virtual ArrayList GetOldValues()
        {
            return null;
        }

        /// <summary>
        /// Sets a public property by name through reflection. The id must exist and the property
        /// must exist with a setter and a compatible value type; otherwise a null element, a null
        /// PropertyInfo or SetValue throws.
        /// </summary>
        public virtual IMovieElement SetPropertyValue(Guid uniqueID, string propertyName, object value)
        {
            IMovieElement movieElement = GetItem(uniqueID);
            System.Reflection.PropertyInfo propertyInfo = movieElement.GetType().GetProperty(propertyName);
            propertyInfo.SetValue(movieElement, value, null);

            return movieElement;
        }
         
        public virtual void ChangeMarginLeft(Guid uniqueID, TimeSpan delta)
        {
        }

        /// <summary>
        /// A null element gives zero; otherwise the element's reference start time is returned.
        /// </summary>
        public virtual TimeSpan GetVisibleTime(IMovieElement element)
        {
            if (element == null)
                return TimeSpan.Zero;
            else
                return element.ReferenceStartTime;
        }

        /// <summary>
        /// The base implementation only releases every element currently held in Items.
        /// </summary>
        public virtual void LoadItems(List<IMovieElement> items)
        {
            foreach (IMovieElement element in Items)
            {
                element.Release();
            }
        }

        /// <summary>
        /// Releases each element but does not remove any from Items.
        /// </summary>
        public void Release()
        {
            foreach (IMovieElement element in Items)
            {
                element.Release();
            }
        }

        /// <summary>
        /// The base returns None, which refuses the drop unless a subclass overrides this.
        /// </summary>
        public virtual DragDropEffects GetDragDropEffect(LibraryName libraryType,
         Guid uniqueID, DragDropEffects allowedEffects)
        {
            return DragDropEffects.None;
        }

        public virtual DragDropEffects GetDragDropEffectOnItem(LibraryName sourceLibraryType, 
            Guid sourceUniqueID, LibraryName targetLibraryType, Guid targetUniqueID,
             DragDropEffects allowedEffects)
        {
            return DragDropEffects.None;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Subclasses supply this; no code in this class calls it.
        /// </summary>
        protected abstract void ReCalculateTime(int beginIndex, bool isNew);

        public abstract object MoveItem(IMovieElement item, double offset, ArrayList value);
        public abstract void AddItem(IMovieElement element);
        public abstract IMovieElement AddItem(ILibraryItem libraryItem, double left);

        public abstract IMovieElement AddItem(ILibraryItem draggedItem,  IMovieElement onLineItem);

        public abstract object ExchangeItem(IMovieElement draggedItem, double left, ArrayList list);
        public abstract object ExchangeItem(IMovieElement draggedItem, IMovieElement onLineItem);

        /// <summary>
        /// Returns an array of elements.
        /// </summary>
        public abstract IMovieElement[] RemoveItem(IMovieElement item);

        public abstract IMovieElement UpdateItemWidth(Guid guid, double width, ArrayList list);
        #endregion
    }
}
