/*
 * Holds one link's copy counters together with the settings of the run that produced them, and
 * round-trips them as a '`'-separated key/value string that CopySet embeds in its own config
 * string. Counts and sizes are kept per action (copy to target, copy to source, delete from
 * target), and the totals are sums of the three. Reading also accepts an overwrite-mode key and
 * total count and size keys, none of which are written back.
 */
using System;
using System.Linq;
using BitCopy;
using Localization;
using App.Binding;

namespace Support
{
    internal class CopyStatistics
    {

        #region Private constants

        /// <summary>
        /// Differs from the '|' on which CopySet splits the string that this one is embedded in.
        /// </summary>
        private const char FIELD_SEPARATOR = '`';
        private const string VARNAME_LAST_COPY_TIME = "lastCopyTimestamp";
        private const string VARNAME_PREDICTION = "predict";
        private const string VARNAME_SCHEDULED = "scheduled";
        private const string VARNAME_OVERWRITE_MODE = "overwriteMode";
        private const string VARNAME_COPY_MODE = "copyMode";
        private const string VARNAME_TOTAL_CNT = "totalFileCount";
        private const string VARNAME_TOTAL_SZE = "totalFileSize";
        private const string VARNAME_COPY_TO_SRC_CNT = "copyToSource_FileCount";
        private const string VARNAME_COPY_TO_SRC_SZE = "copyToSource_FileSize";
        private const string VARNAME_COPY_TO_TGT_CNT = "copyToTarget_FileCount";
        private const string VARNAME_COPY_TO_TGT_SZE = "copyToTarget_FileSize";
        private const string VARNAME_DEL_FROM_TGT_CNT = "deleteFromTarget_FileCount";
        private const string VARNAME_DEL_FROM_TGT_SZE = "deleteFromTarget_FileSize";
        #endregion Private constants

        #region Internal variables

        /// <summary>
        /// Kept as text in the format the constructor takes from StringTable, and never parsed
        /// here.
        /// </summary>
        internal string LastCopyTimestamp = string.Empty;
        internal bool Predict = false;
        internal bool Scheduled = false;
        internal CopySet.CopyMode Mode = CopySet.CopyMode.None;
        internal int CopyToTargetCount = 0;
        internal long CopyToTargetSize = 0;
        internal int CopyToSourceCount = 0;
        internal long CopyToSourceSize = 0;
        internal int DeleteFromTargetCount = 0;
        internal long DeleteFromTargetSize = 0;
        #endregion Internal variables

        #region Internal constructor/destructor

        internal CopyStatistics()
        {
        }

        /// <summary>
        /// Stamps the job's start time, predict flag, schedule and mode, and leaves the counters at
        /// zero; a null job gives the same blank values as the default constructor.
        /// </summary>
        internal CopyStatistics(CopyItem2 job)
        {
            if (job != null)
            {
                LastCopyTimestamp = job.StartedAt.ToString(StringTable.GetString159());
                Predict = job.Predict;
                Scheduled = TimeHelper.HasValue(job.Schedule);
                Mode = job.Mode;
            }
        }

        /// <summary>
        /// Unknown keys are ignored, and bool, int and long parse failures throw. When both the
        /// overwrite-mode and copy-mode keys are present, whichever appears later sets Mode.
        /// </summary>
        internal CopyStatistics(string serialized)
        {
            int oldTotalCount = 0;
            long oldTotalSize = 0L;
            foreach (string entry in serialized.Split(new char[] { FIELD_SEPARATOR }))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(entry, out key, out value))
                {
                    if (key == StringTable.STAT_LAST_COPY_TIME())
                        LastCopyTimestamp = value;
                    else if (key == StringTable.STAT_PREDICTION())
                        Predict = bool.Parse(value);
                    else if (key == StringTable.STAT_SCHEDULED())
                        Scheduled = bool.Parse(value);
                    else if (key == StringTable.STAT_OVERWRITE_MODE())
                    {
                        CopySet.OverwriteMode overwriteMode = ConfigSerializer.ToEnum<CopySet.OverwriteMode>(value);
                        Mode = OverwriteModeExtensions.ToCopyMode(overwriteMode);
                    }
                    else if (key == StringTable.STAT_COPY_MODE())
                        Mode = ConfigSerializer.ToEnum<CopySet.CopyMode>(value);
                    else if (key == StringTable.STAT_TOTAL_CNT())
                        oldTotalCount = int.Parse(value);
                    else if (key == StringTable.STAT_TOTAL_SZE())
                        oldTotalSize = long.Parse(value);
                    else if (key == StringTable.STAT_COPY_TO_TGT_CNT())
                        CopyToTargetCount = int.Parse(value);
                    else if (key == StringTable.STAT_COPY_TO_TGT_SZE())
                        CopyToTargetSize = long.Parse(value);
                    else if (key == StringTable.STAT_COPY_TO_SRC_CNT())
                        CopyToSourceCount = int.Parse(value);
                    else if (key == StringTable.STAT_COPY_TO_SRC_SZE())
                        CopyToSourceSize = long.Parse(value);
                    else if (key == StringTable.STAT_DEL_FROM_TGT_CNT())
                        DeleteFromTargetCount = int.Parse(value);
                    else if (key == StringTable.STAT_DEL_FROM_TGT_SZE())
                        DeleteFromTargetSize = long.Parse(value);
                }
                // Else fail silently. No way to recover from this easily.
            }
            // The totals apply only when all three action counts are zero. For example, a total of
            // 12 files of size 3400 with no action counts becomes 12 copies to target of size
            // 3400. A non-zero action count, or a total count of zero or less, discards them.
            if (oldTotalCount > 0 && CopyToTargetCount == 0 && CopyToSourceCount == 0 && DeleteFromTargetCount == 0)
            {
                CopyToTargetCount = oldTotalCount;
                CopyToTargetSize = oldTotalSize;
            }
        }
        #endregion Internal constructor/destructor

        #region Internal methods

        /// <summary>
        /// Writes ten fields in a fixed order and never writes the overwrite-mode or total keys, so
        /// those are read but not kept.
        /// </summary>
        internal string ToConfigString()
        {
            string result = string.Empty;
            result += ConfigSerializer.Serialize(StringTable.STAT_LAST_COPY_TIME(), this.LastCopyTimestamp);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_PREDICTION(), this.Predict);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_SCHEDULED(), this.Scheduled);
            result += FIELD_SEPARATOR + ConfigSerializer.SerializeEnum(StringTable.STAT_COPY_MODE(), this.Mode);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_COPY_TO_TGT_CNT(), this.CopyToTargetCount);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_COPY_TO_TGT_SZE(), this.CopyToTargetSize);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_COPY_TO_SRC_CNT(), this.CopyToSourceCount);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_COPY_TO_SRC_SZE(), this.CopyToSourceSize);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_DEL_FROM_TGT_CNT(), this.DeleteFromTargetCount);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StringTable.STAT_DEL_FROM_TGT_SZE(), this.DeleteFromTargetSize);
            return result;
        }

        /// <summary>
        /// Sum of the three action counts; CopySet's summing properties report a negative result as
        /// zero.
        /// </summary>
        internal int TotalCount
        {
            get
            {
                return CopyToTargetCount + CopyToSourceCount + DeleteFromTargetCount;
            }
        }

        internal long TotalSize
        {
            get
            {
                return CopyToTargetSize + CopyToSourceSize + DeleteFromTargetSize;
            }
        }
        #endregion Internal methods
    }
}
