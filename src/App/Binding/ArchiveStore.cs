/*
 * Stores files and byte buffers in one archive file and reads them back. Each entry's bytes,
 * deflated or raw, are appended to the file one after another. ArchiveIndex records, per key and
 * per directory, where each entry starts, how long it is and its file metadata. On Close the index
 * is written as UTF-8 text after the data, followed by its byte length as 16 hex digits and a
 * marker, and LoadIndex reads that trailer back from the end of the file. TimeFormatter holds the
 * date and duration text conversions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BitCopy;
using Localization;

namespace App.Binding
{
	/// <summary>
	/// An instance is tied to one open file stream from construction to Close; after Close the
	/// stream and index are null, and every read or write call needs them set.
	/// </summary>
	internal class ArchiveStore
	{
		private FileStream stream;
		/// <summary>
		/// Holds the entries and directories in memory; it is written back to the file only by
		/// Close, so edits are lost if Close is never called.
		/// </summary>
		private ArchiveIndex index;
		/// <summary>
		/// Prefix removed from source paths in AddFile to form the stored relative path; empty
		/// means paths are stored as given.
		/// </summary>
		internal string basePath = string.Empty;
		internal OpenMode mode;
		/// <summary>
		/// Marks the end of a finished archive; LoadIndex expects it to be the file's last bytes.
		/// </summary>
		private readonly static string TrailerMarker = StringTable.GetString140();
		private readonly string filePath = string.Empty;

		/// <summary>
		/// Static, so a handler added here receives messages from every ArchiveStore, and it is
		/// raised with a null sender.
		/// </summary>
		internal static event EventHandler<ArchiveEventArgs> Notified;

		/// <summary>
		/// Create starts an empty file and index, while Read and Update load the index from the
		/// file's trailer. Any other mode, such as None, leaves the stream null, so later Add calls
		/// throw.
		/// </summary>
		internal ArchiveStore(string path, OpenMode openMode)
		{
			mode = openMode;
			filePath = path;
			if (openMode == OpenMode.Create)
			{
				stream = File.Create(path);
				index = new ArchiveIndex();
				return;
			}
			if (openMode == OpenMode.Read)
			{
				stream = File.OpenRead(path);
				LoadIndex();
				return;
			}
			if (openMode == OpenMode.Update)
			{
				stream = File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
				LoadIndex();
			}
		}

		/// <summary>
		/// Reads the fixed-size trailer from the end of the file. For a 300-byte index, the trailer
		/// text is "000000000000012C" plus the marker, and the index starts 300 bytes before the
		/// trailer.
		/// </summary>
		private void LoadIndex()
		{
			int trailerLength = 16 + TrailerMarker.Length;
			byte[] trailer = new byte[trailerLength];
			stream.Seek(-trailerLength, SeekOrigin.End);
			stream.Read(trailer, 0, trailerLength);
			string trailerText = Encoding.UTF8.GetString(trailer);
			// A missing marker means no complete trailer was written, so the index must come from
			// the side backup file.
			if (trailerText.EndsWith(TrailerMarker))
			{
				// The first 16 characters are the index byte count in hex, which is parsed back to
				// a long.
				long indexLength = long.Parse(trailerText.Substring(0, trailerLength - TrailerMarker.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				byte[] indexBytes = new byte[indexLength];
				stream.Seek(-indexLength - trailerLength, SeekOrigin.End);
				stream.Read(indexBytes, 0, (int)indexLength);
				// Leaves the stream at the start of the old index, so data added in Update mode
				// overwrites it and Close writes the new index after that data.
				stream.Seek(-indexLength - trailerLength, SeekOrigin.End);
				index = new ArchiveIndex(Encoding.UTF8.GetString(indexBytes));
				if (mode == OpenMode.Update)
				{
					// Keeps a copy of the index in a side file while the archive is open for
					// update, so the entries can be recovered if the trailer is lost before Close.
					SaveIndexBackup();
					return;
				}
			}
			else
			{
				if (TryLoadIndexBackup())
				{
					// Without a trailer, the end of the old index is unknown, so new data goes
					// after everything already in the file.
					stream.Seek(0, SeekOrigin.End);
					Notify(StringTable.hlp() + FilePath + StringTable.hlq());
					return;
				}
				throw new ApplicationException(StringTable.hlp() + FilePath + StringTable.hlr());
			}
		}

		/// <summary>
		/// In Create and Update mode, writes the index, then the length, then the marker at the
		/// current position, which is just after the last added entry.
		/// </summary>
		internal void Close()
		{
			if (stream != null)
			{
				if (mode == OpenMode.Read)
				{
					stream.Dispose();
				}
				else if (mode == OpenMode.Create || mode == OpenMode.Update)
				{
					string indexText = index.Serialize();
					// Disposing the StreamWriter also closes the underlying file stream, so the
					// stream is not used again after this block.
					using (StreamWriter streamWriter = new StreamWriter(stream, Encoding.UTF8))
					{
						// The length is counted in UTF-8 bytes, not characters, because LoadIndex
						// seeks back by bytes.
						int byteCount = Encoding.UTF8.GetByteCount(indexText);
						streamWriter.Write(indexText);
						string lengthText = byteCount.ToString("X16", CultureInfo.InvariantCulture);
						streamWriter.Write(lengthText);
						streamWriter.Write(TrailerMarker);
						if (mode == OpenMode.Update)
						{
							// In Update mode the new tail can be shorter than the old index it
							// overwrote. Flushing first makes Position final, and SetLength then
							// cuts off the leftover old bytes.
							streamWriter.Flush();
							stream.SetLength(stream.Position);
						}
					}
				}
				if (mode == OpenMode.Update)
				{
					// The archive now has a valid trailer again, so the recovery copy is no longer
					// needed.
					DeleteIndexBackup();
				}
				stream = null;
				index = null;
			}
		}

		/// <summary>
		/// Appends a file at the current stream position and records it under key. The entry's
		/// directory and name come from sourcePath after basePath is removed.
		/// </summary>
		internal void AddFile(string key, string sourcePath, bool compress)
		{
			if (stream == null)
			{
				throw new ApplicationException(StringTable.hlp() + FilePath + StringTable.hlt() + sourcePath + StringTable.fox());
			}
			if (mode != OpenMode.Create && mode != OpenMode.Update)
			{
				throw new ApplicationException(StringTable.hlp() + FilePath + StringTable.hlu());
			}
			// A duplicate check matches directory and file name without regard to case, so "A.txt"
			// and "a.txt" under one key conflict.
			if (index.FindEntry(key, sourcePath) != null)
			{
				throw new ApplicationException(StringTable.hlv() + sourcePath + StringTable.hlw() + FilePath + StringTable.hlx());
			}
			long position = stream.Position;
			using (FileStream fileStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (compress)
				{
					// leaveOpen is true, so disposing the DeflateStream flushes the last
					// compressed block into the archive without closing it. Position is read only
					// after that, so StoredLength includes every compressed byte.
					using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Compress, true))
					{
						fileStream.CopyTo(deflateStream);
					}
				}
				else
				{
					fileStream.CopyTo(stream);
				}
			}
			long storedLength = stream.Position - position;
			string relativePath = sourcePath;
			if (basePath != string.Empty)
			{
				// Expects sourcePath to start with basePath plus one separator; for example, base
				// "C:\data" and "C:\data\sub\a.txt" give "sub\a.txt".
				relativePath = relativePath.Substring(basePath.Length + 1);
			}
			index.AddFromFile(key, sourcePath, relativePath, storedLength, position, compress);
		}

		/// <summary>
		/// Returns false without writing when the target already exists or the entry is not found,
		/// and notifies listeners in both cases.
		/// </summary>
		internal bool ExtractFile(string key, string entryPath, string targetPath)
		{
			bool extracted = false;
			if (Utilities.FileExists(targetPath, -1))
			{
				Notify(StringTable.hly() + entryPath + StringTable.hlz() + key + StringTable.hma() + FilePath + StringTable.hmb() + targetPath + StringTable.hmc());
			}
			else
			{
				ArchiveEntry entry = index.FindEntry(key, entryPath);
				if (entry != null)
				{
					// CreateNew makes the open fail rather than overwrite a file that appears
					// after the existence check.
					using (FileStream target = new FileStream(targetPath, FileMode.CreateNew, FileAccess.Write))
					{
						stream.Seek(entry.Offset, SeekOrigin.Begin);
						if (!entry.IsCompressed)
						{
							// entry.Size is the original uncompressed length, so the count is the
							// same for raw and deflated entries.
							Utilities.CopyStream(stream, target, entry.Size);
						}
						else
						{
							using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress, true))
							{
								Utilities.CopyStream(deflateStream, target, entry.Size);
							}
						}
					}
					// Timestamps and attributes are set only after the target stream is closed, so
					// the copy's own writes do not replace the stored times.
					File.SetCreationTime(targetPath, entry.CreationTime);
					File.SetLastWriteTime(targetPath, entry.LastWriteTime);
					File.SetAttributes(targetPath, entry.Attributes);
					extracted = true;
				}
				else
				{
					Notify(StringTable.hly() + entryPath + StringTable.hlz() + key + StringTable.hma() + FilePath + StringTable.hmb() + targetPath + StringTable.hmd());
				}
			}
			return extracted;
		}

		/// <summary>
		/// Stores an in-memory buffer as an entry in the empty directory. Its key must parse with
		/// the date pattern used by AddPlaceholder, or ParseExact throws a FormatException after
		/// the bytes have already been written.
		/// </summary>
		internal void AddBytes(string key, byte[] data, string entryName, bool compress)
		{
			if (stream == null)
			{
				throw new ApplicationException(StringTable.hlp() + FilePath + StringTable.hme() + entryName + StringTable.fox());
			}
			if (mode != OpenMode.Create && mode != OpenMode.Update)
			{
				throw new ApplicationException(StringTable.hlp() + FilePath + StringTable.hlu());
			}
			if (index.FindEntry(key, entryName) != null)
			{
				throw new ApplicationException(StringTable.hmf() + entryName + StringTable.hlw() + FilePath + StringTable.hlx());
			}
			long position = stream.Position;
			using (MemoryStream memoryStream = new MemoryStream(data))
			{
				if (!compress)
				{
					memoryStream.CopyTo(stream);
				}
				else
				{
					using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Compress, true))
					{
						memoryStream.CopyTo(deflateStream);
					}
				}
			}
			long storedLength = stream.Position - position;
			// data.Length is the uncompressed size that ReadBytes later allocates, while
			// storedLength is what was written to the archive.
			index.AddPlaceholder(key, entryName, data.Length, storedLength, position, compress);
		}

		internal bool ReadBytes(string key, string entryPath, out byte[] data)
		{
			bool found = false;
			data = null;
			ArchiveEntry entry = index.FindEntry(key, entryPath);
			if (entry != null)
			{
				// The buffer is sized from the index, and the MemoryStream over it cannot grow, so
				// the entry fills exactly this array.
				data = new byte[entry.Size];
				using (MemoryStream memoryStream = new MemoryStream(data, true))
				{
					stream.Seek(entry.Offset, SeekOrigin.Begin);
					if (!entry.IsCompressed)
					{
						Utilities.CopyStream(stream, memoryStream, entry.Size);
					}
					else
					{
						using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress, true))
						{
							Utilities.CopyStream(deflateStream, memoryStream, entry.Size);
						}
					}
				}
				found = true;
			}
			else
			{
				Notify(StringTable.hmg() + entryPath + StringTable.hlz() + key + StringTable.hma() + FilePath + StringTable.hmh());
			}
			return found;
		}

		/// <summary>
		/// Compares the source stream with the entry's uncompressed content. It returns Pending
		/// when no entry matches, Identical when the bytes match, and Different when they do not.
		/// </summary>
		internal VerifyResult CompareEntry(Stream source, string key, string entryPath)
		{
			VerifyResult result = VerifyResult.Pending;
			ArchiveEntry entry = index.FindEntry(key, entryPath);
			if (entry != null)
			{
				stream.Seek(entry.Offset, SeekOrigin.Begin);
				if (!entry.IsCompressed)
				{
					result = (Utilities.CompareStreams(source, stream, entry.Size) ? VerifyResult.Identical : VerifyResult.Different);
				}
				else
				{
					using (DeflateStream deflateStream = new DeflateStream(stream, CompressionMode.Decompress, true))
					{
						result = (Utilities.CompareStreams(source, deflateStream, entry.Size) ? VerifyResult.Identical : VerifyResult.Different);
					}
				}
			}
			return result;
		}

		internal string FilePath
		{
			get
			{
				return filePath;
			}
		}

		/// <summary>
		/// Side file next to the archive, named by appending a suffix to the archive path.
		/// </summary>
		private string IndexBackupPath
		{
			get
			{
				return FilePath + StringTable.hmi();
			}
		}

		private void SaveIndexBackup()
		{
			string indexText = index.Serialize();
			File.WriteAllText(IndexBackupPath, indexText, Encoding.UTF8);
		}

		private bool TryLoadIndexBackup()
		{
			bool loaded = false;
			if (Utilities.FileExists(IndexBackupPath, -1))
			{
				string indexText = File.ReadAllText(IndexBackupPath, Encoding.UTF8);
				index = new ArchiveIndex(indexText);
				loaded = true;
			}
			return loaded;
		}

		private void DeleteIndexBackup()
		{
			Utilities.DeleteFile(IndexBackupPath, true);
		}

		internal static void RaiseNotified(ArchiveEventArgs e)
		{
			// Copying the delegate first means a handler removed on another thread between the
			// null check and the call does not cause a null call.
			EventHandler<ArchiveEventArgs> eventHandler = Notified;
			if (eventHandler != null)
			{
				eventHandler(null, e);
			}
		}

		internal static void Notify(string message)
		{
			RaiseNotified(new ArchiveEventArgs(message));
		}

		internal static void AddNotified(EventHandler<ArchiveEventArgs> handler)
		{
			Notified += handler;
		}

		internal static void RemoveNotified(EventHandler<ArchiveEventArgs> handler)
		{
			Notified -= handler;
		}

		internal List<string> ListEntries()
		{
			return index.GetKeys();
		}

		/// <summary>
		/// Extracts every entry of an archive that holds exactly one key into targetDirectory and
		/// returns how many were written. prefix and extensions filter by the start and the end of
		/// the stored path, ignoring case; empty values accept every entry.
		/// </summary>
		internal int ExtractAll(string targetDirectory, string prefix = "", string extensions = "")
		{
			int count = 0;
			List<string> fullPaths = index.GetFullPaths();
			List<string> keys = index.GetKeys();
			if (keys.Count != 1)
			{
				throw new ApplicationException(string.Format(StringTable.hmj(), keys.Count));
			}
			string key = keys[0];
			// The trailing separator makes the prefix check exact, so "C:\out" does not accept a
			// path in "C:\output".
			string baseDirectory = Path.GetFullPath(Path.Combine(targetDirectory, "."));
			if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				baseDirectory += Path.DirectorySeparatorChar;
			}
			foreach (string entryPath in fullPaths)
			{
				if (!entryPath.StartsWith(prefix, true, CultureInfo.CurrentCulture))
				{
					continue;
				}
				if (!TextHelper.IsNullOrEmpty(extensions) && !entryPath.EndsWith(extensions, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				string targetPath = Path.Combine(targetDirectory, entryPath);
				// Stored paths that resolve outside the target directory, such as "..\x.txt", are
				// skipped.
				if (!Path.GetFullPath(targetPath).StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
				if (!ExtractFile(key, entryPath, targetPath))
				{
					// Entries that already exist or fail to extract are not counted.
					continue;
				}
				count++;
			}
			return count;
		}

		internal class ArchiveEventArgs : EventArgs
		{
			internal ArchiveEventArgs(string message)
			{
				Message = message;
			}

			internal string Message { get; set; }
		}

		internal enum OpenMode
		{
			None,
			Read,
			Create,
			Update
		}

		internal enum VerifyResult
		{
			Unset,
			Opened,
			Scanned,
			Matched,
			Pending,
			Mismatch,
			Corrupt,
			Different,
			Identical
		}
	}

	/// <summary>
	/// Holds the entries grouped by key, then by directory index. Directory names are kept once
	/// each in a list, and each entry refers to a directory by its position in that list.
	/// </summary>
	internal class ArchiveIndex
	{
		/// <summary>
		/// Separates top-level sections in the serialized text; each section is a name=value pair.
		/// </summary>
		private const char SectionSeparator = '§';

		/// <summary>
		/// Separates the items inside one key's section: the key item first, then one item per
		/// entry.
		/// </summary>
		private const char EntrySeparator = '¦';

		private Dictionary<string, int> directoryLookup = new Dictionary<string, int>();

		private List<string> directories = new List<string>();

		private Dictionary<string, Dictionary<int, List<ArchiveEntry>>> entries = new Dictionary<string, Dictionary<int, List<ArchiveEntry>>>();

		internal ArchiveIndex()
		{
		}

		/// <summary>
		/// Directory sections must come before the entries that refer to them, because the position
		/// in the list is the index. A key item sets the key for the entry items that follow it in
		/// the same section.
		/// </summary>
		internal ArchiveIndex(string text)
		{
			string currentKey = string.Empty;
			string[] sections = text.Split(new char[] { SectionSeparator });
			for (int i = 0; i < sections.Length; i++)
			{
				string section = sections[i];
				if (ConfigSerializer.GetKeyValue(section, out var name, out var value))
				{
					if (name == StringTable.gci())
					{
						string directory = ConfigSerializer.UnSerializeField(value);
						directories.Add(directory);
						// Repeated directory text makes Dictionary.Add throw, so serialized
						// directories must be distinct.
						directoryLookup.Add(directory, directories.Count - 1);
					}
					else if (name == StringTable.hmm())
					{
						string[] items = value.Split(new char[] { EntrySeparator });
						for (int j = 0; j < items.Length; j++)
						{
							string item = items[j];
							if (ConfigSerializer.GetKeyValue(item, out var itemName, out var itemValue))
							{
								if (itemName == StringTable.hmn())
								{
									currentKey = itemValue;
								}
								else if (itemName == StringTable.hmo())
								{
									ArchiveEntry entry = new ArchiveEntry(itemValue);
									AddEntry(currentKey, entry);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes every directory first, in list order, so that reloading gives each one the same
		/// index. Then it writes one section per key, each starting with the section separator. The
		/// capacities are only size estimates for the builders.
		/// </summary>
		internal string Serialize()
		{
			string result = string.Empty;
			int capacity = 0;
			foreach (string directory in directories)
			{
				capacity += StringTable.gce().Length + directory.Length + 1;
			}
			StringBuilder builder = new StringBuilder(string.Empty, capacity);
			foreach (string directory in directories)
			{
				if (builder.Length > 0)
				{
					builder.Append(SectionSeparator);
				}
				builder.Append(string.Concat(StringTable.gci() + "=", ConfigSerializer.SerializeField(directory)));
			}
			result = string.Concat(result, builder.ToString());
			capacity = 0;
			foreach (string key in entries.Keys)
			{
				foreach (int directoryIndex in entries[key].Keys)
				{
					capacity += StringTable.hmp().Length + entries[key][directoryIndex].Count * 100 + 1;
				}
			}
			builder = new StringBuilder(string.Empty, capacity);
			foreach (string key in entries.Keys)
			{
				builder.Append(SectionSeparator);
				builder.Append(StringTable.hmm() + "=");
				builder.Append(StringTable.hmn() + "=");
				builder.Append(key);
				foreach (int directoryIndex in entries[key].Keys)
				{
					foreach (ArchiveEntry entry in entries[key][directoryIndex])
					{
						builder.Append(EntrySeparator);
						builder.Append(StringTable.hmo() + "=");
						builder.Append(entry.Serialize());
					}
				}
			}
			result = string.Concat(result, builder.ToString());
			return result;
		}

		/// <summary>
		/// Returns null and records nothing when FileInfo cannot be created for sourcePath.
		/// Otherwise times, attributes and Size are taken from the source file on disk.
		/// </summary>
		internal ArchiveEntry AddFromFile(string key, string sourcePath, string relativePath, long storedLength, long offset, bool compressed)
		{
			FileInfo fileInfo;
			ArchiveEntry entry;
			string directoryName;
			int directoryIndex;
			try
			{
				fileInfo = new FileInfo(sourcePath);
			}
			catch (Exception exception)
			{
				ArchiveStore.Notify(StringTable.hmk() + sourcePath + StringTable.hml() + exception.Message + StringTable.fox());
				return null;
			}
			entry = new ArchiveEntry();
			entry.FileName = Path.GetFileName(sourcePath);
			// The directory comes from the relative path but the name comes from the source path;
			// for "sub\a.txt" the directory is "sub" and the name is "a.txt".
			directoryName = Path.GetDirectoryName(relativePath);
			directoryIndex = GetOrAddDirectory(directoryName);
			entry.DirectoryIndex = directoryIndex;
			entry.CreationTime = fileInfo.CreationTime;
			entry.LastWriteTime = fileInfo.LastWriteTime;
			entry.Attributes = fileInfo.Attributes;
			entry.Size = fileInfo.Length;
			entry.StoredLength = storedLength;
			entry.Offset = offset;
			entry.IsCompressed = compressed;
			AddEntry(key, entry);
			return entry;
		}

		internal ArchiveEntry AddPlaceholder(string key, string fileName, long size, long storedLength, long offset, bool compressed)
		{
			ArchiveEntry entry = new ArchiveEntry();
			entry.FileName = fileName;
			int directoryIndex = GetOrAddDirectory(string.Empty);
			entry.DirectoryIndex = directoryIndex;
			// Both times are the key parsed as a date, because a buffer has no file times of its
			// own.
			entry.LastWriteTime = (entry.CreationTime = DateTime.ParseExact(key, StringTable.GetString159(), CultureInfo.InvariantCulture));
			entry.Attributes = FileAttributes.Normal;
			entry.Size = size;
			entry.StoredLength = storedLength;
			entry.Offset = offset;
			entry.IsCompressed = compressed;
			AddEntry(key, entry);
			return entry;
		}

		/// <summary>
		/// A linear search that ignores case, so "Sub" and "sub" share one index; it returns -1
		/// when no directory matches.
		/// </summary>
		private int FindDirectory(string directory)
		{
			int position;
			position = 0;
			while (position < directories.Count)
			{
				string existing = directories[position];
				if (string.Compare(directory, existing, true) != 0)
				{
					position++;
				}
				else
				{
					break;
				}
			}
			if (position >= directories.Count)
			{
				return -1;
			}
			return position;
		}

		private int GetOrAddDirectory(string directory)
		{
			int position = FindDirectory(directory);
			if (position == -1)
			{
				directories.Add(directory);
				position = directories.Count - 1;
				directoryLookup.Add(directory, position);
			}
			return position;
		}

		/// <summary>
		/// Creates the per-key dictionary and the per-directory list on first use. Entries in a
		/// list keep the order in which they were added.
		/// </summary>
		private void AddEntry(string key, ArchiveEntry entry)
		{
			int directoryIndex = entry.DirectoryIndex;
			if (!entries.ContainsKey(key))
			{
				Dictionary<int, List<ArchiveEntry>> byDirectory = new Dictionary<int, List<ArchiveEntry>>();
				byDirectory.Add(directoryIndex, new List<ArchiveEntry>() { entry });
				entries.Add(key, byDirectory);
				return;
			}
			Dictionary<int, List<ArchiveEntry>> item = entries[key];
			if (item.ContainsKey(directoryIndex))
			{
				item[directoryIndex].Add(entry);
				return;
			}
			item.Add(directoryIndex, new List<ArchiveEntry>() { entry });
		}

		/// <summary>
		/// Splits entryPath into directory and file name and matches both without regard to case.
		/// For "a.txt" the directory is "", which matches the directory used by AddPlaceholder. It
		/// returns null when the key, directory or name is missing.
		/// </summary>
		internal ArchiveEntry FindEntry(string key, string entryPath)
		{
			ArchiveEntry result = null;
			if (entries.ContainsKey(key))
			{
				Dictionary<int, List<ArchiveEntry>> byDirectory = entries[key];
				int directoryIndex = -1;
				string directoryName = Path.GetDirectoryName(entryPath);
				for (int i = 0; i < directories.Count; i++)
				{
					if (string.Compare(directories[i], directoryName, true) == 0)
					{
						directoryIndex = i;
						break;
					}
				}
				if (directoryIndex > -1 && byDirectory.ContainsKey(directoryIndex))
				{
					List<ArchiveEntry> list = byDirectory[directoryIndex];
					if (list != null)
					{
						string fileName = Path.GetFileName(entryPath);
						foreach (ArchiveEntry current in list)
						{
							if (string.Compare(current.FileName, fileName, true) == 0)
							{
								result = current;
								break;
							}
						}
					}
				}
			}
			return result;
		}

		internal List<string> GetKeys()
		{
			return entries.Keys.ToList<string>();
		}

		/// <summary>
		/// Path.Combine with an empty directory returns just the file name, so entries from
		/// AddBytes list as bare names.
		/// </summary>
		internal List<string> GetFullPaths()
		{
			List<string> paths = new List<string>();
			foreach (string key in entries.Keys)
			{
				foreach (int directoryIndex in entries[key].Keys)
				{
					foreach (ArchiveEntry current in entries[key][directoryIndex])
					{
						string path = Path.Combine(directories[current.DirectoryIndex], current.FileName);
						paths.Add(path);
					}
				}
			}
			return paths;
		}
	}

	/// <summary>
	/// Holds one stored item: its name, directory index, times and attributes, uncompressed Size,
	/// and the Offset and StoredLength of its bytes in the archive.
	/// </summary>
	internal class ArchiveEntry
	{
		private const char Separator = '|';

		internal string FileName = string.Empty;

		internal int DirectoryIndex = -1;

		internal DateTime CreationTime = DateTime.MinValue;

		internal DateTime LastWriteTime = DateTime.MinValue;

		internal FileAttributes Attributes;

		internal long Size;

		internal bool IsCompressed;

		internal long Offset;

		internal long StoredLength;

		private const string KeyFileName = "fN";

		private const string KeyDirectoryIndex = "fDI";

		private const string KeyCreationTime = "fCT";

		private const string KeyLastWriteTime = "fLWT";

		private const string KeyAttributes = "fA";

		private const string KeyLength = "fL";

		private const string KeyCompressed = "c";

		private const string KeyOffset = "sO";

		private const string KeyStoredLength = "sL";

		internal ArchiveEntry()
		{
		}

		/// <summary>
		/// Reads '|'-separated name=value fields and ignores unknown names. NumberStyles.None
		/// accepts only plain digits, so numeric fields must be non-negative, with no sign or
		/// spaces.
		/// </summary>
		internal ArchiveEntry(string text)
		{
			string[] fields = text.Split(new char[] { Separator });
			for (int i = 0; i < fields.Length; i++)
			{
				string field = fields[i];
				if (ConfigSerializer.GetKeyValue(field, out var name, out var value))
				{
					if (name == StringTable.hms())
					{
						FileName = ConfigSerializer.UnSerializeField(value);
					}
					else if (name == StringTable.hmt())
					{
						DirectoryIndex = int.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
					}
					else if (name == StringTable.hmu())
					{
						CreationTime = ConfigSerializer.ToDateTime(value);
					}
					else if (name == StringTable.hmv())
					{
						LastWriteTime = ConfigSerializer.ToDateTime(value);
					}
					else if (name == StringTable.hmw())
					{
						Attributes = (FileAttributes)int.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
					}
					else if (name == StringTable.hmx())
					{
						Size = long.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
					}
					else if (name == StringTable.hmy())
					{
						IsCompressed = bool.Parse(value);
					}
					else if (name == StringTable.hmz())
					{
						Offset = long.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
					}
					else if (name == StringTable.hna())
					{
						StoredLength = long.Parse(value, NumberStyles.None, CultureInfo.InvariantCulture);
					}
				}
			}
		}

		internal string Serialize()
		{
			// The literal "|" pieces must stay equal to Separator so that the parsing constructor
			// can split the fields again.
			string[] parts = new string[] { ConfigSerializer.Serialize(StringTable.hms(), ConfigSerializer.SerializeField(FileName)), "|", ConfigSerializer.Serialize(StringTable.hmt(), DirectoryIndex), "|", ConfigSerializer.Serialize(StringTable.hmu(), ConfigSerializer.Serialize(CreationTime)), "|", ConfigSerializer.Serialize(StringTable.hmv(), ConfigSerializer.Serialize(LastWriteTime)), "|", ConfigSerializer.Serialize(StringTable.hmw(), (int)Attributes), "|", ConfigSerializer.Serialize(StringTable.hmx(), Size), "|", ConfigSerializer.Serialize(StringTable.hmy(), IsCompressed), "|", ConfigSerializer.Serialize(StringTable.hmz(), Offset), "|", ConfigSerializer.Serialize(StringTable.hna(), StoredLength) };
			return string.Concat(parts);
		}
	}

	internal class TimeFormatter
	{
		/// <summary>
		/// "d" is the invariant short date pattern, so the text does not depend on the user's
		/// culture.
		/// </summary>
		internal static string FormatStamp(DateTime dateTime)
		{
			return dateTime.ToString("d", CultureInfo.InvariantCulture);
		}

		internal static DateTime ParseStamp(string text)
		{
			DateTime dateTime;
			try
			{
				// TryParseExact reports failure by its return value, which is ignored here; a
				// failed parse returns DateTime.MinValue.
				DateTime.TryParseExact(text, "d", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
				return dateTime;
			}
			catch (Exception)
			{
			}
			return DateTime.MaxValue;
		}

		internal static string FormatUniversal(DateTime dateTime)
		{
			return dateTime.ToString(StringTable.hnb(), CultureInfo.InvariantCulture);
		}

		internal static string FormatSafe(DateTime dateTime)
		{
			// Dates with years outside 1602 through 9998 give an empty string instead of formatted
			// text.
			if (dateTime.Year < 1602 || dateTime.Year > 9998)
			{
				return string.Empty;
			}
			return dateTime.ToString(StringTable.hnb(), CultureInfo.InvariantCulture);
		}

		internal static string FormatUtc(DateTime dateTime)
		{
			// ToUniversalTime treats a DateTime of unspecified kind as local time before
			// converting it.
			return TimeFormatter.FormatUniversal(dateTime.ToUniversalTime());
		}

		internal static DateTime ParseUniversal(string text)
		{
			DateTime minValue = DateTime.MinValue;
			// Blank text returns DateTime.MinValue without an attempt to parse.
			if (!TextHelper.IsNullOrWhiteSpace(text))
			{
				DateTime.TryParseExact(text, StringTable.hnb(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out minValue);
			}
			return minValue;
		}

		internal static string FormatLocal(DateTime dateTime)
		{
			return dateTime.ToString(StringTable.hnc(), CultureInfo.InvariantCulture);
		}

		internal static DateTime ParseLocal(string text)
		{
			DateTime minValue = DateTime.MinValue;
			DateTime.TryParseExact(text, StringTable.hnc(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out minValue);
			return minValue;
		}

		internal static string NormalizeDate(string text)
		{
			string empty = string.Empty;
			try
			{
				// Reformats a date from the entry-key pattern into the universal pattern; text
				// that does not parse gives an empty string.
				empty = TimeFormatter.FormatUniversal(DateTime.ParseExact(text, StringTable.GetString159(), CultureInfo.InvariantCulture));
			}
			catch (Exception)
			{
			}
			return empty;
		}

		internal static string FormatUtcStamp(DateTime dateTime)
		{
			return dateTime.ToUniversalTime().ToString(StringTable.hnd(), CultureInfo.InvariantCulture);
		}

		internal static string FormatDateTimeLong(DateTime dateTime)
		{
			return string.Concat(dateTime.ToShortDateString(), StringTable.fsq(), dateTime.ToString(StringTable.hne()));
		}

		internal static string FormatDateTimeShort(DateTime dateTime)
		{
			return string.Concat(dateTime.ToShortDateString(), StringTable.fsq(), dateTime.ToString(StringTable.hgw()));
		}

		internal static string FormatDuration(TimeSpan timeSpan, bool withFraction = false)
		{
			// Each unit uses the TimeSpan component, not the total. With withFraction, 5 seconds
			// and 250 ms become 5.25 formatted as seconds.
			string str = (withFraction ? string.Concat((timeSpan.Seconds + timeSpan.Milliseconds / 1000d).ToString(StringTable.hng()), StringTable.hnh()) : TextHelper.FormatCount(StringTable.hnf(), timeSpan.Seconds));
			// Units are added largest-first in front of the seconds text. A larger total still
			// adds a zero unit, so 1 h 0 min 5 s includes a zero-minutes part.
			if (timeSpan.TotalMinutes >= 1)
			{
				str = string.Concat(TextHelper.FormatCount(StringTable.hni(), timeSpan.Minutes), StringTable.frv(), str);
			}
			if (timeSpan.TotalHours >= 1)
			{
				str = string.Concat(TextHelper.FormatCount(StringTable.hnj(), timeSpan.Hours), StringTable.frv(), str);
			}
			if (timeSpan.TotalDays >= 1)
			{
				str = string.Concat(TextHelper.FormatCount(StringTable.hnk(), timeSpan.Days), StringTable.frv(), str);
			}
			return str;
		}

		internal static string FormatDurationPattern(TimeSpan timeSpan, bool withFraction = false)
		{
			// Chooses the pattern from the largest nonzero unit. Under a minute, the minutes
			// pattern is still used unless withFraction is set.
			string str = ((int)timeSpan.TotalDays > 0 ? StringTable.hno() : ((int)timeSpan.TotalHours > 0 ? StringTable.hnn() : ((int)timeSpan.TotalMinutes > 0 || !withFraction ? StringTable.hnm() : StringTable.hnl())));
			if (withFraction)
			{
				str = string.Concat(str, StringTable.hnp());
			}
			return timeSpan.ToString(str);
		}

		internal static string FormatSignedSpan(TimeSpan timeSpan)
		{
			// A span of exactly zero gets the same sign text as a negative span.
			return string.Format(StringTable.hnq(), (timeSpan > TimeSpan.Zero ? StringTable.fte() : StringTable.GetString12()), timeSpan.ToString(StringTable.hnr(), CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Parses text in the form "&lt;n&gt; &lt;unit&gt; ..." from the end, taking seconds, then
		/// minutes, hours and days, so units must appear largest first. For "1 &lt;hours unit&gt;
		/// 30 &lt;seconds unit&gt;", the minutes step finds no match and leaves 0, giving 3630 s,
		/// which is 36,300,000,000 ticks. It returns -1 if the TimeSpan cannot be built.
		/// </summary>
		internal static long ParseDurationTicks(string text)
		{
			long ticks;
			ticks = -1;
			text = text.Replace(StringTable.fvc(), StringTable.frv());
			string[] parts = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int seconds = 0;
			TimeFormatter.TakeUnit(ref parts, StringTable.hnf(), ref seconds);
			int minutes = 0;
			TimeFormatter.TakeUnit(ref parts, StringTable.hni(), ref minutes);
			int hours = 0;
			TimeFormatter.TakeUnit(ref parts, StringTable.hns(), ref hours);
			int days = 0;
			TimeFormatter.TakeUnit(ref parts, StringTable.hnk(), ref days);
			try
			{
				ticks = new TimeSpan(days, hours, minutes, seconds).Ticks;
			}
			catch (Exception)
			{
			}
			return ticks;
		}

		/// <summary>
		/// Consumes the last two tokens when the last one starts with unit. An unparsable number
		/// leaves value at 0, but the two tokens are still removed.
		/// </summary>
		private static bool TakeUnit(ref string[] parts, string unit, ref int value)
		{
			value = 0;
			if (parts.Length >= 2 && parts[parts.Length - 1].StartsWith(unit))
			{
				try
				{
					value = int.Parse(parts[parts.Length - 2]);
				}
				catch (Exception)
				{
				}
				parts = parts.Take(parts.Length - 2).ToArray<string>();
			}
			return parts.Length > 1;
		}

		/// <summary>
		/// Formats the build time with the same pattern as FormatUtcStamp.
		/// </summary>
		internal static string BuildTimestamp
		{
			get
			{
				return Timestamp.BuildAt.ToString(StringTable.hnd(), CultureInfo.InvariantCulture);
			}
		}
	}
}
