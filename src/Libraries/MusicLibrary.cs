/*
 * Keeps the observable list of music and sound-effect items in step with the records in
 * MusicLibraryDAL. The constructor puts an import placeholder at index 0, and the code treats
 * index 1 onward as real items. New items are inserted at 1, failed loads are cleared back to 1,
 * and removal skips index 0. Initialize loads the stored records, or seeds from the default music
 * folder when the store is empty or fails. AddItem copies files from removable drives into the
 * import folder before registering them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using Calvirel.BrabeLor.DAL;
using Calvirel.BrabeLor.Models;
using Calvirel.BrabeLor.Utils;
using Calvirel.BrabeLor.Libraries.Properties;

namespace Calvirel.BrabeLor.Libraries
{
	public class MusicLibrary : ICollectionLibrary
	{
		private ObservableCollection<ILibraryItem> m_musics;
		private bool m_isInitialized;
		private BitmapSource m_fxThumbnail;
		private BitmapSource m_mxThumbnail;


		public MusicLibrary()
		{
			m_musics = new ObservableCollection<ILibraryItem>();
			// The import placeholder has an empty ID and no path, and is tagged MusicImport.
			ILibraryItem importItem = new MusicItem(Guid.Empty, null, null,
				Resources.TEXT_Import, TimeSpan.Zero, TimeSpan.Zero, null, LibraryName.MusicImport, SourceType.Undefined);
			m_musics.Add(importItem);
		}

		public void Initialize()
		{
			MusicLibraryDAL dal = MusicLibraryDAL.GetInstance();

			try
			{
				// Both thumbnails are read once and shared by every item: the first is for sound
				// effects, the second for music.
				if (m_fxThumbnail == null)
				{
					m_fxThumbnail = dal.GetThumbnail(true);
				}

				if (m_mxThumbnail == null)
				{
					m_mxThumbnail = dal.GetThumbnail(false);
				}

				int count = dal.LibraryItemsCount;
				// An empty store is seeded from the default folder, and that seeding also marks
				// the library initialized.
				if (count <= 0)
				{
					AddDefaultAudios(dal);
					return;
				}

				for (int i = 0; i < count; ++i)
				{
					try
					{
						Guid uniqueID = Guid.Empty;
						string name = string.Empty;
						string location = string.Empty;
						LibraryName libraryName = LibraryName.Undefined;
						SourceType sourceType = SourceType.Undefined;

						if (dal.GetLibraryItemAt(i, out uniqueID, out name, out location, out libraryName, out sourceType))
						{
							TimeSpan duration = DirectShowUtil.GetAudioDuration(location);
							BitmapSource thumb = (libraryName == LibraryName.SoundEffects) ? m_fxThumbnail : m_mxThumbnail;
							MusicItem item = new MusicItem(uniqueID, location, name, null, TimeSpan.Zero, duration, thumb, libraryName, sourceType);
							m_musics.Add(item);
						}
					}
					catch (Exception)
					{
						Trace.Warning("Uable to load the music:{0}", i);
					}
				}

				m_isInitialized = true;
			}
			catch (FormatException e)
			{
				Trace.Error("Failed to initialize the audios. {0}", e.ToString());
				// Clears every item except the placeholder at index 0 and reseeds from the default
				// folder before reporting the failure. If the seeding throws, that exception
				// replaces this one.
				for (int i = m_musics.Count - 1; i >= 1; --i)
				{
					m_musics.RemoveAt(i);
				}
				AddDefaultAudios(dal);
				throw new ApplicationException(Resources.MSG_MusicLibraryWrongFormat);
			}
			catch (Exception e)
			{
				Trace.Error("Failed to initialize the audios. {0}", e.ToString());
				for (int i = m_musics.Count - 1; i >= 1; --i)
				{
					m_musics.RemoveAt(i);
				}
				AddDefaultAudios(dal);
				throw new ApplicationException(Resources.MSG_MusicLibraryFail);
			}
		}

		/// <summary>
		/// Adds each .mp3, .wma or .wav file from the default folder as an AppDefault item;
		/// extensions are compared case-insensitively. Each file is inserted at index 1, so the
		/// files end up in reverse enumeration order. A missing folder throws, and an empty one
		/// still marks the library initialized.
		/// </summary>
		private void AddDefaultAudios(MusicLibraryDAL dal)
		{
			string dir = Folders.GetMusics();
			if (string.IsNullOrEmpty(dir))
			{
				throw new ApplicationException(Resources.MSG_MusicLoadDefaultFail);
			}

			if (!Directory.Exists(dir))
			{
				throw new ApplicationException(Resources.MSG_MusicLoadDefaultFail);
			}

			string[] files = Directory.GetFiles(dir);
			if ((files == null) || (files.Length <= 0))
			{
				Trace.Warning("MusicLibrary: Unable to find the default audios from {0}", dir);
			}

			foreach (string file in files)
			{
				string extension = Path.GetExtension(file);
				if ((string.Compare(extension, ".mp3", true) == 0)||(string.Compare(extension, ".wma", true) == 0)||(string.Compare(extension, ".wav", true) == 0))
				{
					try
					{
						AddItem(file, SourceType.AppDefault);
					}
					catch (Exception e)
					{
						Trace.Warning("MusicLibrary: Unable to load default audio {0}, {1}", file, e.ToString());
					}
				}
			}

			m_isInitialized = true;
		}

		public bool IsInitialized
		{
			get { return m_isInitialized; }
		}

		private ILibraryItem AddItemInternal(string filePath, SourceType sourceType)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentException("Invalid argument when adding a music item to library.");
			}

			if (!File.Exists(filePath))
			{
				throw new ApplicationException(string.Format(Resources.MSG_MusicFileMissing, filePath));
			}

			TimeSpan duration = DirectShowUtil.GetAudioDuration(filePath);

			string name = Path.GetFileNameWithoutExtension(filePath);
			LibraryName libraryName = LibraryName.Music;
			BitmapSource thumb = null;
			// The prefix test is case-sensitive: "FxDoor.wav" becomes a sound effect with the
			// effects thumbnail, while "fxDoor.wav" is filed as music.
			if (name.StartsWith("Fx"))
			{
				thumb = m_fxThumbnail;
				libraryName = LibraryName.SoundEffects;
			}
			else
			{
				thumb = m_mxThumbnail;
				libraryName = LibraryName.Music;
			}

			MusicLibraryDAL dal = MusicLibraryDAL.GetInstance();
			Guid uniqueID = Guid.NewGuid();
			// The item gets a fresh ID and is stored before it enters the list. If the store
			// refuses it, null is returned and nothing is added.
			if (dal.AddItem(uniqueID, name, filePath, libraryName, sourceType))
			{
				MusicItem item = new MusicItem(uniqueID, filePath, name, null, TimeSpan.Zero, duration, thumb, libraryName, sourceType);
				m_musics.Insert(1, item);

				dal.AddMusicItemToRootElement(item);

				return item;
			}

			return null;
		}

		public ILibraryItem AddItem(string filePath, SourceType sourceType)
		{
			if (string.IsNullOrEmpty(filePath))
			{
				throw new ArgumentException("Invalid argument when adding a music item to library.");
			}

			if (!File.Exists(filePath))
			{
				throw new ApplicationException(string.Format(Resources.MSG_MusicFileMissing, filePath));
			}

			string filepath = filePath;

			try
			{
				string rootDriverPath = Directory.GetDirectoryRoot(filePath);
				DriveInfo dInfo = new DriveInfo(rootDriverPath);
				// A file on a removable drive is first copied into the import folder, and the
				// copy's path is the one stored.
				if (dInfo.DriveType == DriveType.Removable)
				{
					filepath = CopyFileFromRemovableDevice(filePath);
				}

				return AddItemInternal(filepath, sourceType);
			}
			catch (ApplicationException)
			{
				// ApplicationExceptions keep their own messages; anything else is logged and
				// replaced with the generic add-failure message.
				throw;
			}
			catch (Exception e)
			{
                Trace.Error("MusicLibrary: Failed to add item {0}. Error: {1}", filePath, e);
				throw new ApplicationException(Resources.MSG_MusicAddFail);
			}

		}

		/// <summary>
		/// Finds the first unused name in the import folder. For "song.mp3" it tries "song.mp3",
		/// then "song_1.mp3", "song_2.mp3" and so on until a name is free, then copies the file
		/// there.
		/// </summary>
		string CopyFileFromRemovableDevice(string file)
		{
			string tempFilePath = string.Empty;

			string extension = Path.GetExtension(file);
			string fileName = Path.GetFileName(file);
			string name = Path.GetFileNameWithoutExtension(file);
			int index = 0;
			do
			{
				if (index == 0)
				{
					tempFilePath = Folders.GetImportAudioFilePath(fileName);
				}
				else
				{
					fileName = name + "_" + index + extension;
					tempFilePath = Folders.GetImportAudioFilePath(fileName);
				}

				index++;
			} while (File.Exists(tempFilePath));

			File.Copy(file, tempFilePath);
			return tempFilePath;
		}

		/// <summary>
		/// Uses the same placement as the movie list: the source ends up directly before the
		/// target. The store is addressed here by UniqueID strings, and exceptions are not caught.
		/// </summary>
		public void SwitchItem(ILibraryItem sourceItem, ILibraryItem targetItem)
		{
			if (m_musics.Contains(sourceItem) && m_musics.Contains(targetItem))
			{
				int sourceIndex = m_musics.IndexOf(sourceItem);
				int targetIndex = m_musics.IndexOf(targetItem);

				if (((sourceIndex + 1) == targetIndex) || (sourceIndex == targetIndex))
				{
					return;
				}

				if (MusicLibraryDAL.GetInstance().SwitchMusicItemToRootElement(sourceItem.UniqueID.ToString(), targetItem.UniqueID.ToString()))
				{
					if (sourceIndex > targetIndex)
					{
						m_musics.Move(sourceIndex, targetIndex);
					}
					else
					{
						m_musics.Move(sourceIndex, targetIndex - 1);
					}
				}
			}
		}

		public void MoveFinalItem(ILibraryItem sourceItem)
		{
		}

		public DragDropEffects GetDragDropEffect(LibraryName libraryType, DragDropEffects allowedEffects)
		{
			DragDropEffects effect = DragDropEffects.None;
			if ((libraryType == LibraryName.Music) || (libraryType == LibraryName.SoundEffects))
			{
				effect = allowedEffects & DragDropEffects.Link;
			}

			return effect;
		}

		public void RemoveItem(ILibraryItem item)
		{
			if (item == null)
			{
				return;
			}
			else if (!item.IsRemovable)
			{
				throw new ApplicationException(Resources.MSG_MusicLibraryRemoveDefault);
			}

			try
			{
				// The placeholder at index 0 is never removed. The file is deleted only for
				// Import, CustomizeMix and RedirectLoad sources, so AppDefault files stay on disk.
				if (m_musics.Contains(item) && (m_musics.IndexOf(item) > 0))
				{
					m_musics.Remove(item);
					MusicLibraryDAL.GetInstance().RemoveMusicItemToRootElement(item.UniqueID.ToString());

					if ((item.SourceType == SourceType.Import) || (item.SourceType == SourceType.CustomizeMix) || (item.SourceType == SourceType.RedirectLoad))
					{
						File.Delete(item.FullPath);
					}
				}
			}
			catch (Exception e)
			{
				Trace.Error("MusicLibrary: Exception when remove item {0}. Error: {1}", item.Name, e.ToString());
				throw new ApplicationException(Resources.MSG_MusicRemoveFail);
			}
		}

		public ObservableCollection<ILibraryItem> Items
		{
			get { return m_musics; }
		}


		public bool RenameLibraryItem(ILibraryItem sourceitem, string strRename)
		{
			bool bresult = false;
			// The in-memory name changes only after the store accepts the rename by ID.
			if (MusicLibraryDAL.GetInstance().Rename(sourceitem.UniqueID.ToString(), sourceitem.Name, strRename))
			{
				bresult = true;
				sourceitem.Name = strRename;
			}

			return bresult;
		}
	}
}
