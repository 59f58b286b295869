using System;
using System.Threading;
using Support;
using ErrorEventArgs = Support.ErrorEventArgs;

namespace App.Tree
{
    /// <summary>
    /// A task that runs Run on a worker thread. Its messages and its end are raised as events from
    /// that thread.
    /// </summary>
    internal abstract class TaskBase
    {
        private Thread worker;
        private volatile bool busy;
        private volatile bool cancelled;

        /// <summary>
        /// Raised when Run has returned.
        /// </summary>
        internal event EventHandler<EventArgs> Completed;

        /// <summary>
        /// Raised when the changes of a finished task have been undone.
        /// </summary>
        internal event EventHandler<EventArgs> ImportReverted;

        internal event EventHandler<InfoEventArgs> InfoMessage;

        internal event EventHandler<ErrorEventArgs> ErrorMessage;

        /// <summary>
        /// The work itself, run on the worker thread.
        /// </summary>
        internal abstract void Run();

        /// <summary>
        /// Starts Run on a new worker thread. The task is busy from here until Run returns.
        /// </summary>
        internal virtual void Start()
        {
            cancelled = false;
            busy = true;
            worker = new Thread(Work) { IsBackground = true };
            worker.Start();
        }

        private void Work()
        {
            Run();
            busy = false;
            Completed?.Invoke(this, EventArgs.Empty);
        }

        internal bool IsBusy()
        {
            return busy;
        }

        /// <summary>
        /// Asks Run to stop; it stops where it next checks IsCancelled.
        /// </summary>
        internal void Cancel()
        {
            cancelled = true;
        }

        /// <summary>
        /// Cancels the task and waits for the worker to end, so no event is raised after this.
        /// </summary>
        internal void Release()
        {
            Cancel();
            if (worker != null)
                worker.Join();
        }

        protected bool IsCancelled()
        {
            return cancelled;
        }

        protected void ReportSuccess(string message)
        {
            InfoMessage?.Invoke(this, new InfoEventArgs(message));
        }

        protected void ReportError(string message)
        {
            ErrorMessage?.Invoke(this, new ErrorEventArgs(message));
        }

        protected void RaiseImportReverted()
        {
            ImportReverted?.Invoke(this, EventArgs.Empty);
        }
    }
}
