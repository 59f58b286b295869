/*
 * Records which relative copy set is being followed and whether it is a copy or a move, announcing
 * the start and stop through CopyScheduler.LogAndNotify, which both logs the message and raises a
 * status event.
 */
using BitCopy;
using Localization;

namespace Support
{
  internal class RelativeTracker
  {
    internal RelativeCopySet TrackedSet;
    internal TrackMode State;

    internal enum TrackMode
    {
      None = 0,
      Copy = 1,
      Move = 2,
    }

    internal void StartTracking(RelativeCopySet copySet, TrackMode mode = TrackMode.Copy)
    {
      TrackedSet = copySet;
      State = mode;

      string how = string.Empty;
      // A mode of None leaves the description empty.
      if (State == TrackMode.Copy)
        how = StringTable.GetString717();
      else if (State == TrackMode.Move)
        how = StringTable.GetString718();

      CopyScheduler.LogAndNotify(StringTable.GetString719() + copySet.SourcePath + StringTable.GetString720() + how + StringTable.GetString721());
    }

    internal void StopTracking(bool updateLog = true)
    {
      TrackedSet = null;
      State = TrackMode.None;

      if (updateLog)
        CopyScheduler.LogAndNotify(StringTable.GetString722());
    }

    internal bool IsTracking
    {
      // True if either the set or the mode is set; StopTracking clears both.
      get { return TrackedSet != null || State != TrackMode.None; }
    }
  }
}
