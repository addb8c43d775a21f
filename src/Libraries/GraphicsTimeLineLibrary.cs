/*
 * Keeps an ordered list of timeline elements. Each element stores its place twice: as reference
 * start and stop times, and as a left Margin that holds the gap from the previous element's stop,
 * with Width equal to its duration. Both use the units of ConvertTimeSpanToDouble. The add,
 * exchange, move, resize and remove methods keep Items sorted by start time. Where a placed
 * element would overlap its neighbours, the element or the items after it are pushed right. The
 * ReCalculateTime overloads then repair the margins and times of later items. GetOldValues
 * snapshots every start time, and the lists built from it can be passed back as a value or list
 * argument so that positions are set from those stored start times.
 */
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// 图片时间线库
    /// </summary>
    public class GraphicsTimeLineLibrary : TimelineLibrary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicsTimeLineLibrary"/> class.
        /// </summary>
        public GraphicsTimeLineLibrary()
            : base(new TimeSpan(0, 0, 1))
        {
        }

        /// <summary>
        /// Recalculates the time.
        /// </summary>
        /// <param name="beginIndex">Index of the begin.</param>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        protected override void ReCalculateTime(int beginIndex, bool isNew)
        {
            // Walks from beginIndex to the end, either keeping each item where it is with a fresh
            // gap margin or pushing it right to start at the previous stop; since each margin
            // depends on the item before it, the order of the walk matters.
            for (int i = beginIndex; i < this.Items.Count; i++)
            {
                // The first item has no predecessor, so its gap is measured from time zero.
                double preStopTime = 0;
                if (i > 0)
                {
                    preStopTime = Items[i - 1].ReferenceStopTime.ConvertTimeSpanToDouble();
                }

                double currentStartTime = this.Items[i].ReferenceStartTime.ConvertTimeSpanToDouble();
                // No overlap: for example, a previous stop of 5 and a current start of 8 give a
                // margin of 3.
                if (preStopTime <= currentStartTime)
                {
                    this.Items[i].Margin = new Thickness(currentStartTime - preStopTime, 0, 0, 0);
                    //add 插入元素时，只需做一次变化去获取正确的值就可以跳出方法，
                    //move 需要多次变化才能得到正确的值
                    if (isNew)
                    {
                        // After an insert, the items beyond the first one that fits keep their
                        // gaps, because those gaps are relative to an item that did not move; a
                        // move may have shifted more than one item, so it must continue to the
                        // end.
                        return;
                    }
                }
                else
                {
                    // Overlap: the item sits flush against its predecessor and shifts by the
                    // overlap while keeping its length; for example, a previous stop of 10 and a
                    // start of 7 give a delta of 3, so the item now starts at 10.
                    this.Items[i].Margin = new Thickness(0, 0, 0, 0);
                    double deltaTime = preStopTime - currentStartTime;
                    TimeSpan tsDelta = deltaTime.ConvertDoubleToTimeSpan();
                    this.Items[i].ReferenceStartTime += tsDelta;
                    this.Items[i].ReferenceStopTime += tsDelta;
                }
            }
        }

        /// <summary>
        /// Recalculates the time.
        /// </summary>
        /// <param name="index">The index.</param>
        protected void ReCalculateTime(int index)
        {
            // Reads Items[index - 1], so index must be at least 1; it pushes each item that starts
            // at or before its predecessor's stop to that stop and keeps the gap margin for items
            // that do not.
            for (; index < this.Items.Count; index++)
            {
                // The duration is read before the start is overwritten, so the stop can be rebuilt
                // with the original length.
                TimeSpan duration = this.Items[index].Duration;
                if (this.Items[index].ReferenceStartTime <= this.Items[index - 1].ReferenceStopTime)
                {
                    this.Items[index].ReferenceStartTime = this.Items[index - 1].ReferenceStopTime;
                    this.Items[index].ReferenceStopTime
                        = this.Items[index].ReferenceStartTime + duration;
                    this.Items[index].Margin = new Thickness(0);
                }
                else
                {
                    // Non-overlapping items keep their times, and only their margin is refreshed
                    // against the previous stop.
                    double preStopTime = Items[index - 1].ReferenceStopTime.ConvertTimeSpanToDouble();
                    double currentStartTime = this.Items[index].ReferenceStartTime.ConvertTimeSpanToDouble();
                    this.Items[index].Margin = new Thickness(currentStartTime - preStopTime, 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Recalculates the time.
        /// </summary>
        /// <param name="beginIndex">Index of the begin.</param>
        /// <param name="list">The list.</param>
        protected void ReCalculateTime(int beginIndex, ArrayList list)
        {
            // Sets each item from beginIndex onward to the start time stored at the same position
            // in list, so list must hold one TimeSpan per position up to Items.Count - 1.
            for (; beginIndex < this.Items.Count; beginIndex++)
            {
                IMovieElement element = this.Items[beginIndex];
                // Only the start time is taken from the snapshot; the stop is rebuilt from the
                // item's current duration.
                TimeSpan dur = element.Duration;

                element.ReferenceStartTime = (TimeSpan)list[beginIndex];
                element.ReferenceStopTime = element.ReferenceStartTime + dur;
                // Position 0 measures its margin from time zero, and the others measure from the
                // previous item's stop, which is already updated when that item is at or after
                // beginIndex.
                if (beginIndex == 0)
                {
                    element.Margin = new Thickness(element.ReferenceStartTime.ConvertTimeSpanToDouble(), 0, 0, 0);
                }
                else
                {
                    element.Margin = new Thickness((element.ReferenceStartTime
                        - this.Items[beginIndex - 1].ReferenceStopTime).ConvertTimeSpanToDouble(), 0, 0, 0);
                }
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="element">The element.</param>
        public override void AddItem(IMovieElement element)
        {
            // Finds the first item that starts strictly later, so an element whose start equals an
            // existing item's start goes after it; the element's own times are kept, and no
            // overlap is resolved.
            int index = 0;
            for (; index < this.Items.Count; index++)
            {
                if (this.Items[index].ReferenceStartTime > element.ReferenceStartTime)
                {
                    break;
                }
            }

            element.Width = element.Duration.ConvertTimeSpanToDouble();
            TimeSpan preStopTime = index > 0 ? Items[index - 1].ReferenceStopTime : TimeSpan.Zero;
            // The gap is measured from the stop of the item that will precede the element, or from
            // zero at the front.
            element.Margin = new Thickness((element.ReferenceStartTime - preStopTime).ConvertTimeSpanToDouble(), 0, 0, 0);
            this.Items.Insert(index, element);
            if (index < this.Items.Count - 1)
            {
                // The next item's margin was measured from the element's new predecessor, so the
                // element's margin and width are subtracted; for example, a margin of 10 minus a
                // margin of 2 and a width of 5 leaves 3.
                this.Items[index + 1].Margin = new Thickness(Items[index + 1].Margin.Left - element.Margin.Left - element.Width, 0, 0, 0);
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="libraryItem">The library item.</param>
        /// <param name="left">The left.</param>
        /// <returns>
        /// the added movie element
        /// </returns>
        public override IMovieElement AddItem(ILibraryItem libraryItem, double left)
        {
            // A drop left of the origin is placed at time zero.
            left = left < 0 ? 0 : left;
            IMovieElement element = CreateItem(libraryItem);
            TimeSpan startTime = left.ConvertDoubleToTimeSpan();
            element.ReferenceStartTime = startTime;
            // The element's length is the library item's StopTime minus its StartTime.
            element.ReferenceStopTime = startTime + (libraryItem.StopTime - libraryItem.StartTime);
            // On an empty timeline, the margin is simply the absolute drop position.
            if (this.Items.Count == 0)
            {
                element.Margin = new Thickness(left, 0, 0, 0);
                this.Items.Add(element);
                return element;
            }

            // A value of -1 means no item starts after the drop point, so the element is appended.
            int index = -1;
            for (int i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i].ReferenceStartTime > element.ReferenceStartTime)
                {
                    index = i;
                    break;
                }
            }

            if (index == -1)
            {
                // A drop inside the last item is snapped to that item's end, with no gap.
                if (startTime < this.Items[this.Items.Count - 1].ReferenceStopTime)
                {
                    element.ReferenceStartTime = this.Items[this.Items.Count - 1].ReferenceStopTime;
                    element.ReferenceStopTime = element.ReferenceStartTime + (libraryItem.StopTime - libraryItem.StartTime);
                    element.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    // Otherwise, the gap is the distance from the last item's stop to the drop
                    // position.
                    double stime = this.Items[this.Items.Count - 1].ReferenceStopTime.ConvertTimeSpanToDouble();
                    element.Margin = new Thickness(left - stime, 0, 0, 0);
                }

                this.Items.Add(element);
                return element;
            }

            if (index == 0)
            {
                // At the front, the margin is the absolute position, and the items after it are
                // handled by the recalculation below.
                element.Margin = new Thickness(left, 0, 0, 0);
            }
            else if (startTime < this.Items[index - 1].ReferenceStopTime)
            {
                element.ReferenceStartTime = this.Items[index - 1].ReferenceStopTime;
                element.ReferenceStopTime = element.ReferenceStartTime + (libraryItem.StopTime - libraryItem.StartTime);
                element.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                double stime = this.Items[index - 1].ReferenceStopTime.ConvertTimeSpanToDouble();
                element.Margin = new Thickness(left - stime, 0, 0, 0);
            }

            this.Items.Insert(index, element);
            // Pushes following items right if the new element now overlaps them; for example, an
            // element ending at 12 pushes a follower that starts at 10 to 12, and the walk stops
            // at the first follower that already fits.
            this.ReCalculateTime(index + 1, true);
            return element;
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="draggedItem">The dragged item.</param>
        /// <param name="onLineItem">The on line item.</param>
        /// <returns>
        /// the added movie element
        /// </returns>
        public override IMovieElement AddItem(ILibraryItem draggedItem, IMovieElement onLineItem)
        {
            // Dropping onto an existing element puts the new one in that element's slot, taking
            // its start and margin, and moves the existing element to start right after it.
            IMovieElement element = this.CreateItem(draggedItem);
            element.ReferenceStartTime = onLineItem.ReferenceStartTime;
            element.ReferenceStopTime = element.ReferenceStartTime + (draggedItem.StopTime - draggedItem.StartTime);
            element.Margin = onLineItem.Margin;

            TimeSpan onLineDuration = onLineItem.Duration;
            onLineItem.ReferenceStartTime = element.ReferenceStopTime;
            onLineItem.ReferenceStopTime = onLineItem.ReferenceStartTime + onLineDuration;
            onLineItem.Margin = new Thickness(0, 0, 0, 0);

            // The index is taken before the insert; afterwards onLineItem sits at pos + 1, so the
            // recalculation begins with the item after it.
            int pos = this.Items.IndexOf(onLineItem);
            this.Items.Insert(pos, element);
            this.ReCalculateTime(pos + 2, true);
            return element;
        }

        /// <summary>
        /// Exchanges the item.
        /// </summary>
        /// <param name="draggedItem">The dragged item.</param>
        /// <param name="left">The left.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override object ExchangeItem(IMovieElement draggedItem, double left, ArrayList value)
        {
            // With value null, this is a first move: the method returns a snapshot and
            // recalculates by pushing. With value present, it replays the stored start times and
            // returns null.
            TimeSpan startTime = left.ConvertDoubleToTimeSpan();
            TimeSpan duration = draggedItem.Duration;
            ArrayList arrayList = null;
            if (value == null)
            {
                // Snapshot of all start times taken before any change, with the dragged item's
                // original start appended as the last entry.
                arrayList = this.GetOldValues();
                arrayList.Add(draggedItem.ReferenceStartTime);
            }

            // A lone item is placed at the clamped position and needs no reordering.
            if (Items.Count == 1)
            {
                left = left > 0 ? left : 0;
                startTime = left.ConvertDoubleToTimeSpan();
                draggedItem.ReferenceStartTime = startTime;
                draggedItem.ReferenceStopTime = startTime + duration;
                draggedItem.Margin = new Thickness(left, 0, 0, 0);
                return arrayList;
            }

            int itemIndex = -1;
            int i = 0;
            // The dragged item is still in Items at its old position here, so it can itself be the
            // item found.
            for (i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i].ReferenceStartTime > startTime)
                {
                    itemIndex = i;
                    break;
                }
            }

            int originalIndex = this.Items.IndexOf(draggedItem);
            if (itemIndex == -1)
            {
                // No item starts later, so the dragged item goes to the end, with its gap measured
                // from the current last item's stop.
                double tstop = Items[Items.Count - 1].ReferenceStopTime.ConvertTimeSpanToDouble();
                draggedItem.ReferenceStartTime = startTime;
                draggedItem.ReferenceStopTime = startTime + duration;
                draggedItem.Margin = new Thickness(left - tstop, 0, 0, 0);
                if (originalIndex != this.Items.Count - 1)
                {
                    this.Items.Move(originalIndex, this.Items.Count - 1);
                }

                if (value == null)
                {
                    // Recalculation starts at the old index because every item after it moved up
                    // one slot.
                    this.ReCalculateTime(originalIndex, false);
                }
                else
                {
                    this.ReCalculateTime(originalIndex, value);
                }

                return arrayList;
            }

            if (itemIndex == 0)
            {
                draggedItem.Margin = new Thickness(left, 0, 0, 0);
            }
            else
            {
                int previousIndex = itemIndex - 1;
                // If the item just before the target is the dragged item itself, its stop is
                // stale, so the gap is taken from the item before that.
                if (Items[previousIndex] == draggedItem)
                {
                    previousIndex -= 1;
                }

                double preStopTime = 0;
                if (previousIndex > -1)
                {
                    preStopTime = Items[previousIndex].ReferenceStopTime.ConvertTimeSpanToDouble();
                }

                draggedItem.Margin = new Thickness(left - preStopTime, 0, 0, 0);
            }

            draggedItem.ReferenceStartTime = startTime;
            draggedItem.ReferenceStopTime = startTime + duration;

            // originalIndex equal to itemIndex - 1 means the item stays in its current slot.
            if (originalIndex != itemIndex - 1)
            {
                if (value != null)
                {
                    // Replay: the item moves to the slot whose stored start matches its new start;
                    // the last entry is the appended original start and is skipped.
                    for (int j = 0; j < value.Count - 1; j++)
                    {
                        if (startTime == (TimeSpan)value[j])
                        {
                            this.Items.Move(originalIndex, j);
                            break;
                        }
                    }
                }
                else if (originalIndex < itemIndex)
                {
                    // Moving forward: once the item is taken out, the target slot shifts down by
                    // one.
                    int temp = itemIndex - 1;
                    Items.Move(originalIndex, temp > -1 ? temp : 0);
                }
                else
                {
                    Items.Move(originalIndex, itemIndex);
                }
            }
            else if (value != null)
            {
                for (int j = 0; j < value.Count - 1; j++)
                {
                    if (startTime == (TimeSpan)value[j])
                    {
                        this.Items.Move(originalIndex, j);
                        break;
                    }
                }
            }

            if (value == null)
            {
                // Everything from the lower of the two indices may have changed, so the
                // recalculation starts there.
                this.ReCalculateTime(itemIndex < originalIndex ? itemIndex : originalIndex, false);
            }
            else
            {
                this.ReCalculateTime(itemIndex < originalIndex ? itemIndex : originalIndex, value);
            }

            return arrayList;
        }

        /// <summary>
        /// Exchanges the item.
        /// </summary>
        /// <param name="draggedItem">The dragged item.</param>
        /// <param name="onLineItem">The on line item.</param>
        /// <returns></returns>
        public override object ExchangeItem(IMovieElement draggedItem, IMovieElement onLineItem)
        {
            // Dropping an item onto itself changes nothing, and no snapshot is returned.
            if (draggedItem == onLineItem)
            {
                return null;
            }

            ArrayList list = this.GetOldValues();
            list.Add(draggedItem.ReferenceStartTime);

            TimeSpan dragduration = draggedItem.Duration;
            TimeSpan onlineDuration = onLineItem.Duration;
            // The dragged item takes the target's start, and the target then starts at the dragged
            // item's end; both keep their lengths.
            draggedItem.ReferenceStartTime = onLineItem.ReferenceStartTime;
            draggedItem.ReferenceStopTime = draggedItem.ReferenceStartTime + dragduration;

            onLineItem.ReferenceStartTime = draggedItem.ReferenceStopTime;
            onLineItem.ReferenceStopTime = onLineItem.ReferenceStartTime + onlineDuration;

            int dIndex = Items.IndexOf(draggedItem);
            int oIndex = Items.IndexOf(onLineItem);
            // When the dragged item comes first, moving it to oIndex - 1 places it directly before
            // the target, because removing it shifts the target down one slot.
            if (dIndex < oIndex)
            {
                int temp = oIndex - 1;
                Items.Move(dIndex, temp > -1 ? temp : 0);
                // The full walk with isNew false pushes every later item past any new overlap.
                ReCalculateTime(dIndex, false);
            }
            else
            {
                // When the dragged item comes later, it takes the target's slot, and the target
                // moves to the next one.
                Items.Move(dIndex, oIndex);
                ReCalculateTime(oIndex, false);
            }

            return list;
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        public override IMovieElement[] RemoveItem(IMovieElement item)
        {
            // Times of the remaining items are left unchanged, and only the follower's margin is
            // widened.
            int index = this.Items.IndexOf(item);
            this.Items.Remove(item);
            if (Items.Count > index)
            {
                // The follower absorbs the removed item's margin and width so it stays in place;
                // for example, 2 + 5 + 3 gives a new margin of 10.
                double left = item.Width + item.Margin.Left + Items[index].Margin.Left;
                Items[index].Margin = new Thickness(left, 0, 0, 0);
            }

            return null;
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="list">The list.</param>
        public override void RemoveItem(IMovieElement item, ArrayList list)
        {
            int index = this.Items.IndexOf(item);
            this.Items.Remove(item);
            // The items from the removed slot onward get their start times from the snapshot.
            this.ReCalculateTime(index, list);
        }

        /// <summary>
        /// Updates the width of the item.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <param name="width">The width.</param>
        /// <param name="list">The list.</param>
        /// <returns>
        /// the modified img movie element
        /// </returns>
        public override IMovieElement UpdateItemWidth(Guid guid, double width, ArrayList list)
        {
            // width is a delta added to the current width; the result is clamped to MiniDuration;
            // for example, if that converts to 1, then an old width of 5 and a delta of -10 give
            // 1.
            IMovieElement item = GetItem(guid);
            int index = this.Items.IndexOf(item);
            double oldWidth = item.Width;
            double newwidth = oldWidth + width;
            double minWidth = this.MiniDuration.ConvertTimeSpanToDouble();
            if (newwidth < minWidth)
            {
                item.Width = minWidth;
            }
            else
            {
                item.Width = newwidth;
            }

            // If clamping left the width unchanged, nothing moves and null is returned.
            if (oldWidth != item.Width)
            {
                // Only the stop moves; the start stays fixed, so resizing grows or shrinks the
                // right edge.
                TimeSpan newDuration = item.Width.ConvertDoubleToTimeSpan();
                item.ReferenceStopTime = item.ReferenceStartTime + newDuration;
                if (list != null)
                {
                    // The snapshot is applied from the item after the resized one.
                    this.ReCalculateTime(++index, list);
                }
                else
                {
                    if (oldWidth < item.Width)
                    {
                        // After growing, later items that now overlap are pushed right.
                        this.ReCalculateTime(++index);
                    }
                    else if (index <= Items.Count - 2)
                    {
                        IMovieElement next = Items[index + 1];
                        next.Margin = new Thickness(next.Margin.Left + (oldWidth - item.Width), 0, 0, 0);
                    }
                }

                return item;
            }

            return null;
        }

        /// <summary>
        /// Gets the old values.
        /// </summary>
        /// <returns></returns>
        public override ArrayList GetOldValues()
        {
            // Returns null for an empty timeline; otherwise it lists start times in item order.
            ArrayList oldvalues = null;
            if (Items.Count > 0)
            {
                oldvalues = new ArrayList();
                foreach (IMovieElement item in Items)
                {
                    oldvalues.Add(item.ReferenceStartTime);
                }
            }

            return oldvalues;
        }

        /// <summary>
        /// Changes the margin left.
        /// </summary>
        /// <param name="uniqueID">The unique ID.</param>
        /// <param name="delta">The delta.</param>
        public override void ChangeMarginLeft(Guid uniqueID, TimeSpan delta)
        {
            // Nudges an element within the free space around it: it cannot move before its
            // predecessor's stop or past the start of its follower.
            IMovieElement element = this.GetItem(uniqueID);
            if (element != null)
            {
                // Already flush with its predecessor and asked to move left: nothing to do.
                if (element.Margin.Left == 0 && delta < TimeSpan.Zero)
                {
                    return;
                }

                double deltaDouble = delta.ConvertTimeSpanToDouble();
                // Limits a leftward move to the current gap; for example, a margin of 3 with a
                // delta of -5 becomes -3.
                deltaDouble = element.Margin.Left + deltaDouble < 0 ? -element.Margin.Left : deltaDouble;
                int nextIndex = this.Items.IndexOf(element) + 1;
                if (nextIndex < this.Items.Count)
                {
                    IMovieElement nextElement = this.Items[nextIndex];
                    // Limits a rightward move to the follower's gap, then takes the same amount
                    // off that gap so the follower keeps its place; for example, a gap of 2 with a
                    // delta of 4 becomes 2.
                    deltaDouble = nextElement.Margin.Left - deltaDouble < 0 ? nextElement.Margin.Left : deltaDouble;
                    Items[nextIndex].Margin = new Thickness(Items[nextIndex].Margin.Left - deltaDouble, 0, 0, 0);
                }

                TimeSpan tsdelta = deltaDouble.ConvertDoubleToTimeSpan();
                element.ReferenceStartTime += tsdelta;
                element.ReferenceStopTime += tsdelta;
                element.Margin = new Thickness(element.Margin.Left + deltaDouble, 0, 0, 0);
            }
        }

        /// <summary>
        /// Loads the items.
        /// </summary>
        /// <param name="items">The items.</param>
        public override void LoadItems(List<IMovieElement> items)
        {
            // Items are rebuilt in the given order, with each margin measured from the previously
            // added item, so the input is expected to be sorted by start time.
            base.LoadItems(items);
            this.Items.Clear();
            if (items != null)
            {
                foreach (IMovieElement item in items)
                {
                    item.Width = item.Duration.ConvertTimeSpanToDouble();
                    int count = this.Items.Count;
                    TimeSpan preStopTime = count > 0 ? Items[count - 1].ReferenceStopTime : TimeSpan.Zero;
                    item.Margin = new Thickness(
                        (item.ReferenceStartTime - preStopTime).ConvertTimeSpanToDouble(), 0, 0, 0);
                    this.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Gets the drag drop effect.
        /// </summary>
        /// <param name="libraryType">Type of the library.</param>
        /// <param name="uniqueID">The unique ID.</param>
        /// <param name="allowedEffects">The allowed effects.</param>
        /// <returns></returns>
        public override DragDropEffects GetDragDropEffect(LibraryName libraryType, Guid uniqueID, DragDropEffects allowedEffects)
        {
            // Copy from the graphic library and move within the graphic timeline; each is masked
            // by allowedEffects, so a disallowed effect yields None.
            DragDropEffects effects = DragDropEffects.None;
            switch (libraryType)
            {
                case LibraryName.GRAPHIC:
                    effects = allowedEffects & DragDropEffects.Copy;
                    break;
                case LibraryName.GRAPHICTIMELINE:
                    effects = allowedEffects & DragDropEffects.Move;
                    break;
                default:
                    break;
            }

            return effects;
        }

        /// <summary>
        /// Gets the drag drop effect on item.
        /// </summary>
        /// <param name="sourceLibraryType">Type of the source library.</param>
        /// <param name="sourceUniqueID">The source unique ID.</param>
        /// <param name="targetLibraryType">Type of the target library.</param>
        /// <param name="targetUniqueID">The target unique ID.</param>
        /// <param name="allowedEffects">The allowed effects.</param>
        /// <returns></returns>
        public override DragDropEffects GetDragDropEffectOnItem(
            LibraryName sourceLibraryType, Guid sourceUniqueID,
            LibraryName targetLibraryType, Guid targetUniqueID, DragDropEffects allowedEffects)
        {
            // The same rules apply when dropping onto an item, and only when the target is the
            // graphic timeline.
            DragDropEffects effects = DragDropEffects.None;
            switch (sourceLibraryType)
            {
                case LibraryName.GRAPHIC:
                    if (targetLibraryType == LibraryName.GRAPHICTIMELINE)
                    {
                        effects = allowedEffects & DragDropEffects.Copy;
                    }

                    break;
                case LibraryName.GRAPHICTIMELINE:
                    if (targetLibraryType == LibraryName.GRAPHICTIMELINE)
                    {
                        effects = allowedEffects & DragDropEffects.Move;
                    }

                    break;
                default:
                    break;
            }

            return effects;
        }

        /// <summary>
        /// Moves the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override object MoveItem(IMovieElement item, double offset, ArrayList value)
        {
            // value decides only whether a snapshot is built and returned; this method never reads
            // stored start times from it.
            ArrayList resultlist = null;
            int currentIndex = this.Items.IndexOf(item);
            double currentLeft = item.ReferenceStartTime.ConvertTimeSpanToDouble();
            TimeSpan originalStartTime = item.ReferenceStartTime;

            if (value == null)
            {
                resultlist = this.GetOldValues();
                resultlist.Add(item.ReferenceStartTime);
            }

            // offset is added to the item's absolute start, and the result is clamped at zero.
            double left = (offset + currentLeft) > 0 ? (offset + currentLeft) : 0;
            TimeSpan ts = left.ConvertDoubleToTimeSpan();
            TimeSpan duration = item.Duration;
            if (Items.Count == 1)
            {
                item.ReferenceStartTime = ts;
                item.ReferenceStopTime = ts + duration;
                item.Margin = new Thickness(left, 0, 0, 0);
                return resultlist;
            }

            int insertIndex = -1;
            int i = 0;
            for (i = 0; i < this.Items.Count; i++)
            {
                if (this.Items[i].ReferenceStartTime > ts)
                {
                    insertIndex = i;
                    break;
                }
            }

            // The item goes to the end; its margin shifts by the same offset, and the walk from
            // the old index fixes the items that moved up.
            if (insertIndex == -1)
            {
                item.ReferenceStartTime = ts;
                item.ReferenceStopTime = ts + duration;
                item.Margin = new Thickness(item.Margin.Left + offset, 0, 0, 0);
                if (currentIndex != this.Items.Count - 1)
                {
                    this.Items.Move(currentIndex, this.Items.Count - 1);
                }

                this.ReCalculateTime(currentIndex, false);
                return resultlist;
            }

            // The item becomes first, with its margin as the absolute position, and the whole list
            // is recalculated.
            if (insertIndex == 0)
            {
                item.ReferenceStartTime = ts;
                item.ReferenceStopTime = ts + duration;
                item.Margin = new Thickness(left, 0, 0, 0);
                Items.Move(currentIndex, 0);
                this.ReCalculateTime(0, false);
            }
            else
            {
                int candidateIndex = insertIndex - 1;
                // The item stays in its own slot, so only its times change here.
                if (this.Items[candidateIndex] == item)
                {
                    if (this.Items[insertIndex].ReferenceStartTime < (ts + duration))
                    {
                        item.ReferenceStartTime = ts;
                        item.ReferenceStopTime = ts + duration;
                        item.Margin = new Thickness(
                            (currentLeft + (item.ReferenceStartTime
                            - originalStartTime).ConvertTimeSpanToDouble()), 0, 0, 0);
                    }
                    else
                    {
                        item.ReferenceStartTime = ts;
                        item.ReferenceStopTime = ts + duration;
                        item.Margin = new Thickness(
                            (currentLeft + (item.ReferenceStartTime
                            - originalStartTime).ConvertTimeSpanToDouble()), 0, 0, 0);
                    }

                    // The walk begins at the item itself, so its margin is recomputed against its
                    // predecessor and any follower it now overlaps is pushed right.
                    this.ReCalculateTime(candidateIndex, false);
                }
                else
                {
                    // Move takes the item out first: a later insert index is one less once it is gone.
                    int moveIndex = currentIndex < insertIndex ? insertIndex - 1 : insertIndex;
                    // The new predecessor ends after the drop point, so the item is snapped to
                    // that predecessor's stop.
                    if (this.Items[candidateIndex].ReferenceStopTime
                        > ts)
                    {
                        item.ReferenceStartTime = this.Items[candidateIndex].ReferenceStopTime;
                        item.ReferenceStopTime = item.ReferenceStartTime + duration;
                        this.Items.Move(currentIndex, moveIndex);
                        item.Margin = new Thickness(0, 0, 0, 0);
                    }
                    else
                    {
                        item.ReferenceStartTime = ts;
                        item.ReferenceStopTime = ts + duration;
                        this.Items.Move(currentIndex, moveIndex);
                        // The gap is measured from the item now just before the item's new slot.
                        item.Margin = new Thickness(left -
                            this.Items[moveIndex - 1].ReferenceStopTime.ConvertTimeSpanToDouble(), 0, 0, 0);
                    }

                    // The lower of the old slot and the new predecessor's slot is the first
                    // position that may have changed.
                    this.ReCalculateTime(Math.Min(currentIndex, candidateIndex), false);
                }
            }

            return resultlist;
        }
    }
}
