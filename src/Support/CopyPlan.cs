/*
 * Holds the settings for one copy run: predict and verify flags, the CopyMode, a timestamp and an
 * optional owning link; Link is the only field the constructor leaves at null.
 */
using System;
using BitCopy;

namespace Support
{
    internal class CopyPlan
    {
        #region Internal vars

        internal bool Predict = true;
        internal bool Verify = false;
        internal RelativeCopySet Owner = null;
        internal CopySet.CopyMode Mode = CopySet.CopyMode.None;
        internal DateTime Timestamp = DateTime.MinValue;
        internal CopySetLink Link = null;
        #endregion Internal vars

        #region Internal constructor/destructor

        internal CopyPlan(bool predict, bool verify, CopySet.CopyMode mode, DateTime timestamp, RelativeCopySet owner = null)
        {
            Predict = predict;
            Verify = verify;
            Mode = mode;
            Timestamp = timestamp;
            Owner = owner;
        }

        #endregion Internal constructor/destructor

        #region Internal methods

        /// <summary>
        /// True only for a timestamp strictly between DateTime.MinValue and MaxValue, so both the
        /// unset default and the maximum count as having no timestamp.
        /// </summary>
        internal bool HasValidTimestamp
        {
            get
            {
                return this.Timestamp > DateTime.MinValue && this.Timestamp < DateTime.MaxValue;
            }
        }
        #endregion Internal methods
    }
}
