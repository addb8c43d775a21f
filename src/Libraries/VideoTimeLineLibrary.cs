/*
 * Keeps the video track as an ordered list of clips, photos and titles laid end to end, with
 * transitions between two neighbours that overlap half of each. Each edit (adding, splitting,
 * merging, resizing, reordering, removing) changes Items in place and then either re-lays timings
 * from an index with ReCalculateTime(int, bool) or shifts later items by a fixed delta with
 * ReCalculateTime(int, TimeSpan). Displayed widths follow one rule: a non-transition item's width
 * is its duration converted to a width, minus half the width of each adjacent transition. Several
 * edits return the elements they removed or replaced, or an ArrayList of related IDs and
 * transitions, to the caller. The drag-and-drop methods decide which drops are allowed, and most
 * of them check the same minimum-length rules that the edit methods enforce.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calvirel.BrabeLor.Models;
using System.Windows;
using Calvirel.BrabeLor.Utils;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// Timeline library for the video track. It reads miniDuration, maxDuration, MiniDuration,
    /// CreateItem, GetItem and GetItemByCurrentTime from TimelineLibrary.
    /// </summary>
    public class VideoTimeLineLibrary : TimelineLibrary
    {

        #region Update Width

        /// <summary>
        /// Works out the displayed width of the item at index from its duration. It subtracts half
        /// the width of the transition on each side, because each transition overlaps both of its
        /// neighbours. Example: a duration worth 100 with a 20-wide transition before it and a
        /// 10-wide transition after it gives 100 - 10 - 5 = 85.
        /// </summary>
        private double UpdateClipItemWidth(int index)
        {
            double totalWidth = SelfDefineConvert.ConvertTimeSpanToDouble(Items[index].Duration);

            // The check uses index - 1 > 0, so an item at index 0 is never tested here.
            if (index - 1 > 0 && Items[index - 1].LibraryType == LibraryName.TimelineTransition)
            {
                totalWidth -= Items[index - 1].Width / 2;
            }

            if (index + 1 < Items.Count && Items[index + 1].LibraryType == LibraryName.TimelineTransition)
            {
                totalWidth -= Items[index + 1].Width / 2;
            }

            return totalWidth;
        }

        /// <summary>
        /// Resizes a clip by a width delta from a drag. The new duration is kept between the
        /// minimum and the clip's source length (StopTime - StartTime). It returns the clip if its
        /// duration changed and null if clamping left it unchanged.
        /// </summary>
        private ISplitableMovieElement UpdateClipItemWidth(ISplitableMovieElement element, double width)
        {
            TimeSpan currDuration = element.Duration;
            // The width delta can be negative, which shortens the clip.
            TimeSpan wantToAddDuration = SelfDefineConvert.ConvertDoubleToTimeSpan(width);
            TimeSpan rightDuration = currDuration + wantToAddDuration;
            TimeSpan maxDuration = element.StopTime - element.StartTime;
            // The minimum grows by half of each adjacent transition's duration, so the part of the
            // clip that no transition covers stays at least miniDuration long.
            TimeSpan minDuration = miniDuration;
            int index = Items.IndexOf(element);
            if (index + 1 < Items.Count && Items[index + 1].LibraryType == LibraryName.TimelineTransition)
            {
                minDuration += TimeSpan.FromMilliseconds(Items[index + 1].Duration.TotalMilliseconds / 2);
            }
            if (index - 1 > 0 && Items[index - 1].LibraryType == LibraryName.TimelineTransition)
            {
                minDuration += TimeSpan.FromMilliseconds(Items[index - 1].Duration.TotalMilliseconds / 2);
            }
            // Example of clamping: a 5s clip dragged by +3s with a 6s source range ends at 6s, so
            // the applied change is 1s.
            if (rightDuration >= maxDuration)
            {
                rightDuration = maxDuration;
            }
            else if (rightDuration <= minDuration)
            {
                rightDuration = minDuration;
            }
            // The width and ReferenceStopTime change by the same applied delta, and every later
            // item is then shifted by that delta so the track stays contiguous.
            if (rightDuration != currDuration)
            {
                element.Width = element.Width + SelfDefineConvert.ConvertTimeSpanToDouble(rightDuration - currDuration);
                element.ReferenceStopTime = element.ReferenceStartTime + rightDuration;
                ReCalculateTime(index + 1, rightDuration - currDuration);
                return element;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same resize steps as the clip version, used for photos, sub bars and titles. They have
        /// no source range, so the upper limit is the library-wide maxDuration field instead of
        /// StopTime - StartTime.
        /// </summary>
        private IMovieElement UpdateTitleItemWidth(IMovieElement element, double width)
        {
            TimeSpan currDuration = element.Duration;
            TimeSpan wantToAddDuration = SelfDefineConvert.ConvertDoubleToTimeSpan(width);
            TimeSpan rightDuration = currDuration + wantToAddDuration;
            TimeSpan maxDuration = this.maxDuration;
            TimeSpan minDuration = miniDuration;
            int index = Items.IndexOf(element);

            if (index + 1 < Items.Count && Items[index + 1].LibraryType == LibraryName.TimelineTransition)
            {
                minDuration += TimeSpan.FromMilliseconds(Items[index + 1].Duration.TotalMilliseconds / 2);
            }
            if (index - 1 > 0 && Items[index - 1].LibraryType == LibraryName.TimelineTransition)
            {
                minDuration += TimeSpan.FromMilliseconds(Items[index - 1].Duration.TotalMilliseconds / 2);
            }
            if (rightDuration >= maxDuration)
            {
                rightDuration = maxDuration;
            }
            else if (rightDuration <= minDuration)
            {
                rightDuration = minDuration;
            }
            if (rightDuration != currDuration)
            {
                element.Width = element.Width + SelfDefineConvert.ConvertTimeSpanToDouble(rightDuration - currDuration);
                element.ReferenceStopTime = element.ReferenceStartTime + rightDuration;
                ReCalculateTime(index + 1, rightDuration - currDuration);
                return element;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resizes a transition by a width delta. This needs items on both sides of it, at index -
        /// 1 and index + 1. The transition's half-length is limited so that each neighbour keeps at
        /// least miniDuration visible.
        /// </summary>
        private TransitionElement UpdateTransitionWidth(TransitionElement element, double width)
        {
            int index = Items.IndexOf(element);
            TimeSpan currDuration = element.Duration;
            TimeSpan wantToAddDuration = SelfDefineConvert.ConvertDoubleToTimeSpan(width);
            TimeSpan maxDuration = TimeSpan.Zero;
            // The usable length of each neighbour is its duration minus half of any transition on
            // its far side, because that part is already covered.
            TimeSpan previousDuration = Items[index - 1].Duration;
            TimeSpan currentNextDuration = Items[index + 1].Duration;
            if (index - 2 > 0 && Items[index - 2].LibraryType == LibraryName.TimelineTransition)
            {
                previousDuration -= TimeSpan.FromMilliseconds(Items[index - 2].Duration.TotalMilliseconds / 2);
            }
            if (index + 2 < Items.Count - 1 && Items[index + 2].LibraryType == LibraryName.TimelineTransition)
            {
                currentNextDuration -= TimeSpan.FromMilliseconds(Items[index + 2].Duration.TotalMilliseconds / 2);
            }
            // maxDuration here is the smaller of the two usable neighbour lengths. Example: a 4s
            // previous item and a 3s next item with a 2s transition after it give usable lengths
            // 4s and 2s, so the limit is 2s.
            maxDuration = previousDuration < currentNextDuration ? previousDuration : currentNextDuration;
            TimeSpan rightDuration = element.Duration + wantToAddDuration;
            // With the 2s limit and miniDuration at 1s as an example, the half-length may not
            // exceed 1s, so the new transition is at most 2s long.
            if (rightDuration < miniDuration)
            {
                rightDuration = miniDuration;
            }
            else if (TimeSpan.FromMilliseconds(rightDuration.TotalMilliseconds / 2) > maxDuration - miniDuration)
            {
                rightDuration = TimeSpan.FromMilliseconds((maxDuration - miniDuration).TotalMilliseconds * 2);
            }
            if (rightDuration != currDuration)
            {
                // The width is recomputed from the clamped duration, so the neighbours lose
                // exactly what the transition gains, half each, and the total track width stays
                // the same.
                width = SelfDefineConvert.ConvertTimeSpanToDouble(rightDuration - currDuration);
                element.Width = element.Width + width;
                Items[index - 1].Width -= width / 2;
                Items[index + 1].Width -= width / 2;
                // The transition is re-centred on the previous item's end. Example: the previous
                // item ends at 10s and the new length is 2s, so the transition runs from 9s to
                // 11s.
                element.ReferenceStartTime = Items[index - 1].ReferenceStopTime - TimeSpan.FromMilliseconds(rightDuration.TotalMilliseconds / 2);
                element.ReferenceStopTime = element.ReferenceStartTime + rightDuration;
                return element;
            }
            else
            {
                return null;
            }

        }

        #endregion Update Width

        #region Split item

        /// <summary>
        /// Builds the right-hand part of a split clip or photo. It covers from splitTime to the old
        /// item's timeline end and plays the tail of the same source.
        /// </summary>
        protected ISplitableMovieElement CreateSecondItem(ISplitableMovieElement oldItem, TimeSpan splitTime)
        {
            // Despite its name, this is the source position that plays at splitTime. Example:
            // source range 10s–30s placed at timeline 0s–20s, split at 5s: 30 - (20 - 5) = 15s, so
            // the new item plays source 15s–30s.
            TimeSpan duration = oldItem.StopTime - (oldItem.ReferenceStopTime - splitTime);
            ISplitableMovieElement newItem = null;
            // Only Clip and Photo have a case here. Clips get a fresh thumbnail taken at the
            // split's source position, and photos reuse the old thumbnail.
            switch (oldItem.LibraryType)
            {
                case LibraryName.Clip:
                    newItem = new ClipElement(Guid.NewGuid(), Images.GetVideoThumbnail(oldItem.FullPath, duration), oldItem.LibraryType, oldItem.FullPath, duration, oldItem.StopTime, oldItem.Name, oldItem.Description);
                    break;
                case LibraryName.Photo:
                    newItem = new PhotoElement(Guid.NewGuid(), oldItem.ThumbNail, oldItem.LibraryType, oldItem.FullPath, duration, oldItem.StopTime, oldItem.Name, oldItem.Description);
                    break;
            }
            // The new item takes over the old item's timeline end. SplitItem then trims the old
            // item to end at splitTime.
            newItem.ReferenceStartTime = splitTime;
            newItem.ReferenceStopTime = oldItem.ReferenceStopTime;
            newItem.Width = SelfDefineConvert.ConvertTimeSpanToDouble(newItem.Duration);

            // If a transition follows the old item, that transition will sit after the new item,
            // so the new item gives up half of the transition's width.
            int index = Items.IndexOf(oldItem);
            if (index + 2 < Items.Count)
            {
                if (Items[index + 1].LibraryType == LibraryName.TimelineTransition)
                    newItem.Width -= Items[index + 1].Width / 2;
            }
            return newItem;
        }

        /// <summary>
        /// Re-lays timeline positions and widths for every item from beginIndex to the end, using
        /// each item's current duration. A negative beginIndex does nothing.
        /// </summary>
        protected override void ReCalculateTime(int beginIndex, bool isNew)
        {
            if (beginIndex < 0)
                return;

            for (int i = beginIndex; i < Items.Count; i++)
            {
                TimeSpan duration = Items[i].Duration;
                // The first item is anchored at zero.
                if (i == 0)
                {
                    Items[i].ReferenceStartTime = TimeSpan.Zero;
                    Items[i].ReferenceStopTime = duration;
                    Items[i].Width = UpdateClipItemWidth(i);
                }
                else
                {
                    if (Items[i].LibraryType == LibraryName.TimelineTransition)
                    {
                        // A transition is centred on the end of the item before it. Example: the
                        // previous item ends at 5s and the transition is 2s, so it runs from 4s to
                        // 6s.
                        Items[i].ReferenceStartTime = TimeSpan.FromMilliseconds(Items[i - 1].ReferenceStopTime.TotalMilliseconds - duration.TotalMilliseconds / 2);
                        Items[i].ReferenceStopTime = Items[i].ReferenceStartTime + duration;
                    }
                    else
                    {
                        // A non-transition item starts where the previous non-transition item
                        // stops, skipping a transition between them, because the transition
                        // overlaps both items rather than taking its own time slot.
                        int preIndex = i - 1;
                        if (Items[preIndex].LibraryType == LibraryName.TimelineTransition)
                        {
                            preIndex--;
                        }
                        Items[i].ReferenceStartTime = Items[preIndex].ReferenceStopTime;
                        Items[i].ReferenceStopTime = Items[i].ReferenceStartTime + duration;
                        // Only non-transition items (and the first item) get their width
                        // recomputed here. A transition keeps the width it already has.
                        Items[i].Width = UpdateClipItemWidth(i);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts every item from index onward by the same delta without touching widths. This is
        /// used after one item's length changes or after a new item is inserted.
        /// </summary>
        protected void ReCalculateTime(int index, TimeSpan updatedDuration)
        {
            for (int i = index; i < Items.Count; i++)
            {
                Items[i].ReferenceStartTime += updatedDuration;
                Items[i].ReferenceStopTime += updatedDuration;
            }
        }
        #endregion Split item

        #region Add item

        /// <summary>
        /// Inserts an element by its ReferenceStartTime, before the first item that starts at the
        /// same time or later, or at the end if there is none. LoadItems uses this to rebuild the
        /// list in time order.
        /// </summary>
        public override void AddItem(IMovieElement element)
        {
            int index = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                if (element.ReferenceStartTime <= Items[i].ReferenceStartTime)
                {
                    index = i;
                    break;
                }
            }
            index = index == -1 ? Items.Count : index;
            // The width starts as the full duration, and ReCalculateTime then subtracts the
            // transition overlaps.
            element.Width = SelfDefineConvert.ConvertTimeSpanToDouble(element.Duration);
            Items.Insert(index, element);
            int beginIndex = -1;
            // For a transition, the relayout starts one step earlier so that the item before it
            // has its width reduced by the transition's half-width.
            if (element.LibraryType == LibraryName.TimelineTransition)
            {
                beginIndex = index - 1;
            }
            else
            {
                beginIndex = index;
            }
            this.ReCalculateTime(beginIndex, false);
        }

       

        /// <summary>
        /// Appends a new item created from a library item directly after the current last item.
        /// Width is not adjusted and no relayout is done here.
        /// </summary>
        public override IMovieElement AddItem(ILibraryItem libraryItem, double left)
        {
            IMovieElement newItem = CreateItem(libraryItem);
            TimeSpan duration = newItem.Duration;
            // On an empty track the item keeps the start time that CreateItem gave it.
            if (Items.Count > 0)
                newItem.ReferenceStartTime = Items[Items.Count - 1].ReferenceStopTime;
            newItem.ReferenceStopTime = newItem.ReferenceStartTime + duration;
            Items.Add(newItem);
            return newItem;
        }

        /// <summary>
        /// Places an existing transition element in front of onLineItem. It does nothing for
        /// non-transition elements or when onLineItem is first or not found. Timings are not
        /// recomputed here.
        /// </summary>
        public override void AddItem(IMovieElement item, IMovieElement onLineItem)
        {
            int index = Items.IndexOf(onLineItem);
            if (item.LibraryType == LibraryName.TimelineTransition && index > 0)
            {
                item.Width = SelfDefineConvert.ConvertTimeSpanToDouble(item.Duration);
                //collapse transition
                if (Items[index - 1].LibraryType == LibraryName.Clip || Items[index - 1].LibraryType == LibraryName.Photo)
                {
                    // A transition goes between two items, so each neighbour gives up half of its
                    // width and the total width stays the same.
                    Items[index - 1].Width -= item.Width / 2;
                    Items[index].Width -= item.Width / 2;
                    Items.Insert(index, item);
                }
                else//replace transition
                    Items[index - 1] = item;
            }
        }

        /// <summary>
        /// Handles a library item dropped onto onLineItem and returns the element that was
        /// inserted. When a transition replaces an existing one, it returns the element that was
        /// replaced instead. A null onLineItem appends at the end.
        /// </summary>
        public override IMovieElement AddItem(ILibraryItem draggedItem, IMovieElement onLineItem)
        {
            if (onLineItem == null)
                return AddItem(draggedItem, -1);

            int index = Items.IndexOf(onLineItem);
            IMovieElement newItem = CreateItem(draggedItem);
            if (newItem.LibraryType == LibraryName.TimelineTransition)
            {
                // If a transition already sits before the target, the new one takes over its times
                // and width and is swapped in place. The old one is returned so the caller can
                // tell a replacement from an insert.
                if (Items[index - 1].LibraryType == LibraryName.TimelineTransition)
                {
                    newItem.ReferenceStartTime = Items[index - 1].ReferenceStartTime;
                    newItem.ReferenceStopTime = Items[index - 1].ReferenceStopTime;
                    newItem.Width = Items[index - 1].Width;
                    IMovieElement deletedElement = Items[index - 1];
                    Items[index - 1] = newItem;
                    return deletedElement;
                }
                else
                {
                    // A new transition is centred on the previous item's end, using the library
                    // item's source length. Example: the previous item ends at 8s and the source
                    // is 2s long, so the transition runs from 7s to 9s.
                    newItem.ReferenceStartTime = TimeSpan.FromMilliseconds(Items[index - 1].ReferenceStopTime.TotalMilliseconds - (draggedItem.StopTime - draggedItem.StartTime).TotalMilliseconds / 2);
                    newItem.ReferenceStopTime = TimeSpan.FromMilliseconds(Items[index - 1].ReferenceStopTime.TotalMilliseconds + (draggedItem.StopTime - draggedItem.StartTime).TotalMilliseconds / 2);
                    // Inserting the transition reduces both neighbours by half its width, the same
                    // rule AddItem(IMovieElement, IMovieElement) applies.
                    Items[index - 1].Width -= newItem.Width / 2;
                    Items[index].Width -= newItem.Width / 2;
                    Items.Insert(index, newItem);
                    return newItem;
                }
            }
            else
            {
                // At index 0 the new item keeps the start time from CreateItem and no width is
                // moved.
                if (index > 0)
                {
                    TimeSpan duration = newItem.Duration;
                    // If a transition precedes the target, the new item is inserted between that
                    // transition and the target. The transition's overlap therefore moves from the
                    // target to the new item.
                    if (Items[index - 1].LibraryType == LibraryName.TimelineTransition)
                    {
                        newItem.ReferenceStartTime = Items[index].ReferenceStartTime;
                        newItem.ReferenceStopTime = newItem.ReferenceStartTime + duration;

                        newItem.Width -= Items[index - 1].Width / 2;
                        Items[index].Width += Items[index - 1].Width / 2;

                    }
                    else if (Items[index].LibraryType == LibraryName.TimelineTransition)
                    {
                        // If the target itself is a transition, the new item is inserted before
                        // it. The item before the transition gets its half-width back, and the new
                        // item takes that share instead.
                        newItem.ReferenceStartTime = Items[index - 1].ReferenceStopTime;
                        newItem.ReferenceStopTime = newItem.ReferenceStartTime + duration;

                        newItem.Width -= Items[index].Width / 2;
                        Items[index - 1].Width += Items[index].Width / 2;
                    }
                    else
                    {
                        newItem.ReferenceStartTime = Items[index - 1].ReferenceStopTime;
                        newItem.ReferenceStopTime = newItem.ReferenceStartTime + duration;
                    }
                }
                Items.Insert(index, newItem);
                // Everything after the insert, starting with the old target, is pushed later by
                // the new item's full duration.
                ReCalculateTime(index + 1, newItem.Duration);
                return newItem;
            }


        }

        #endregion Add item

        #region Exchange Item

        /// <summary>
        /// Takes the dragged item out of its place and moves it to the end of the list. Any
        /// transition on either side of it is removed. The return value is an ArrayList: first the
        /// ID of the item that followed it (after a right transition if present), then the removed
        /// left and right transitions, if any.
        /// </summary>
        public override object ExchangeItem(IMovieElement draggedItem, double left, ArrayList value)
        {

            int currentIndex = Items.IndexOf(draggedItem);
            IMovieElement leftTransition = null;
            IMovieElement rightTransition = null;
            int beginIndex = currentIndex;
            // This reads the item after the dragged one, so the dragged item must not be last.
            // GetEffectForTLClip refuses Move for the last item.
            Guid nextUniqueID = Items[currentIndex + 1].UniqueID;
            if (currentIndex - 1 > 0 && Items[currentIndex - 1].LibraryType == LibraryName.TimelineTransition)
            {
                leftTransition = Items[currentIndex - 1];
                // With a left transition, the relayout restarts at the item before that
                // transition. After the transition is removed, that item sits at currentIndex - 2.
                beginIndex = beginIndex - 2;
            }
            if (currentIndex + 1 < Items.Count - 1 && Items[currentIndex + 1].LibraryType == LibraryName.TimelineTransition)
            {
                rightTransition = Items[currentIndex + 1];
                nextUniqueID = Items[currentIndex + 2].UniqueID;
            }
            // The move happens before the transitions are removed, so the indexes found above are
            // used before the list shifts.
            Items.Move(currentIndex, Items.Count - 1);
            ArrayList depends = new ArrayList(3);
            depends.Add(nextUniqueID);
            if (leftTransition != null)
            {
                Items.Remove(leftTransition);
                depends.Add(leftTransition);
            }
            if (rightTransition != null)
            {
                Items.Remove(rightTransition);
                depends.Add(rightTransition);
            }
            // The relayout runs from the first affected position so the gap is closed and widths
            // are recomputed without the removed overlaps.
            ReCalculateTime(beginIndex, false);
            return depends;
        }

        /// <summary>
        /// Exchange clip item or transition item
        /// </summary>
        /// <param name="draggedItem"></param>
        /// <param name="onLineItem"></param>
        /// <returns></returns>
        public override object ExchangeItem(IMovieElement draggedItem, IMovieElement onLineItem)
        {
            // Dropping on nothing falls back to moving the item to the end.
            if (onLineItem == null)
                return ExchangeItem(draggedItem, -1, null);

            int currentIndex = Items.IndexOf(draggedItem);
            int onLineIndex = Items.IndexOf(onLineItem);
            int beginIndex = currentIndex;

            Guid nextUniqueID = Guid.Empty;
            if (currentIndex + 1 < Items.Count)
                nextUniqueID = Items[currentIndex + 1].UniqueID;
            // Slot 0 holds the transition before the dragged item, slot 1 the transition after it,
            // and slot 2 the transition before the target. Each slot that is filled gets removed
            // from the track.
            IMovieElement[] relatedTransitions = new IMovieElement[3];

            if (currentIndex - 1 > 0 && Items[currentIndex - 1].LibraryType == LibraryName.TimelineTransition)
            {
                relatedTransitions[0] = Items[currentIndex - 1];
            }
            if (currentIndex < Items.Count - 1 && Items[currentIndex + 1].LibraryType == LibraryName.TimelineTransition)
            {
                relatedTransitions[1] = Items[currentIndex + 1];
                nextUniqueID = Items[currentIndex + 2].UniqueID;
            }
            if (onLineIndex - 1 > 0 && Items[onLineIndex - 1].LibraryType == LibraryName.TimelineTransition)
            {
                relatedTransitions[2] = Items[onLineIndex - 1];
            }
            int widthChangeIndex = currentIndex;

           
            int index = 0;
            if (currentIndex < onLineIndex)
            {
                // When moving forward, removing the dragged item first shifts the target down by
                // one. Moving to onLineIndex - 1 therefore still places it directly before the
                // target.
                index = onLineIndex - 1;
                Items.Move(currentIndex, index > -1 ? index : 0);
                beginIndex = relatedTransitions[0] == null ? currentIndex : currentIndex - 2;
            }
            else
            {
                // When moving backward, moving to onLineIndex places it directly before the
                // target. The item that followed the dragged item's old position is then one step
                // further on, so widthChangeIndex is incremented.
                Items.Move(currentIndex, onLineIndex);
                widthChangeIndex++;
                beginIndex = relatedTransitions[2] == null ? onLineIndex : onLineIndex - 2;
            }

            ArrayList depends = new ArrayList(4);
            // Guid.Empty is recorded when the dragged item was last and so had no following item.
            if (widthChangeIndex == Items.Count)
            {
                depends.Add(Guid.Empty);
            }
            else
            {
                depends.Add(nextUniqueID);
            }

            // Removed transitions are added to the result in slot order (dragged item's left, its
            // right, then the target's left), after the next-item ID.
            foreach (IMovieElement item in relatedTransitions)
            {
                if (item != null)
                {
                    Items.Remove(item);
                    depends.Add(item);
                }
            }
            // beginIndex points two places before the earlier of the two positions when a
            // transition was removed there, so the relayout also fixes the item that lost its
            // overlap.
            ReCalculateTime(beginIndex, false);
            return depends;
        }
        #endregion Exchange Item

        #region Remove Item

        /// <summary>
        /// Removes an item. A transition is removed alone and null is returned. Any other item
        /// takes its adjacent transitions with it, and a two-slot array is returned: slot 0 holds
        /// the removed right transition and slot 1 the removed left transition, with null where
        /// there was none.
        /// </summary>
        public override IMovieElement[] RemoveItem(IMovieElement item)
        {
            int index = Items.IndexOf(item);
            IMovieElement[] deletedItems = new TransitionElement[2];
            if (item.LibraryType == LibraryName.TimelineTransition)
            {
                // The two neighbours get back the half-widths the transition had taken from them.
                Items[index - 1].Width += item.Width / 2;
                Items[index + 1].Width += item.Width / 2;
                Items.Remove(item);
                return null;
            }
            else
            {
                if (index + 1 < Items.Count && Items[index + 1].LibraryType == LibraryName.TimelineTransition)
                {
                    deletedItems[0] = Items[index + 1] as TransitionElement;
                    // The item after the right transition gets back its half-width.
                    Items[index + 2].Width += Items[index + 1].Width / 2;
                }
                if (index - 1 > 0 && Items[index - 1].LibraryType == LibraryName.TimelineTransition)
                {
                    deletedItems[1] = Items[index - 1] as TransitionElement;
                    // The item before the left transition gets back its half-width.
                    // ReCalculateTime starts at index or later, so that item keeps the width set
                    // here.
                    Items[index - 2].Width += Items[index - 1].Width / 2;
                    // Example: in [A, T1, X, T2, B], removing X leaves [A, B]. The index moves
                    // from 2 to 1, so the relayout starts at B, which now sits at 1.
                    index--;
                }
                Items.Remove(item);
                foreach (TransitionElement deletedItem in deletedItems)
                {
                    Items.Remove(deletedItem);
                }
                // If the list is now empty, there is nothing to re-lay.
                if (Items.Count > 0)
                {
                    ReCalculateTime(index, false);
                }
                return deletedItems;
            }
        }

        #endregion Remove Item

        /// <summary>
        /// Resizes the item with the given ID by a width delta, choosing the rule by type. It
        /// returns null when the ID is unknown, the type is not handled, or clamping left the
        /// duration unchanged.
        /// </summary>
        public override IMovieElement UpdateItemWidth(Guid guid, double width, ArrayList list)
        {
            IMovieElement sourceItem = GetItem(guid);
            if (sourceItem != null)
            {
                if (sourceItem.LibraryType == LibraryName.Clip)
                {
                    return UpdateClipItemWidth(sourceItem as ISplitableMovieElement, width);
                }
                else if (sourceItem.LibraryType == LibraryName.Photo || sourceItem.LibraryType == LibraryName.SubBar || sourceItem.LibraryType == LibraryName.Title)
                {
                    return UpdateTitleItemWidth(sourceItem, width);
                }
                else if (sourceItem.LibraryType == LibraryName.TimelineTransition)
                {
                    return UpdateTransitionWidth(sourceItem as TransitionElement, width);
                }
            }
            return null;
        }

        /// <summary>
        /// Reports whether SplitItem would split at this position, with one difference: photos are
        /// also refused here.
        /// </summary>
        public bool CanSplitAt(TimeSpan position)
        {
            bool isLegal = false;
            if (Items.Count > 0)
            {
                // The position must be at least miniDuration away from both ends of the whole
                // track.
                if (position >= miniDuration && position <= Items[Items.Count - 1].ReferenceStopTime - miniDuration)
                {
                    IMovieElement element = GetItemByCurrentTime(position);
                    if (!(element is ISplitableMovieElement))
                    {
                        return false;
                    }
                    int elementIndex = Items.IndexOf(element);
                    if (Items[elementIndex].LibraryType == LibraryName.Photo)
                        return false;

                    // Each side of the split must be at least miniDuration long, plus half of any
                    // transition that overlaps that side. Example: an item at 10s–20s with a 2s
                    // transition before it and miniDuration at 1s allows splits only from 12s on.
                    TimeSpan leftTime = miniDuration;
                    TimeSpan rightTime = miniDuration;
                    if (elementIndex > 1 && Items[elementIndex - 1].LibraryType == LibraryName.TimelineTransition)
                    {
                        leftTime += TimeSpan.FromMilliseconds(Items[elementIndex - 1].Duration.TotalMilliseconds / 2);
                    }
                    if (elementIndex + 2 < Items.Count && Items[elementIndex + 1].LibraryType == LibraryName.TimelineTransition)
                    {
                        rightTime += TimeSpan.FromMilliseconds(Items[elementIndex + 1].Duration.TotalMilliseconds / 2);
                    }
                    if (position - element.ReferenceStartTime >= leftTime && element.ReferenceStopTime - position >= rightTime)
                    {
                        isLegal = true;
                    }
                }
            }
            return isLegal;
        }

        /// <summary>
        /// Splits the item under currentTime in two and returns the new right-hand item. It returns
        /// null if the position fails the same checks CanSplitAt uses, apart from the photo check.
        /// </summary>
        public IMovieElement SplitItem(TimeSpan currentTime)
        {
            if (currentTime >= miniDuration && currentTime <= Items[Items.Count - 1].ReferenceStopTime - miniDuration)
            {
                IMovieElement element = GetItemByCurrentTime(currentTime);
                if (!(element is ISplitableMovieElement))
                {
                    return null;
                }
                int elementIndex = Items.IndexOf(element);
                TimeSpan leftTime = miniDuration;
                TimeSpan rightTime = miniDuration;
                if (elementIndex > 1 && Items[elementIndex - 1].LibraryType == LibraryName.TimelineTransition)
                {
                    leftTime += TimeSpan.FromMilliseconds(Items[elementIndex - 1].Duration.TotalMilliseconds / 2);
                }
                if (elementIndex + 2 < Items.Count && Items[elementIndex + 1].LibraryType == LibraryName.TimelineTransition)
                {
                    rightTime += TimeSpan.FromMilliseconds(Items[elementIndex + 1].Duration.TotalMilliseconds / 2);
                }
                if (currentTime - element.ReferenceStartTime >= leftTime && element.ReferenceStopTime - currentTime >= rightTime)
                {
                    ISplitableMovieElement leftItem = element as ISplitableMovieElement;
                    ISplitableMovieElement rightItem = CreateSecondItem(leftItem, currentTime);
                    // The left part's source stop moves back by the timeline length given to the
                    // right part. Example: the timeline runs 0s–20s with source stop 30s; a split
                    // at 5s gives a new stop of 30 - 15 = 15s.
                    leftItem.StopTime = leftItem.StopTime - (leftItem.ReferenceStopTime - currentTime);
                    // The right part goes directly after the left one, so any right transition now
                    // follows the right part. That matches the half-width CreateSecondItem already
                    // subtracted.
                    Items.Insert(++elementIndex, rightItem);
                    element.ReferenceStopTime = currentTime;
                    // The left part keeps its width minus what the right part took. Example: with
                    // timeline 0s–20s, split at 5s and transition widths L before and R after, the
                    // old width 20 - L/2 - R/2 minus the right width 15 - R/2 leaves 5 - L/2.
                    element.Width -= rightItem.Width;
                    return rightItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Reverses a split: it joins the item with this ID onto the item directly before it, then
        /// removes it. The previous item's end, width and source stop are extended to cover the
        /// joined item.
        /// </summary>
        public void MergeNextToItem(Guid uniqueID)
        {
            IMovieElement item = GetItem(uniqueID);
            int elementIndex = Items.IndexOf(item);
            Items[elementIndex - 1].ReferenceStopTime = item.ReferenceStopTime;
            Items[elementIndex - 1].Width += item.Width;
            ISplitableMovieElement newItem = Items[elementIndex - 1] as ISplitableMovieElement;
            if (newItem != null)
            {
                // The source stop is copied only if the previous item is splittable.
                newItem.StopTime = (item as ISplitableMovieElement).StopTime;
            }
            Items.Remove(item);
        }

        #region Load items from server

        /// <summary>
        /// override by subclass because items of each library are different type.
        /// </summary>
        /// <param name="items"></param>
        public override void LoadItems(List<IMovieElement> items)
        {
            // The base class runs first. The list is then cleared and rebuilt one item at a time
            // through AddItem, so it is sorted by start time and its timings and widths are laid
            // out again.
            base.LoadItems(items);
            Items.Clear();
            if (items != null)
            {
                foreach (IMovieElement element in items)
                {
                    AddItem(element);
                }
            }
        }
        #endregion Load items from server

        /// <summary>
        /// Returns the first moment at which an item is shown without a transition over it. An item
        /// preceded by a transition is visible 10ms after that transition ends. A null element
        /// gives zero, and an item that is first or not found gives its own start.
        /// </summary>
        public override TimeSpan GetVisibleTime(IMovieElement element)
        {
            if (element == null)
                return TimeSpan.Zero;
            int index = Items.IndexOf(element);
            if (index <= 0)
                return element.ReferenceStartTime;

            IMovieElement preElement = Items[index - 1];
            if (preElement != null && preElement.LibraryType == LibraryName.TimelineTransition)
                return preElement.ReferenceStopTime + TimeSpan.FromMilliseconds(10);
            return element.ReferenceStartTime;

        }

        /// <summary>
        /// Decides the effect for an item dragged without a specific target. Library-only types may
        /// be copied if the caller allows Copy. Timeline clips, photos, sub bars and titles may be
        /// moved, unless GetEffectForTLClip refuses. Every other type gets None.
        /// </summary>
        public override System.Windows.DragDropEffects GetDragDropEffect(LibraryName libraryType, Guid uniqueID, System.Windows.DragDropEffects allowedEffects)
        {
            DragDropEffects effect = System.Windows.DragDropEffects.None;
            switch (libraryType)
            {
                case LibraryName.Background:
                case LibraryName.Music:
                case LibraryName.SubTitle:
                case LibraryName.Preset:
                case LibraryName.PhotoTemplate:
                case LibraryName.TitleBackground:
                    effect = allowedEffects & DragDropEffects.Copy;
                    break;
                case LibraryName.Clip:
                case LibraryName.Photo:
                case LibraryName.SubBar:
                case LibraryName.Title:
                    effect = GetEffectForTLClip(uniqueID);
                    break;
                case LibraryName.Audio:
                    break;
                case LibraryName.Transition:
                    break;
                case LibraryName.TimelineTransition:
                    break;
                case LibraryName.TitleStyle:
                    break;
                default:
                    break;
            }
            return effect;
        }

        /// <summary>
        /// A timeline item can be moved only when more than one item exists and it is not the last
        /// item. ExchangeItem(IMovieElement, double, ArrayList) relies on this.
        /// </summary>
        private DragDropEffects GetEffectForTLClip(Guid draggedID)
        {
            IMovieElement dragItem = GetItem(draggedID);
            int index = Items.IndexOf(dragItem);
            if (Items.Count == 1 || index == Items.Count - 1)
            {
                return System.Windows.DragDropEffects.None;
            }
            return System.Windows.DragDropEffects.Move;

        }

        /// <summary>
        /// to confirm the drag drop effect when drag item move over the target
        /// </summary>
        /// <param name="sourceLibraryType"></param>
        /// <param name="sourceUniqueID"></param>
        /// <param name="targetLibraryType"></param>
        /// <param name="targetUniqueID"></param>
        /// <param name="allowedEffects"></param>
        /// <returns></returns>
        public override DragDropEffects GetDragDropEffectOnItem(LibraryName sourceLibraryType, Guid sourceUniqueID, LibraryName targetLibraryType, Guid targetUniqueID, DragDropEffects allowedEffects)
        {
            // Picks a rule from the source and target types. Any pair not listed gives None.
            DragDropEffects effect = System.Windows.DragDropEffects.None;
            switch (sourceLibraryType)
            {
                case LibraryName.Transition://timeline's transition drag to timeline's clip
                    {
                        if (targetLibraryType == LibraryName.Clip || targetLibraryType == LibraryName.Photo || targetLibraryType == LibraryName.Title || targetLibraryType == LibraryName.SubBar)
                            effect = GetEffectForTransition(sourceUniqueID, targetUniqueID);
                    }
                    break;
                case LibraryName.Background:// library's background drag to timeline's clip
                case LibraryName.Music:
                case LibraryName.SubTitle:
                case LibraryName.PhotoTemplate:
                case LibraryName.Preset:
                case LibraryName.TitleBackground:
                    {
                        if (targetLibraryType == LibraryName.Clip || targetLibraryType == LibraryName.Photo || targetLibraryType == LibraryName.Title || targetLibraryType == LibraryName.SubBar)
                            effect = GetEffectForClip(sourceLibraryType, sourceUniqueID, targetUniqueID);
                        else if (targetLibraryType == LibraryName.TimelineTransition)
                            effect = GetEffectForTLClipByTranstion(sourceUniqueID, targetUniqueID);
                    }
                    break;
                case LibraryName.Clip://timeline's clip drag to library's clip
                case LibraryName.Photo:
                case LibraryName.Title:
                case LibraryName.SubBar:
                    {
                        if (targetLibraryType == LibraryName.Clip || targetLibraryType == LibraryName.Photo || targetLibraryType == LibraryName.Title || targetLibraryType == LibraryName.SubBar)
                            effect = GetEffectForTLClip(sourceUniqueID, targetUniqueID);
                    }
                    break;
                case LibraryName.Audio:
                    break;
            }
            return effect;
        }

        /// <summary>
        /// Allows a library item to be copied onto a timeline item. When a transition precedes the
        /// target, the source's length must cover the transition's overlap into the target plus
        /// MiniDuration.
        /// </summary>
        private DragDropEffects GetEffectForClip(LibraryName sourceLibraryName, Guid sourceUniqueID, Guid targetUniqueID)
        {
            int targetIndex = Items.IndexOf(GetItem(targetUniqueID));

            if (targetIndex < 0)
                return System.Windows.DragDropEffects.None;
            if (targetIndex > 1 && Items[targetIndex - 1].LibraryType == LibraryName.TimelineTransition)
            {
                ILibraryItem sourceItem = CollectionLibraryManager.GetInstance().GetLibraryItem(sourceLibraryName, sourceUniqueID);
                // Example: a 2s transition overlaps the target by 1s, so with MiniDuration at 1s,
                // a source shorter than 2s is refused.
                if (sourceItem.StopTime - sourceItem.StartTime < Items[targetIndex - 1].ReferenceStopTime - Items[targetIndex].ReferenceStartTime + this.MiniDuration)
                    return DragDropEffects.None;
            }
            return System.Windows.DragDropEffects.Copy;
        }


        /// <summary>
        /// Allows a timeline item to be moved before a target unless that would leave it where it
        /// is. This covers the item itself, the item right after it, and the item after a
        /// transition that directly follows it.
        /// </summary>
        private DragDropEffects GetEffectForTLClip(Guid sourceUniqueID, Guid targetUniqueID)
        {
            int targetIndex = Items.IndexOf(GetItem(targetUniqueID));
            int sourceIndex = Items.IndexOf(GetItem(sourceUniqueID));
            if (sourceIndex == targetIndex || sourceIndex + 1 == targetIndex)
            {
                return System.Windows.DragDropEffects.None;
            }
            if (sourceIndex + 2 == targetIndex && sourceIndex + 2 <= Items.Count - 1 && Items[sourceIndex + 1].LibraryType == LibraryName.TimelineTransition)
            {
                return System.Windows.DragDropEffects.None;
            }
            return System.Windows.DragDropEffects.Move;
        }

        /// <summary>
        /// Drag library's transition to timeline's clip.
        /// </summary>
        /// <param name="sourceUniqueID"></param>
        /// <param name="targetUniqueID"></param>
        /// <returns></returns>
        private DragDropEffects GetEffectForTransition(Guid sourceUniqueID, Guid targetUniqueID)
        {
            // A transition needs an item before the target, so a missing or first target is
            // refused.
            int targetIndex = Items.IndexOf(GetItem(targetUniqueID));
            if (targetIndex <= 0)
            {
                return System.Windows.DragDropEffects.None;
            }
            ILibraryItem item = CollectionLibraryManager.GetInstance().GetLibraryItem(LibraryName.Transition, sourceUniqueID);
            if (targetIndex - 1 > 0 && Items[targetIndex - 1].LibraryType == LibraryName.TimelineTransition)
            {
                ITransition transition = Items[targetIndex - 1] as ITransition;
                // Dropping the same transition that is already there would change nothing, so it
                // is refused. A different transition replaces the existing one.
                if (transition.TransitionID == item.UniqueID)
                    return DragDropEffects.None;
                return DragDropEffects.Copy;
            }
            else
            {

                // Each neighbour must keep MiniDuration visible beside half of the new transition.
                // Example: with a 2s transition and MiniDuration at 1s, each neighbour needs at
                // least 2s left after subtracting half of any transition on its far side.
                TimeSpan itemDuration = this.MiniDuration + TimeSpan.FromMilliseconds((item.StopTime - item.StartTime).TotalMilliseconds / 2);
                TimeSpan preDuration = Items[targetIndex - 1].Duration;
                if (targetIndex - 2 > 0 && Items[targetIndex - 2].LibraryType == LibraryName.TimelineTransition)
                    preDuration = TimeSpan.FromMilliseconds(preDuration.TotalMilliseconds - Items[targetIndex - 2].Duration.TotalMilliseconds / 2);
                if (preDuration < itemDuration)
                    return DragDropEffects.None;
                TimeSpan onLineDuration = Items[targetIndex].Duration;
                if (targetIndex + 1 < Items.Count && Items[targetIndex + 1].LibraryType == LibraryName.TimelineTransition)
                    onLineDuration = TimeSpan.FromMilliseconds(onLineDuration.TotalMilliseconds - Items[targetIndex + 1].Duration.TotalMilliseconds / 2);
                if (onLineDuration < itemDuration)
                    return DragDropEffects.None;
            }
            return System.Windows.DragDropEffects.Copy;
        }

        /// <summary>
        /// The target is a timeline transition. The source is looked up in the Background library,
        /// and its length must be at least that transition's duration plus MiniDuration.
        /// </summary>
        private DragDropEffects GetEffectForTLClipByTranstion(Guid sourceUniqueID, Guid targetUniqueID)
        {
            int targetIndex = Items.IndexOf(GetItem(targetUniqueID));
            if (targetIndex <= 0)
                return System.Windows.DragDropEffects.None;
            ILibraryItem item = CollectionLibraryManager.GetInstance().GetLibraryItem(LibraryName.Background, sourceUniqueID);
            if (item.StopTime - item.StartTime < Items[targetIndex].Duration + this.MiniDuration)
                return DragDropEffects.None;
            return System.Windows.DragDropEffects.Copy;
        }

        /// <summary>
        /// Returns value unchanged and does not reorder anything for this library.
        /// </summary>
        public override object MoveItem(IMovieElement item, double offset, ArrayList value)
        {
            return value;
        }
    }


}
