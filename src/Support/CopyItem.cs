using System;
using System.Collections.Generic;
using App.Binding;
using BitCopy.Items;

namespace Support
{
    /// <summary>
    /// A storage location that copy sets read from and write to: a drive, a volume or a share. One
    /// config line each, written by ToSpec and read back by Parse.
    /// </summary>
    internal abstract class CopyItem
    {
        private const string
            KeyKey = "key",
            NameKey = "name",
            AddedTimeKey = "addedTime",
            CreationTimeKey = "creationTime",
            AutoConnectKey = "autoConnect",
            NetworkPathKey = "networkPath",
            PromptKey = "promptWhenMissing";

        /// <summary>
        /// Ends the type name that starts a location line.
        /// </summary>
        private const char TypeSeparator = ':';

        /// <summary>
        /// Separates the key/value pairs of a location line.
        /// </summary>
        internal const char FieldSeparator = '^';

        /// <summary>
        /// Stays the same for the life of the location, so copy sets and links can refer to it.
        /// </summary>
        private string key = CopySetRegistry.CreateUniqueId();

        /// <summary>
        /// The name the user gave; empty means the display path is shown.
        /// </summary>
        internal string Name = string.Empty;

        internal DateTime AddedTime;

        internal DateTime CreationTime;

        /// <summary>
        /// Found by the last Refresh; not saved.
        /// </summary>
        internal bool IsAvailable;

        /// <summary>
        /// Connects the stored credential when the location cannot be reached.
        /// </summary>
        internal bool AutoConnect;

        internal bool IsNetworkPath;

        /// <summary>
        /// Asks the user when a copy finds the location missing.
        /// </summary>
        internal bool PromptWhenMissing = true;

        internal CopyItem() { }

        /// <summary>
        /// Reads the pairs this class wrote; the pairs of the derived classes are skipped here.
        /// </summary>
        internal CopyItem(string text)
        {
            foreach (string part in text.Split(FieldSeparator))
            {
                string k, v;
                if (ConfigSerializer.GetKeyValue(part, out k, out v))
                {
                    if (k == KeyKey)
                        key = v;
                    else if (k == NameKey)
                        Name = ConfigSerializer.UnSerializeField(v);
                    else if (k == AddedTimeKey)
                        AddedTime = ConfigSerializer.ToDateTime(v);
                    else if (k == CreationTimeKey)
                        CreationTime = ConfigSerializer.ToDateTime(v);
                    else if (k == AutoConnectKey)
                        AutoConnect = bool.Parse(v);
                    else if (k == NetworkPathKey)
                        IsNetworkPath = bool.Parse(v);
                    else if (k == PromptKey)
                        PromptWhenMissing = bool.Parse(v);
                }
            }
        }

        /// <summary>
        /// Makes the location of the kind the line starts with; null for a line of no known kind.
        /// </summary>
        internal static CopyItem Parse(string spec)
        {
            int index = spec.IndexOf(TypeSeparator);
            if (index < 0)
                return null;

            string text = spec.Substring(index + 1);
            switch (spec.Substring(0, index))
            {
                case nameof(DriveItem):
                    return new DriveItem(text);
                case nameof(ShareItem):
                    return new ShareItem(text);
                case nameof(FileItem):
                    return new FileItem(text);
                case nameof(ChildCopyItem):
                    return new ChildCopyItem(text);
            }
            return null;
        }

        /// <summary>
        /// The config line: the kind, then Serialize.
        /// </summary>
        internal string ToSpec()
        {
            return GetType().Name + TypeSeparator + Serialize();
        }

        internal virtual string Serialize()
        {
            return ConfigSerializer.Serialize(KeyKey, key)
                + FieldSeparator + ConfigSerializer.Serialize(NameKey, ConfigSerializer.SerializeField(Name))
                + FieldSeparator + ConfigSerializer.Serialize(AddedTimeKey, ConfigSerializer.Serialize(AddedTime))
                + FieldSeparator + ConfigSerializer.Serialize(CreationTimeKey, ConfigSerializer.Serialize(CreationTime))
                + FieldSeparator + ConfigSerializer.Serialize(AutoConnectKey, AutoConnect)
                + FieldSeparator + ConfigSerializer.Serialize(NetworkPathKey, IsNetworkPath)
                + FieldSeparator + ConfigSerializer.Serialize(PromptKey, PromptWhenMissing);
        }

        /// <summary>
        /// Only locations that read a remote clock check the time difference.
        /// </summary>
        internal virtual bool IsTimeCheckDisabled()
        {
            return true;
        }

        internal string Key()
        {
            return key;
        }

        /// <summary>
        /// The first location of the list that stands for the same drive, share or volume.
        /// </summary>
        internal CopyItem FindEquivalent(List<CopyItem> items)
        {
            return items.Find(IsSameItem);
        }

        /// <summary>
        /// The user's name, or the display path when none was given.
        /// </summary>
        internal string DisplayName()
        {
            return TextHelper.IsNullOrEmpty(Name) ? DisplayPath() : Name;
        }

        internal abstract string LabelText();

        internal abstract string ToolTip();

        internal abstract string DisplayPath();

        internal virtual bool IsDirectory()
        {
            return true;
        }

        /// <summary>
        /// Checks whether the location can be reached now and sets IsAvailable.
        /// </summary>
        internal abstract bool Refresh(bool reloadStore = true);

        internal virtual string DriveLetterText()
        {
            return string.Empty;
        }

        internal virtual string ShareKey()
        {
            return string.Empty;
        }

        /// <summary>
        /// The folder the location stands for; copy set paths are relative to it.
        /// </summary>
        internal virtual string FullPath()
        {
            return DriveLetterText();
        }

        internal virtual bool IsSameDrive(CopyItem item)
        {
            return false;
        }

        internal virtual bool IsSameShare(CopyItem item)
        {
            return false;
        }

        internal virtual bool IsSameItem(CopyItem item)
        {
            return item == this || IsSameDrive(item) || IsSameShare(item);
        }

        /// <summary>
        /// The free and total space, where the location knows it.
        /// </summary>
        internal virtual string FormatSize()
        {
            return string.Empty;
        }
    }
}
