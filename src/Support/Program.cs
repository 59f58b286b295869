namespace Support
{
  using System;
  using System.Windows.Forms;
  using System.Threading;
  using BitCopy;
  using Localization;

  /// <summary>
  /// Single-instance entry point: the first process owns a named event and listens on it, and any
  /// later process signals that event and exits at once.
  /// </summary>
  static class Program
  {
    #region Methods

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      if (CheckRun())
      {
        // No other instance of BitCopy is running, let's start.
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new MainForm());

        // Runs only after the message loop ends, so the listener loop leaves its wait and the
        // process can exit.
        mTerminateListenerEvent.Set();
      }
    }

    static bool CheckRun()
    {
      // Created unsignalled, so the first owner does not see a false "other instance started"
      // wake-up.
      const bool initiallySignaled = false;
      bool ownedNew;

      // The name is shared by every instance; ownedNew is true only for the process that created
      // the event.
      mOtherStartedEvent = new EventWaitHandle(initiallySignaled, EventResetMode.AutoReset, StringTable.hbs(), out ownedNew);
      if (ownedNew) // We own the handle, so we're the listeners
      {
        mListenerThread = new Thread(_OtherStartedThread);
        mListenerThread.Start();
      }
      else // Another BitCopy is running. Tell it we want to run too, then return false to quit
      {
        // Auto-reset: one waiting listener takes each Set, so each extra launch brings the window
        // forward once.
        mOtherStartedEvent.Set();
      }
      return ownedNew;
    }

    static void _OtherStartedThread()
    {
      while (true)
      {
        // Index 0 is the terminate event, so a shutdown request wins when both are signalled
        // together.
        int handledEvent = WaitHandle.WaitAny(new WaitHandle[] { mTerminateListenerEvent, mOtherStartedEvent });

        if (handledEvent == 0) // We've been told to shut down!
          break;

        else if (handledEvent == 1) // The other instance has started. Ask the main form to show itself.
        {
          try
          {
            // MainForm.Instance can still be null early in startup or late in shutdown, and then the
            // request is dropped.
            MainForm.Instance?.ShowSelf();
          }
          catch
          {
            // Can't show the form, not much we can do about that.
            continue;
          }
        }
      }
    }

    #endregion


    #region Fields

    static ManualResetEvent mTerminateListenerEvent = new ManualResetEvent(false);
    static EventWaitHandle  mOtherStartedEvent;
    static Thread           mListenerThread;

    #endregion
  }
}
