using System.Drawing;
using System.Windows.Forms;

namespace BitCopy
{
    /// <summary>
    /// The window that shows the start-up progress while CopyScheduler.Initialize runs. Its place
    /// on the screen is kept in the config file.
    /// </summary>
    internal class SplashScreen : Form
    {
        /// <summary>   The saved screen position, as PointConverter writes it; empty for centred. </summary>
        internal static string SplashScreenLocation = string.Empty;

        private static SplashScreen current;
        private readonly Label message;

        private SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size( 360, 80 );
            StartPosition = FormStartPosition.CenterScreen;
            message = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add( message );
            if( SplashScreenLocation.Length != 0 )
            {
                StartPosition = FormStartPosition.Manual;
                Location = (Point)new PointConverter().ConvertFromInvariantString( SplashScreenLocation );
            }
        }

        /// <summary>   Shows the window, if it is not shown yet, with the given text. </summary>
        internal static void ShowMessage( string text )
        {
            if( current == null )
            {
                current = new SplashScreen();
                current.Show();
            }
            current.message.Text = text;
            current.Update();
        }

        /// <summary>   Closes the window and keeps its position. </summary>
        internal static void CloseSplash()
        {
            if( current == null )
                return;
            SplashScreenLocation = new PointConverter().ConvertToInvariantString( current.Location );
            current.Close();
            current = null;
        }
    }
}
