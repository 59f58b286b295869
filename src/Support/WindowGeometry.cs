using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Support
{
    /// <summary>
    /// A window's saved size, position and maximized state, kept in the settings as
    /// "width,height,x,y,maximized".
    /// </summary>
    internal class WindowGeometry
    {
        internal Size Size;
        internal Point Location;
        internal bool Maximized;

        internal WindowGeometry(Size size, Point location, bool maximized)
        {
            Size = size;
            Location = location;
            Maximized = maximized;
        }

        internal WindowGeometry(WindowGeometry other) : this(other.Size, other.Location, other.Maximized)
        {
        }

        /// <summary>
        /// Reads what ToConfigString wrote; bad text throws.
        /// </summary>
        internal WindowGeometry(string text)
        {
            string[] parts = text.Split(',');
            Size = new Size(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
            Location = new Point(int.Parse(parts[2], CultureInfo.InvariantCulture), int.Parse(parts[3], CultureInfo.InvariantCulture));
            Maximized = bool.Parse(parts[4]);
        }

        internal string ToConfigString()
        {
            return string.Join(",", Size.Width.ToString(CultureInfo.InvariantCulture), Size.Height.ToString(CultureInfo.InvariantCulture),
                Location.X.ToString(CultureInfo.InvariantCulture), Location.Y.ToString(CultureInfo.InvariantCulture), Maximized.ToString());
        }

        /// <summary>
        /// Puts the form at the saved place and size. With enforceVisibility, a place that no
        /// screen shows any more (a display was removed) moves the form onto the primary screen.
        /// </summary>
        internal void Restore(Form form, bool enforceVisibility = true)
        {
            Rectangle bounds = new Rectangle(Location, Size);
            if (enforceVisibility && !IsOnAnyScreen(bounds))
                bounds.Location = Screen.PrimaryScreen.WorkingArea.Location;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = bounds;
            form.WindowState = Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        private static bool IsOnAnyScreen(Rectangle bounds)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.IntersectsWith(bounds))
                    return true;
            }
            return false;
        }
    }
}
