using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Localization;

namespace BitCopy {
	/// <summary>Path, file, size and small window helpers shared by the whole program.</summary>
	internal static class Utilities {
		/// <summary>The version of the program's assembly.</summary>
		internal static Version AssemblyVersion => typeof(Utilities).Assembly.GetName().Version;

		/// <summary>
		/// Runs a path test; a timeout of -1 waits as long as the test takes, any other value gives
		/// up after that many milliseconds and counts as a failed test.
		/// </summary>
		private static bool Probe(Func<bool> test, int timeout) {
			if (timeout < 0) {
				return test();
			}
			Task<bool> task = Task.Run(test);
			return task.Wait(timeout) && task.Result;
		}

		/// <summary>True when a file or folder exists at path (a drive, share or folder in use).</summary>
		internal static bool IsPathAvailable(string path, int timeout) {
			return Probe(() => Directory.Exists(path) || File.Exists(path), timeout);
		}

		internal static bool DirectoryExists(string path, int timeout) {
			return Probe(() => Directory.Exists(path), timeout);
		}

		internal static bool FileExists(string path, int timeout) {
			return Probe(() => File.Exists(path), timeout);
		}

		/// <summary>True for a rooted path, such as a drive or a share path; never throws.</summary>
		internal static bool IsAbsolutePath(string path) {
			return path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path);
		}

		/// <summary>The drive or share part of path, for example "C:\" or "\\server\share".</summary>
		internal static string GetRootPath(string path) {
			return Path.GetPathRoot(path);
		}

		/// <summary>The full form of path; an empty path stays empty.</summary>
		internal static string NormalizePath(string path) {
			return path.Length == 0 ? path : Path.GetFullPath(path);
		}

