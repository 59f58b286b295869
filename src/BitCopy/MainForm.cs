using System;
using System.Windows.Forms;

namespace BitCopy
{
    /// <summary>
    /// The main window: the host of the copy sets grid, the schedule pane, the runs panel and the
    /// activity log, and the owner of the timer that drives the schedules.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>   The one main window, or null before it is made and after it is closed. </summary>
        internal static MainForm It;

        public MainForm()
        {
            It = this;
        }

        /// <summary>
        /// Brings the window forward; called from the single-instance listener thread, so it
        /// marshals to the UI thread.
        /// </summary>
        internal void ShowSelf()
        {
            if( InvokeRequired )
            {
                BeginInvoke( new Action( ShowSelf ) );
                return;
            }
            if( WindowState == FormWindowState.Minimized )
                WindowState = FormWindowState.Normal;
            Show();
            Activate();
        }

        protected override void OnFormClosed( FormClosedEventArgs e )
        {
            It = null;
            base.OnFormClosed( e );
        }
    }
}
