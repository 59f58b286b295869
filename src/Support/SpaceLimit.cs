using System.Globalization;
using App.Binding;

namespace Support
{
    /// <summary>
    /// A disk space limit as a number and a unit, kept in the settings as "number,unit".
    /// </summary>
    internal class SpaceLimit
    {
        internal enum SpaceUnit
        {
            MB,
            GB,
        }

        internal long Size;
        internal SpaceUnit Unit;

        internal SpaceLimit(long size, SpaceUnit unit)
        {
            Size = size;
            Unit = unit;
        }

        /// <summary>
        /// Reads what ToConfigString wrote; bad text throws.
        /// </summary>
        internal SpaceLimit(string text)
        {
            string[] parts = text.Split(',');
            Size = long.Parse(parts[0], CultureInfo.InvariantCulture);
            Unit = ConfigSerializer.ToEnum<SpaceUnit>(parts[1]);
        }

        internal long SizeLimitInMB
        {
            get
            {
                return Unit == SpaceUnit.GB ? Size * 1024L : Size;
            }
        }

        internal string ToConfigString()
        {
            return Size.ToString(CultureInfo.InvariantCulture) + ',' + Unit;
        }
    }
}
