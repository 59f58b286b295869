// Stand-in for the Windows window-menu API (user32.dll: GetSystemMenu, AppendMenu), which
// SystemMenuHook uses to add items to a window's system menu. This machine has no user32: a window
// has no system menu to add to, so no menu is found and nothing is appended. The items' actions
// are still kept by SystemMenuHook, and the windows work without the extra menu entries.
using System;

namespace App.Binding
{
    internal static class SystemMenu
    {
        /// <summary>
        /// The handle of the window's system menu; here always none (IntPtr.Zero).
        /// </summary>
        internal static IntPtr GetSystemMenu(IntPtr windowHandle, bool revert)
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// True when the item was appended to the menu; here never.
        /// </summary>
        internal static bool AppendMenu(IntPtr menuHandle, int flags, int itemId, string caption)
        {
            return false;
        }
    }
}
