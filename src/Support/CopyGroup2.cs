using App.Binding;

namespace Support
{
    /// <summary>
    /// A network credential: the user and password that connect the shares whose path starts with
    /// Prefix. Edited by EditCredentialDialog; the registry finds the one with the longest prefix.
    /// </summary>
    internal class CopyGroup2
    {
        private const string
            PrefixKey = "prefix",
            UserNameKey = "userName",
            PasswordKey = "password",
            TimeoutKey = "timeout";

        private const char FieldSeparator = '|';

        /// <summary>
        /// The UNC path of the server or share, for example \\server\share.
        /// </summary>
        internal string Prefix = string.Empty;

        internal string UserName = string.Empty;

        private string password = string.Empty;

        /// <summary>
        /// Seconds to wait for the share after connecting.
        /// </summary>
        internal int Timeout = 10;

        internal CopyGroup2() { }

        internal CopyGroup2(string text)
        {
            foreach (string part in text.Split(FieldSeparator))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(part, out key, out value))
                {
                    if (key == PrefixKey)
                        Prefix = ConfigSerializer.UnSerializeField(value);
                    else if (key == UserNameKey)
                        UserName = ConfigSerializer.UnSerializeField(value);
                    else if (key == PasswordKey)
                        password = ConfigSerializer.UnSerializeField(value);
                    else if (key == TimeoutKey)
                        Timeout = int.Parse(value);
                }
            }
        }

        internal string Serialize()
        {
            return ConfigSerializer.Serialize(PrefixKey, ConfigSerializer.SerializeField(Prefix))
                + FieldSeparator + ConfigSerializer.Serialize(UserNameKey, ConfigSerializer.SerializeField(UserName))
                + FieldSeparator + ConfigSerializer.Serialize(PasswordKey, ConfigSerializer.SerializeField(password))
                + FieldSeparator + ConfigSerializer.Serialize(TimeoutKey, Timeout);
        }

        internal string GetPassword()
        {
            return password;
        }

        internal void SetPassword(string value)
        {
            password = value;
        }

        /// <summary>
        /// Connects the share with this user and password, then waits up to Timeout for it; true
        /// when it can be reached.
        /// </summary>
        internal bool TryConnect(bool interactive)
        {
            return NetworkConnection.Connect(Prefix, UserName, password, interactive) && BitCopy.Utilities.IsPathAvailable(Prefix, Timeout * 1000);
        }

        /// <summary>
        /// Connects the share, or drops the connection.
        /// </summary>
        internal void SetActive(bool active)
        {
            if (active)
                TryConnect(false);
            else
                NetworkConnection.Disconnect(Prefix);
        }
    }
}
