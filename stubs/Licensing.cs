// Stand-in for the maker's licensing library, which is not part of this source. It holds no key
// and refuses every check: the program is never registered, no key is found and no key is valid.
using System;

namespace Licensing
{
    internal static class LicenseService
    {
        internal static bool IsProgramRegistered() { return false; }

        internal static string GetLicenseKey(string product) { return null; }

        internal static bool CheckLicenseKey(string key, string product) { return false; }
    }

    internal class License
    {
        internal enum Validation { Invalid, Valid, Revoked }

        internal string name;
        internal string organization;
        internal string note;
        internal DateTime expirationDate = DateTime.MinValue;
        internal Validation licenseKeyStatus = Validation.Invalid;

        internal License(string key) { }

        internal int maxCopiesExpanderMayHold() { return 0; }

        internal bool hasExpired() { return expirationDate < DateTime.Now; }
    }
}
