using System.IO;

namespace Support
{
    /// <summary>
    /// Reads the settings file older versions wrote, as one text.
    /// </summary>
    internal class ConfigurationToText
    {
        protected string FilePath;

        /// <summary>
        /// How many earlier copies of the file are kept.
        /// </summary>
        protected int BackupCount;

        internal ConfigurationToText(string filePath, int backupCount)
        {
            this.FilePath = filePath;
            this.BackupCount = backupCount;
        }

        /// <summary>
        /// Empty when the file does not exist.
        /// </summary>
        internal string ReadAll()
        {
            return File.Exists(this.FilePath) ? File.ReadAllText(this.FilePath) : string.Empty;
        }
    }
}
