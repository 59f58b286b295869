using System;
using System.IO;
using System.Linq;
using App.Binding;
using Localization;

namespace Support
{
    /// <summary>
    /// The program's config file. Its first line is a header with the time it was written. Each
    /// write also leaves a copy in the backup folder, where only the newest BackupCount are kept.
    /// </summary>
    internal class ConfigFile : ConfigurationToText
    {
        private string backupFolder;

        internal ConfigFile(string filePath, int backupCount, string backupFolder) : base(filePath, backupCount)
        {
            this.backupFolder = backupFolder;
        }

        /// <summary>
        /// The non-empty lines after the header; none when the file does not exist.
        /// </summary>
        internal string[] ReadLines()
        {
            string[] lines = this.ReadAll().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length != 0 && ParseHeaderTime(lines[0]) > DateTime.MinValue)
                lines = lines.Skip(1).ToArray();
            return lines;
        }

        /// <summary>
        /// Writes the text with a new header, copies the file to the backup folder under the day's
        /// name, and deletes all but the newest BackupCount copies there.
        /// </summary>
        internal void Write(string text)
        {
            File.WriteAllText(this.FilePath, SerializeToString(text));
            string backup = Path.Combine(this.backupFolder, StringTable.CFGfilePrefix() + DateTime.Now.ToString(StringTable.GetString159(), System.Globalization.CultureInfo.InvariantCulture) + StringTable.Extension());
            File.Copy(this.FilePath, backup, true);
            foreach (string oldBackup in Directory.GetFiles(this.backupFolder).OrderByDescending(name => File.GetLastWriteTime(name)).Skip(this.BackupCount))
                File.Delete(oldBackup);
        }

        /// <summary>
        /// The text as the file holds it: a header line with the current time, then the text.
        /// </summary>
        internal static string SerializeToString(string text)
        {
            return StringTable.HeadComm() + TimeFormatter.FormatLocal(DateTime.Now) + Environment.NewLine + text;
        }

        /// <summary>
        /// The non-empty lines of a config file, header included.
        /// </summary>
        internal static string[] ReadConfigLines(string filePath)
        {
            return File.ReadAllText(filePath).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The time a header line gives, or DateTime.MinValue when the line is no header.
        /// </summary>
        internal static DateTime ParseHeaderTime(string line)
        {
            if (!line.StartsWith(StringTable.HeadComm()))
                return DateTime.MinValue;
            return TimeFormatter.ParseLocal(line.Substring(StringTable.HeadComm().Length));
        }
    }
}
