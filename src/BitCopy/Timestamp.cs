using System;

namespace BitCopy
{
    /// <summary> 
    /// Class to provide compile-time build timestamp information
    ///  </summary>
    public static class Timestamp 
    {
        /// <summary>
        /// Время компилляции
        /// </summary>
        public static System.DateTime BuildAt 
        {
            get 
           {
                // Fixed UTC tick count captured at build time; it does not change at run time.
                return new DateTime(638542072052373605, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Пользователь, выполнивший компилляцию
        /// </summary>
        public static string TimeStampedBy 
        {
            get 
            {
                return Localization.StringTable.hlo();
            }
        }
    }
}
