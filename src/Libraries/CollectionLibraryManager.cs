/*
 * Hands out one lazily created collection library per media kind and forwards item lookups, edits,
 * reordering, drag-drop checks and initialization to whichever library a LibraryName maps to.
 * GetLibrary is the single routing point: many clip-related names share one clip library, Music
 * and SoundEffects share the sound library, and Movies, Graphics and Transitions each have their
 * own. Callers reach the manager through GetInstance. The clip library's load-finished signal is
 * relayed to OnClipLibraryInitialized once InitilizeLibrary has run for Clips.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;
using System.Windows.Media.Imaging;

namespace Calvirel.BrabeLor.Libraries
{
	public class CollectionLibraryManager
	{
		static CollectionLibraryManager manager = null;
		public delegate void ClipLibraryInitializedHandler();
		public event ClipLibraryInitializedHandler OnClipLibraryInitialized;

		/// <summary>
		/// Each library field stays null until its CreateXLibrary helper first builds it, and later
		/// calls reuse that object. So every name routed to one library sees the same Items
		/// collection.
		/// </summary>
		ClipLibrary clipsCollectionLibrary = null;
		ICollectionLibrary graphicsCollectionLibrary = null;
		ICollectionLibrary moviesCollectionLibrary = null;
		ICollectionLibrary soundCollectionLibrary = null;
		ICollectionLibrary transitionCollectionLibrary = null;

		private CollectionLibraryManager()
		{
		}

		public static CollectionLibraryManager GetInstance()
		{
			if (manager == null)
			{
				manager = new CollectionLibraryManager();
			}

			return manager;
		}

		/// <summary>
		/// Sets the thumbnail on the first item whose Name equals strFilename exactly,
		/// case-sensitive, and whose LibraryType matches. When no item matches it returns false and
		/// changes nothing.
		/// </summary>
		public bool RefreshItemThunmnail(LibraryName type, string strFilename, BitmapSource bmp)
		{
			bool bresult = false;
			List<ILibraryItem> colitems = this.GetLibraryItems(type).Where(item => item.Name == strFilename && item.LibraryType == type).ToList();
			if (colitems.Count > 0)
			{
				colitems[0].ThumbNail = bmp;
				bresult = true;
			}

			return bresult;
		}

		public ILibraryItem GetLibraryItem(LibraryName type, Guid uniqueID)
		{
			// Takes the first match by UniqueID and LibraryType. When nothing matches, indexing
			// the empty list throws ArgumentOutOfRangeException, so the callers below fail that
			// way for an unknown ID.
			List<ILibraryItem> colitems = this.GetLibraryItems(type).Where(item =>  item.UniqueID == uniqueID && item.LibraryType == type).ToList();
			return colitems[0];
		}

		public ObservableCollection<ILibraryItem> GetLibraryItems(LibraryName type)
		{
			ICollectionLibrary library = GetLibrary(type);
			return library.Items;
		}

		/// <summary>
		/// Only Clips, Intros, Movies and Music accept new items here, and Intros goes to the clip
		/// library. Any other name, including SoundEffects, throws NotSupportedException even
		/// though GetLibrary can resolve it.
		/// </summary>
		public ILibraryItem AddItem(string filePath, LibraryName name, SourceType sourcetype)
		{
			ICollectionLibrary library = null;

			switch (name)
			{
				case LibraryName.Clips:
				case LibraryName.Intros:
					library = CreateClipsLibrary();
					break;
				case LibraryName.Movies:
					library = CreateMoviesLibrary();
					break;
				case LibraryName.Music:
					library = CreateSoundsLibrary();
					break;

				default:
					throw new NotSupportedException(string.Format("The library name {0} is not supported.", name));
			}

			return library.AddItem(filePath,sourcetype);
		}

		public ILibraryItem RemoveItem(Guid uniqueID, LibraryName libraryName)
		{
			ILibraryItem libitem = GetLibraryItem(libraryName, uniqueID);
			GetLibrary(libraryName).RemoveItem(libitem);
			return libitem;
		}

		/// <summary>
		/// The reorder runs on the target's library, so in the shown libraries the source only
		/// moves when it is in that same library object. The source item is returned whether or not
		/// it moved.
		/// </summary>
		public ILibraryItem AdjustItemOrder(Guid uniqueID, Guid sourceUID, LibraryName libraryName, LibraryName sourcelibraryName)
		{
			ILibraryItem sourceitem = GetLibraryItem(sourcelibraryName, sourceUID);
			ILibraryItem libitem = GetLibraryItem(libraryName, uniqueID);

			GetLibrary(libraryName).SwitchItem(sourceitem, libitem);
			return sourceitem;
		}

		public ILibraryItem MoveItemToFinal(Guid sourceUID, LibraryName libraryName)
		{
			ILibraryItem libitem = GetLibraryItem(libraryName, sourceUID);
			
			GetLibrary(libraryName).MoveFinalItem(libitem);
			return libitem;
		}

		public bool RenameLibraryItem(Guid uniqueID, LibraryName libraryName, string strRename)
		{
			ILibraryItem libitem = GetLibraryItem(libraryName, uniqueID);

			return GetLibrary(libraryName).RenameLibraryItem(libitem, strRename);
		}

		public DragDropEffects GetDragDropEffects(LibraryName libraryType, DragDropEffects allowedEffects)
		{
			ICollectionLibrary library = GetLibrary(libraryType);
			return library.GetDragDropEffect(libraryType, allowedEffects);
		}

		public bool IsLibraryInitialized(LibraryName type)
		{
			ICollectionLibrary library = GetLibrary(type);
			if (library != null)
			{
				return library.IsInitialized;
			}
			else
			{
				throw new ArgumentException(string.Format("Unable to get the library by {0}.", type));
			}
		}

		public void InitilizeLibrary(LibraryName type)
		{
			try
			{
				ICollectionLibrary library = GetLibrary(type);
				// Only the Clips name wires up the load-finished relay before initializing. Other
				// names call Initialize without subscribing, including names that route to the
				// clip library.
				if (type == LibraryName.Clips)
				{
					ClipLibrary clipLib = (library as ClipLibrary);
					clipLib.OnClipLibraryLoadedFinished += new ClipLibrary.ClipLibraryLoadedFinishedHandler(OnClipLibraryLoadedFinished);
					clipLib.Initialize();
				}
				else
				{
					library.Initialize();
				}
			}
			catch (ApplicationException e)
			{
				// Only ApplicationException is logged here and then rethrown unchanged; other
				// exception types reach the caller unlogged.
				Trace.Error("Library Manager: Failed to initialize the library {0}, error {1}", type, e.ToString());
				throw;
			}
		}

		private void OnClipLibraryLoadedFinished()
		{
			if (null != OnClipLibraryInitialized)
			{
				OnClipLibraryInitialized();
			}
		}

        /// <summary>
        /// Reads the clip library field directly rather than through CreateClipsLibrary, so an
        /// earlier call routed to the clip library must already have created it.
        /// </summary>
        public ILibraryItem GetIntro()
        {
            return clipsCollectionLibrary.GetIntro();
        }

        public ILibraryItem GetOutro()
        {
            return clipsCollectionLibrary.GetOutro();
        }

		/// <summary>
		/// Maps a name to its library and creates that library on first use; an unlisted name
		/// throws ArgumentException.
		/// </summary>
		private ICollectionLibrary GetLibrary(LibraryName type)
		{
			ICollectionLibrary library = null;

			switch (type)
			{
				case LibraryName.Clips:
				case LibraryName.Intros:
				case LibraryName.DeviceStorage:
				case LibraryName.StandardClips:
				case LibraryName.CustomizeMixClips:
                case LibraryName.CustomizeMixOutros:
				case LibraryName.Picture:
				case LibraryName.Video:
				case LibraryName.Title:
				case LibraryName.Logo:
				case LibraryName.Intro:
				case LibraryName.Outro:
					library = CreateClipsLibrary();
					break;
				case LibraryName.Graphics:
					library = CreateGraphicsLibrary();
					break;
				case LibraryName.Movies:
					library = CreateMoviesLibrary();
					break;
				case LibraryName.Music:
				case LibraryName.SoundEffects:
					library = CreateSoundsLibrary();
					break;
				case LibraryName.Transitions:
					library = CreateTransitionsLibrary();
					break;
				default:
					throw new ArgumentException("don't support the type");
			}

			return library;
		}

		private ICollectionLibrary CreateClipsLibrary()
		{
			if (clipsCollectionLibrary == null)
			{
				clipsCollectionLibrary = new ClipLibrary();
			}

			return clipsCollectionLibrary;
		}

		private ICollectionLibrary CreateGraphicsLibrary()
		{
			if (graphicsCollectionLibrary == null)
			{
				graphicsCollectionLibrary = new GraphicLibrary();
			}

			return graphicsCollectionLibrary;
		}

		private ICollectionLibrary CreateMoviesLibrary()
		{
			if (moviesCollectionLibrary == null)
			{
				moviesCollectionLibrary = new MovieLibrary();
			}

			return moviesCollectionLibrary;
		}

		private ICollectionLibrary CreateSoundsLibrary()
		{
			if (soundCollectionLibrary == null)
			{
				soundCollectionLibrary = new MusicLibrary();
			}
			return soundCollectionLibrary;
		}

		private ICollectionLibrary CreateTransitionsLibrary()
		{
			if (transitionCollectionLibrary == null)
			{
				transitionCollectionLibrary = new TransitionLibrary();
			}
			return transitionCollectionLibrary;
		}

	}
}
