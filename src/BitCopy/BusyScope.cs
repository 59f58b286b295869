using System.Windows.Forms;

namespace BitCopy
{
    /// <summary>
    /// Shows the wait cursor while a long operation runs, on one window or on every window of the
    /// program, until End is called.
    /// </summary>
    internal class BusyScope
    {
        private readonly Form owner;
        private readonly bool allWindows;

        internal BusyScope( Form owner, bool allWindows )
        {
            this.owner = owner;
            this.allWindows = allWindows;
            if( allWindows )
                Application.UseWaitCursor = true;
            else if( owner != null )
                owner.UseWaitCursor = true;
            Cursor.Current = Cursors.WaitCursor;
        }

        internal void End()
        {
            if( allWindows )
                Application.UseWaitCursor = false;
            else if( owner != null )
                owner.UseWaitCursor = false;
            Cursor.Current = Cursors.Default;
        }
    }
}
