/*
 * Adds to a copy item a target path and a check of the local clock against the machine named in
 * that path. The string constructor reads settings as key/value parts split on FieldSeparator, and
 * Serialize writes the same four keys after the base class's own fields. CheckTimeDifference asks
 * the remote server for its time and compares it with a tolerance window around the local clock.
 * Depending on its flags, it then logs a mismatch, asks the user to abort, retry or ignore, or
 * just fails.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Localization;
using Support;

namespace App.Binding
{
    internal abstract class PathTimeCheck : CopyItem
    {
        internal string FilePath;

        private const string
            PathKey = "path",
            ToleranceKey = "timeDifferenceToleranceSeconds",
            PromptKey = "promptToIgnoreTimeDifference",
            EnableTimeCheckKey = "enableTimeCheck";

        /// <summary>
        /// NON-LOCAL PATH (e.g. \\COMP\C$\)
        /// </summary>
        internal bool IsUncPath()
        {
            return !TextHelper.IsNullOrWhiteSpace(this.FilePath) && this.FilePath.StartsWith(StringTable.hnt());
        }

        /// <summary>
        /// LOCAL PATH (e.g. C:\)
        /// </summary>
        internal bool HasDriveLetter()
        {
            // A drive path needs at least two characters: a letter in either case, then the volume
            // separator. For example, "c:" and "D:\x" pass, while "1:" and "C" fail.
            return !TextHelper.IsNullOrWhiteSpace(this.FilePath) && this.FilePath.Length >= 2 &&
                char.ToUpper(this.FilePath[0]) >= 'A' &&
                char.ToUpper(this.FilePath[0]) <= 'Z' &&
                this.FilePath[1] == Path.VolumeSeparatorChar;
        }

        internal override bool IsTimeCheckDisabled()
        {
            return false;
        }

        internal override string Serialize()
        {
            string text = base.Serialize();

            // The separator is added only when the base produced text, so the path field does not
            // follow an empty field.
            if (!TextHelper.IsNullOrWhiteSpace(text))
                text += FieldSeparator;

            text += ConfigSerializer.Serialize(StringTable.gda(), ConfigSerializer.SerializeField(this.FilePath));
            text += FieldSeparator + ConfigSerializer.Serialize(StringTable.htj(), this.EnableTimeCheck);
            text += FieldSeparator + ConfigSerializer.Serialize(StringTable.htk(), this.PromptToIgnoreTimeDifference);
            text += FieldSeparator + ConfigSerializer.Serialize(StringTable.htl(), this.TimeDifferenceToleranceSeconds);
            return text;
        }

        internal bool EnableTimeCheck = true;
        internal int TimeDifferenceToleranceSeconds = 10;
        internal bool PromptToIgnoreTimeDifference = true;

        internal PathTimeCheck() { }

        internal PathTimeCheck(string settings) : base(settings)
        {
            // Every part is matched against the four keys, and parts with other keys are skipped
            // here. A malformed boolean or integer makes bool.Parse or int.Parse throw out of the
            // constructor.
            foreach (string part in settings.Split(FieldSeparator))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(part, out key, out value))
                {
                    if (key == StringTable.gda())
                        this.FilePath = ConfigSerializer.UnSerializeField(value);
                    else if (key == StringTable.htj())
                        this.EnableTimeCheck = bool.Parse(value);
                    else if (key == StringTable.htk())
                        this.PromptToIgnoreTimeDifference = bool.Parse(value);
                    else if (key == StringTable.htl())
                        this.TimeDifferenceToleranceSeconds = int.Parse(value);
                }
            }

            // CreationTime is read only when Refresh(true) succeeds. Any error while reading it is
            // swallowed and leaves the previous value.
            if (this.Refresh(true))
            {
                try
                {
                    this.CreationTime = File.GetCreationTime(this.FullPath());
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Returns false when Refresh fails, the server name is empty, the remote time can't be
        /// read, or a mismatch is not ignored. Returns true when the check is disabled, the path
        /// lacks the network prefix, the clocks agree, or the user picks Ignore.
        /// </summary>
        internal bool CheckTimeDifference(bool writeLog = true, bool allowPrompt = true)
        {
            if (!this.Refresh(false))
                return false;
            if (!this.EnableTimeCheck)
                return true;

            if (!this.IsUncPath())
                return true;

            var server = string.Empty;
            // The server is the path up to the first backslash after the prefix, or the whole path
            // if there is none. A path holding only the prefix gives no server name and fails.
            if (this.FilePath.StartsWith(StringTable.hnt()))
            {
                int end = this.FilePath.IndexOf('\\', StringTable.hnt().Length);
                server = end >= 0 ? this.FilePath.Substring(0, end) : this.FilePath;

                if (server.Length <= StringTable.hnt().Length)
                    return false;
            }
            else
            {
                return true;
            }

            bool ok = false;
            DialogResult result;

            do
            {
                // Earliest is taken before the remote call and latest after it, so the time the
                // call takes widens the window instead of counting as drift.
                DateTime earliest = DateTime.Now.AddSeconds(-this.TimeDifferenceToleranceSeconds);
                DateTime remoteTime = BitCopy.Utilities.GetRemoteTime(server);
                if (remoteTime == DateTime.MinValue)
                    break;

                DateTime latest = DateTime.Now.AddSeconds(this.TimeDifferenceToleranceSeconds);
                // Example: tolerance 10, call started at 12:00:00 and ended at 12:00:01, remote
                // time 12:00:25. The window is 11:59:50 to 12:00:11, so the check fails.
                if (earliest < remoteTime && remoteTime < latest)
                {
                    // OK
                    ok = true;
                    break;
                }
                else
                {
                    TimeSpan span = latest - earliest;
                    // Drift is measured from the window's middle and truncated to whole seconds.
                    // In the example, the middle is 12:00:00.5 and 24.5 s becomes 24; the positive
                    // sign picks the htp wording, and the count shows the absolute value.
                    DateTime middle = earliest.AddTicks(span.Ticks / 2);
                    span = remoteTime - middle;
                    int diffSeconds = (int)span.TotalSeconds;
                    string message =
                        StringTable.htm() +
                        server +
                        StringTable.htn() +
                        TextHelper.FormatCount(StringTable.hkq(), System.Math.Abs(diffSeconds)) +
                        StringTable.frv() + (diffSeconds > 0 ? StringTable.htp() : StringTable.hto()) + StringTable.htq();

                    // Without prompting allowed or enabled, the mismatch is only logged (if
                    // writeLog) and the result is false.
                    if (!allowPrompt)
                    {
                        if (writeLog)
                            CopyScheduler.WriteLog(message);
                        break;
                    }

                    if (!this.PromptToIgnoreTimeDifference)
                    {
                        if (writeLog)
                            CopyScheduler.WriteLog(message + StringTable.htr());
                        break;
                    }

                    // The loop condition is reached only after this prompt assigns result. Retry
                    // measures again from scratch, Abort ends with false and Ignore ends with
                    // true.
                    result = BitCopy.MainForm.Instance.AskAbortRetryIgnore(BitCopy.MainForm.Instance, StringTable.hts(), message);
                    if (writeLog)
                    {
                        string answer = string.Empty;
                        switch (result)
                        {
                            case DialogResult.Abort:
                                answer = StringTable.fsr();
                                break;
                            case DialogResult.Ignore:
                                answer = StringTable.htt();
                                break;
                            case DialogResult.Retry:
                                answer = StringTable.fss();
                                break;
                        }
                        CopyScheduler.WriteLog(message + StringTable.fsq() + answer);
                    }

                    ok = result == DialogResult.Ignore;
                }
            } while (result == DialogResult.Retry);

            return ok;
        }

    }
}
