using Calvirel.BrabeLor.Models;
using System;
using System.Windows;

namespace Calvirel.BrabeLor.Libraries
{
    /// <summary>
    /// 声音时间线库
    /// </summary>
    public class SoundTimeLineLibrary : GraphicsTimeLineLibrary
    {
        /// <summary>
        /// Gets the drag drop effect.
        /// </summary>
        /// <param name="libraryType">Type of the library.</param>
        /// <param name="uniqueID">The unique ID.</param>
        /// <param name="allowedEffects">The allowed effects.</param>
        /// <returns></returns>
        public override DragDropEffects GetDragDropEffect(LibraryName libraryType, Guid uniqueID, DragDropEffects allowedEffects)
        {
            // Any library type not listed below, including non-music ones, keeps None and refuses
            // the drop.
            DragDropEffects effects = DragDropEffects.None;
            switch (libraryType)
            {
                case LibraryName.MUSIC_DEFAULT:
                case LibraryName.MUSIC_IMPORTED:
                    // Masking with allowedEffects yields None when the drag source did not offer
                    // Copy, so the caller must treat None as a refused drop.
                    effects = allowedEffects & DragDropEffects.Copy;
                    break;
                case LibraryName.MUSIC_DEFAULT_TIMELINE:
                case LibraryName.MUSIC_IMPORTED_TIMELINE:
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
        public override DragDropEffects GetDragDropEffectOnItem(LibraryName sourceLibraryType, Guid sourceUniqueID, LibraryName targetLibraryType, Guid targetUniqueID, DragDropEffects allowedEffects)
        {
            // Starts as None so unmatched source and target pairs refuse the drop.
            DragDropEffects effects = DragDropEffects.None;
            switch (sourceLibraryType)
            {
                case LibraryName.MUSIC_DEFAULT:
                case LibraryName.MUSIC_IMPORTED:
                    // Library items may only be copied onto a timeline item; dropping them onto
                    // another library item gives None.
                    if (targetLibraryType == LibraryName.MUSIC_DEFAULT_TIMELINE || targetLibraryType == LibraryName.MUSIC_IMPORTED_TIMELINE)
                    {
                        effects = allowedEffects & DragDropEffects.Copy;
                    }

                    break;
                case LibraryName.MUSIC_DEFAULT_TIMELINE:
                case LibraryName.MUSIC_IMPORTED_TIMELINE:
                    // Timeline items may be moved between the default and imported timelines, but
                    // never onto a library item.
                    if (targetLibraryType == LibraryName.MUSIC_DEFAULT_TIMELINE || targetLibraryType == LibraryName.MUSIC_IMPORTED_TIMELINE)
                    {
                        effects = allowedEffects & DragDropEffects.Move;
                    }

                    break;
                default:
                    break;
            }

            return effects;
        }
    }
}
