/*
 * Lists copy errors in a grid, with one row per CopyError stored in the row's Tag and each row
 * painted in the configured error colour. BuildColumns creates the item, message and timestamp
 * columns and records their indexes, which populateRow and selection use later. LoadErrors clears
 * the grid, adds each error through AddError and populateRow, recomputes layout and can select the
 * first row. RefreshRows rewrites existing rows from their tags, and double-clicking a row tries
 * to open the error's path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Support;
using Localization;

namespace BitCopy
{
    public class JournalErrorsGridView : BetterGridView
    {
        /// <summary>
        /// Column indexes set by BuildColumns; they stay 0 until it runs.
        /// </summary>
        private Int32 JournalErrorsColumn;
        private Int32 JournalMessagesColumn;
        private Int32 TimestampColumn;


        public JournalErrorsGridView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // JournalErrorsGridView
            // 
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }



        private Int32 getErrorsColumn()
        {
            return this.JournalErrorsColumn;
        }


        internal void BuildColumns()
        {
            this.HorizontalScrollBar.Visible = false;

            this.Rows.Clear();
            this.Columns.Clear();

            // 0
            this.JournalErrorsColumn = this.AddSizedTextColumn(StringTable.ilw(), 200);
            this.SetColumnToolTip(this.JournalErrorsColumn, StringTable.isb());
            this.SetColumnAutoSizeFlag(this.JournalErrorsColumn, false);

            // 1

            String errorMessageRecommendation = Environment.NewLine + StringTable.isd();

            this.JournalMessagesColumn = this.AddSizedTextColumn(StringTable.isc(), 400);
            this.SetColumnToolTip(this.JournalMessagesColumn, StringTable.ise() + Environment.NewLine + StringTable.isf() + errorMessageRecommendation);
            this.SetColumnAutoSizeFlag(this.JournalMessagesColumn, false);

            // 2

            this.TimestampColumn = this.AddSizedTextColumnWithMinWidth(StringTable.isg(), 3000, 3000);
            this.SetColumnToolTip(this.TimestampColumn, StringTable.ish() + errorMessageRecommendation);

            // finalize
            this.RefreshLayout();
        }


        internal void Reset()
        {
        }

        /// <summary>
        /// A null list leaves the grid empty and skips both the layout refresh and the selection.
        /// Each error is added with selectNewRow false, so at most one selection happens, after all
        /// rows exist.
        /// </summary>
        internal void LoadErrors(List<CopyError> errorEvents, Boolean selectFirstRow = true)
        {
            this.Rows.Clear();

            if (errorEvents != null)
            {
                foreach (CopyError ee in errorEvents)
                {
                    this.AddError(ee, false);
                }

                this.RefreshLayout();

                if (selectFirstRow) selectRowAtIndex(0);
            }
        }



        /// <summary>
        /// Appends one row tagged with the error and fills it; when selectNewRow is true, the new
        /// row becomes the selection.
        /// </summary>
        internal void AddError(CopyError jobEvent, Boolean selectNewRow)
        {
            Int32 idx = this.Rows.Add();
            this.Rows[idx].Tag = jobEvent;

            this.populateRow(idx);

            if (selectNewRow) selectRowAtIndex(idx);
        }


        #region Public functions

        /// <summary>
        /// Out-of-range indexes and rows without a CopyError tag are ignored. Otherwise the row is
        /// selected, the current cell moves to the errors column, and selection-changed handling is
        /// raised directly.
        /// </summary>
        private void selectRowAtIndex(Int32 rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < this.RowCount)
            {
                DataGridViewRow row = this.Rows[rowIndex];

                if (row.Tag is CopyError)
                {
                    row.Selected = true;
                    this.CurrentCell = row.Cells[this.getErrorsColumn()];

                    this.OnSelectionChanged(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Index -1 or a Tag that is not a CopyError leaves the row unchanged.
        /// </summary>
        private void populateRow(Int32 rowIndex)
        {
            if (rowIndex > -1)
            {
                CopyError jobEvent = this.Rows[rowIndex].Tag as CopyError;

                if (jobEvent != null)
                {
                    this.SetCellText(rowIndex, this.JournalErrorsColumn, jobEvent.GetItemName());
                    this.SetCellText(rowIndex, this.JournalMessagesColumn, jobEvent.GetMessage());

                    this.SetCellText(rowIndex, this.TimestampColumn, jobEvent.Timestamp);
                    // The colour is read from the configuration on every fill, so RefreshRows
                    // applies a changed ErrorColor to all existing rows.
                    this.SetRowBackColor(rowIndex, CopyScheduler.Config.ErrorColor.Value);
                }
            }
        }

        /// <summary>
        /// Refills every row from its Tag without adding or removing rows.
        /// </summary>
        internal void RefreshRows()
        {
            foreach (DataGridViewRow row in this.Rows)
            {
                this.populateRow(row.Index);
            }
        }
        #endregion


        #region Public functions
        /// <summary>
        /// Does nothing before columns exist or while the client width is 0; otherwise only the
        /// timestamp column is resized.
        /// </summary>
        internal override void RefreshLayout()
        {
            if (this.Columns.Count == 0) return;

            Int32 w = this.ClientRectangle.Width;
            if (w == 0) return;

            this.FitColumnToViewport(this.TimestampColumn, DataGridViewAutoSizeColumnMode.AllCells);
        }
        #endregion

        #region DataGridView Events

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            // Header clicks (RowIndex -1) and rows without a CopyError tag are ignored without a
            // beep.
            if (e.RowIndex >= 0)
            {
                if (this.Rows[e.RowIndex].Tag is CopyError jobEvent)
                {
                    // Beeps when OpenPathInExplorer returns false for the error's Path, giving feedback that
                    // the double-click had no effect.
                    if (!Utilities.OpenPathInExplorer(jobEvent.Path)) CopyScheduler.BeepNotice(true);
                }
            }
        }

        #endregion
    }
}
