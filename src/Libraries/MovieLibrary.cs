/*
 * Keeps an in-memory, observable list of movie items in step with the movie records held by
 * MovieLibraryDAL. Initialize loads the stored records in order, and AddItem registers a file with
 * the store and places the new item first. Reordering, removal and renaming consult the store
 * before changing the list. Store failures are logged and mostly rewrapped as ApplicationException
 * with a resource message.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using Calvirel.BrabeLor.Utils;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.DAL;
using Calvirel.BrabeLor.Libraries.Properties;
using System.Linq;
using System.Collections.Generic;

namespace Calvirel.BrabeLor.Libraries
{
	public class MovieLibrary : ICollectionLibrary
	{
		private ObservableCollection<ILibraryItem> m_movies;
		private bool m_isInitialized;

		public MovieLibrary()
		{
			m_movies = new ObservableCollection<ILibraryItem>();
		}

		public void Initialize()
		{
			try
			{
				MovieLibraryDAL dal = MovieLibraryDAL.GetInstance();
				int count = dal.LibraryItemsCount;
				// An empty store still counts as initialized, with no items.
				if (count <= 0)
				{
					m_isInitialized = true;
					return;
				}

				for (int i = 0; i < count; ++i)
				{
					Guid uniqueID = Guid.Empty;
					string name = string.Empty;
					string location = string.Empty;
					string xmlFilePath = string.Empty;
					TimeSpan duration = TimeSpan.Zero;
					BitmapSource thumb = null;
					// A record that can't be read is logged and skipped so the rest still load.
					// This catch takes every exception, so the FormatException handler below only
					// sees failures outside the per-record reads, such as reading the count.
					try
					{
						if (dal.GetMovieAt(i, out uniqueID, out name, out location, out xmlFilePath, out duration, out thumb))
						{
							ILibraryItem item = new MovieItem(uniqueID, location, name, xmlFilePath, TimeSpan.Zero, duration, thumb);
							m_movies.Add(item);
						}
					}
					catch (Exception)
					{
						Trace.Warning("Failed to intialize the {0} movie,", i);
					}
				}

				m_isInitialized = true;
			}
			catch (FormatException e)
			{
				Trace.Error("Failed to initialize the movies. {0}", e.ToString());
				throw new ApplicationException(Resources.MSG_MovieLibraryWrongFormat);
			}
			catch (Exception e)
			{
				Trace.Error("Failed to initialize the movies. {0}", e.ToString());
				throw new ApplicationException(Resources.MSG_MovieLibraryFail);
			}
		}

		public bool IsInitialized
		{
			get { return m_isInitialized; }
		}

		public ILibraryItem AddItem(string filePath, SourceType sourceType)
		{
			ILibraryItem item = null;

			try
			{
				MovieLibraryDAL dal = MovieLibraryDAL.GetInstance();
				// The file is first written to the store and then read back by path to get its ID,
				// name, duration and thumbnail. If either step reports false, nothing is added and
				// null is returned. New items go to index 0, so the newest movie is listed first.
				if (dal.AddMovieToLibraryXML(filePath))
				{
					Guid uniqueID = Guid.Empty;
					string name = string.Empty;
					string xmlFilePath = string.Empty;
					TimeSpan duration = TimeSpan.Zero;
					BitmapSource thumb = null;

					if (dal.GetMovieByXmlPath(filePath, out uniqueID, out name, out xmlFilePath, out duration, out thumb))
					{
						item = new MovieItem(uniqueID, filePath, name, xmlFilePath, TimeSpan.Zero, duration, thumb);
						m_movies.Insert(0, item);
					}
				}
			}
			catch (Exception e)
			{
                Trace.Error("ClipLibrary: Exception when adding item {0}. Error: {1}", filePath, e.ToString());
				throw new ApplicationException(Resources.MSG_MovieAddFail);
			}

			return item;
		}

		/// <summary>
		/// Places sourceItem just before targetItem. With [A,B,C,D], dropping A onto C calls
		/// Move(0,1) and gives [B,A,C,D]; dropping D onto B calls Move(3,1) and gives [A,D,B,C].
		/// Nothing moves when the source is the target, when it is already directly before it, or
		/// when the store refuses the switch. Exceptions are only logged.
		/// </summary>
		public void SwitchItem(ILibraryItem sourceItem, ILibraryItem targetItem)
		{
			if (m_movies.Contains(sourceItem) && m_movies.Contains(targetItem))
			{
				int sourceIndex = m_movies.IndexOf(sourceItem);
				int targetIndex = m_movies.IndexOf(targetItem);

				if (((sourceIndex + 1) == targetIndex) || (sourceIndex == targetIndex))
				{
					return;
				}

				try
				{
					if (!MovieLibraryDAL.GetInstance().SwitchMovieItemToRootElement(sourceItem.Name, targetItem.Name))
					{
						return;
					}

					if (sourceIndex > targetIndex)
					{
						m_movies.Move(sourceIndex, targetIndex);
					}
					else
					{
						m_movies.Move(sourceIndex, targetIndex - 1);
					}
				}
				catch (Exception e)
				{
					Trace.Error("MovieLibrary : move fail in {0},  Error :{1}", sourceItem.Name, e.ToString());
				}
			}
			else
			{
				Trace.Warning("MovieLibrary : {0} or {1} is nonexistence in library.", sourceItem.Name, targetItem.Name);
			}
		}


		/// <summary>
		/// Moves the item to the last slot in memory only; the store is not updated here.
		/// </summary>
		public void MoveFinalItem(ILibraryItem sourceItem)
		{
			if (m_movies.Contains(sourceItem))
			{
				if (m_movies.IndexOf(sourceItem) != (m_movies.Count - 1))
				{
					int sourceIndex = m_movies.IndexOf(sourceItem);
					int targetIndex = m_movies.Count - 1;

					m_movies.Move(sourceIndex, targetIndex);
				}
			}
		}

		public DragDropEffects GetDragDropEffect(LibraryName libraryType, DragDropEffects allowedEffects)
		{
			DragDropEffects effect = DragDropEffects.None;

			if (libraryType == LibraryName.Movies)
			{
				// Allows only a Link drop, and only for the Movies name.
				effect = allowedEffects & DragDropEffects.Link;
			}

			return effect;
		}

		public void RemoveItem(ILibraryItem item)
		{
			try
			{
				MovieLibraryDAL dal = MovieLibraryDAL.GetInstance();
				// Removes the store entry by name first. The list entry and the file at FullPath
				// go only when that succeeds.
				if (dal.RemoveMovie(item.Name))
				{
					m_movies.Remove(item);
					File.Delete(item.FullPath);
				}
			}
			catch (Exception e)
			{
				Trace.Error("MovieLibrary: Exception when remove item {0}. Error: {1}", item.Name, e.ToString());
				throw new ApplicationException(Resources.MSG_MovieRemovieFail);
			}
		}

		public ObservableCollection<ILibraryItem> Items
		{
			get { return m_movies; }
		}

		public bool RenameLibraryItem(ILibraryItem sourceitem, string strRename)
		{
			bool bresult = false;
			MovieItem movieitem = sourceitem as MovieItem;

			// Names are compared case-insensitively against every movie, including the one being
			// renamed, so changing only the letter case of its own name throws. On success the
			// store's new path becomes FullPath and the method returns true.
			foreach(MovieItem item in m_movies)
			{
				if (string.Compare(item.Name, strRename, true) == 0)
				{
					bresult = true;
				}
			}

			if (bresult)
			{
				throw new ApplicationException(Resources.MSG_MovieNameExist);
			}
			else
			{
				MovieLibraryDAL dal = MovieLibraryDAL.GetInstance();
				movieitem.FullPath = dal.RenameMovieXmlfile(movieitem.FullPath, strRename);
				movieitem.Name = strRename;
				bresult = true;
			}

			return bresult;
		}
	}
}