		/// <summary>Compares two paths ignoring case and trailing separators.</summary>
		internal static bool PathEquals(string first, string second) {
			return string.Equals(first.TrimEnd(Path.DirectorySeparatorChar), second.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>True when path is root itself or lies anywhere below it.</summary>
		internal static bool IsSameOrInside(string path, string root) {
			string folder = root.TrimEnd(Path.DirectorySeparatorChar);
			return PathEquals(path, folder) || path.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>True when either path is the other or lies inside it.</summary>
		internal static bool PathsOverlap(string first, string second) {
			return IsSameOrInside(first, second) || IsSameOrInside(second, first);
		}

		/// <summary>True when the system accepts path as a path.</summary>
		internal static bool IsValidPath(string path) {
			try {
				Path.GetFullPath(path);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>True when path is a valid path that does not name a file.</summary>
		internal static bool IsValidFolder(string path) {
			return IsValidPath(path) && !File.Exists(path);
		}

		/// <summary>True when neither the path nor its file name holds an illegal character.</summary>
		internal static bool IsValidFileName(string path) {
			return path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.GetFileName(path).IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
		}

		/// <summary>True for a network path: two separators, then a server name.</summary>
		internal static bool IsValidUncPath(string path) {
			return path.Length > 2 && path[0] == Path.DirectorySeparatorChar && path[1] == Path.DirectorySeparatorChar && path[2] != Path.DirectorySeparatorChar && IsValidPath(path);
		}

		/// <summary>Deletes a folder, which must be empty.</summary>
		internal static void DeleteDirectory(string path) {
			Directory.Delete(path);
		}

		/// <summary>
		/// Deletes a file; force clears a read-only flag first. Returns false when the file could
		/// not be deleted.
		/// </summary>
		internal static bool DeleteFile(string path, bool force) {
			try {
				if (force && File.Exists(path)) {
					File.SetAttributes(path, FileAttributes.Normal);
				}
				File.Delete(path);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Moves or renames a file; returns false when it could not be moved.</summary>
		internal static bool MoveFile(string oldPath, string newPath, bool overwrite) {
			try {
				if (overwrite && File.Exists(newPath)) {
					File.Delete(newPath);
				}
				File.Move(oldPath, newPath);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Reads up to count bytes, fewer only at the end of the stream.</summary>
		private static int ReadBlock(Stream stream, byte[] buffer, int count) {
			int total = 0;
			int read;
			while (total < count && (read = stream.Read(buffer, total, count - total)) > 0) {
				total += read;
			}
			return total;
		}

		/// <summary>Copies length bytes from source to target.</summary>
		internal static void CopyStream(Stream source, Stream target, long length) {
			byte[] buffer = new byte[81920];
			while (length > 0) {
				int count = ReadBlock(source, buffer, (int)Math.Min(buffer.Length, length));
				if (count == 0) {
					throw new EndOfStreamException();
				}
				target.Write(buffer, 0, count);
				length -= count;
			}
		}

		/// <summary>True when the next length bytes of both streams are the same.</summary>
		internal static bool CompareStreams(Stream first, Stream second, long length) {
			byte[] firstBuffer = new byte[81920];
			byte[] secondBuffer = new byte[81920];
			while (length > 0) {
				int count = (int)Math.Min(firstBuffer.Length, length);
				if (ReadBlock(first, firstBuffer, count) != count || ReadBlock(second, secondBuffer, count) != count) {
					return false;
				}
				for (int i = 0; i < count; i++) {
					if (firstBuffer[i] != secondBuffer[i]) {
						return false;
					}
				}
				length -= count;
			}
			return true;
		}

		/// <summary>The local time on a server ("\\server"), or MinValue when it cannot be read.</summary>
		internal static DateTime GetRemoteTime(string server) {
			if (NetApi32.NetRemoteTOD(server, out long elapsedSeconds) != 0) {
				return DateTime.MinValue;
			}
			return DateTimeOffset.FromUnixTimeSeconds(elapsedSeconds).LocalDateTime;
		}

		/// <summary>
		/// Shows a folder or file with the system's shell. Returns false when the path does not
		/// exist or nothing could open it.
		/// </summary>
		internal static bool OpenPathInExplorer(string path) {
			if (!IsPathAvailable(path, -1)) {
				return false;
			}
			try {
				using (Process.Start(path)) {
				}
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>Converts a run stamp (a UTC file time in text form) to local time.</summary>
		internal static DateTime StampToDateTime(string stamp) {
			return DateTime.FromFileTime(long.Parse(stamp, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Picks the largest unit (bytes, KB, MB, GB, TB; steps of 1024) not above size. For zero or
		/// a negative size no unit fits: it returns false with bytes as the unit.
		/// </summary>
		internal static bool TryTranslateToSiFormatPart(long size, out string unit, out long magnitude) {
			string[] units = { StringTable.ByteUnit(), StringTable.KilobyteUnit(), StringTable.MegabyteUnit(), StringTable.GigabyteUnit(), StringTable.TerabyteUnit() };
			int index = 0;
			magnitude = 1;
			while (size > 0 && index < units.Length - 1 && size >= magnitude * 1024) {
				magnitude *= 1024;
				index++;
			}
			unit = units[index];
			return size > 0;
		}

		/// <summary>A byte count in its largest unit, rounded to decimals places, for example 1.5 MB.</summary>
		internal static string FormatByteSize(long bytes, int decimals) {
			TryTranslateToSiFormatPart(bytes, out string unit, out long magnitude);
			return string.Format(StringTable.ByteSizeFormat(), Math.Round((double)bytes / magnitude, decimals), unit);
		}

		/// <summary>Enables the button in the given colour, or disables it in the default colour.</summary>
		internal static void EnableDisableButton(Button button, bool enabled, Color color) {
			button.Enabled = enabled;
			button.BackColor = enabled ? color : SystemColors.Control;
			button.UseVisualStyleBackColor = !enabled;
		}

		/// <summary>True when at least minVisible pixels each way of bounds show on some screen.</summary>
		internal static bool IsOnScreen(Rectangle bounds, int minVisible) {
			return Screen.AllScreens.Any(screen => {
				Rectangle visible = Rectangle.Intersect(screen.WorkingArea, bounds);
				return visible.Width >= minVisible && visible.Height >= minVisible;
			});
		}

		/// <summary>Moves the form into the working area of its screen where it sticks out.</summary>
		internal static void KeepOnScreen(Form form) {
			Rectangle area = Screen.FromControl(form).WorkingArea;
			form.Left = Math.Max(area.Left, Math.Min(form.Left, area.Right - form.Width));
			form.Top = Math.Max(area.Top, Math.Min(form.Top, area.Bottom - form.Height));
		}

		internal static bool IsNumLockOn() {
			return Control.IsKeyLocked(Keys.NumLock);
		}

		/// <summary>The caret's position in the box's client coordinates.</summary>
		internal static Point GetCaretPosition(TextBoxBase box) {
			int index = box.SelectionStart;
			if (index == 0 || index < box.TextLength) {
				return box.GetPositionFromCharIndex(index);
			}
			// Past the last character there is no character to ask for, so the last one is
			// measured.
			Point position = box.GetPositionFromCharIndex(index - 1);
			position.X += TextRenderer.MeasureText(box.Text.Substring(index - 1, 1), box.Font).Width;
			return position;
		}

		/// <summary>Keys every secondary window shares: Escape closes it.</summary>
		internal static void ProcessCommonKeyDown(Form form, KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				e.Handled = true;
				form.Close();
			}
		}

		/// <summary>Loads text into the box, as rich text when it is in RTF.</summary>
		internal static void LoadText(RichTextBox box, string text) {
			if (text.StartsWith(@"{\rtf")) {
				box.Rtf = text;
			} else {
				box.Text = text;
			}
		}
	}
}
