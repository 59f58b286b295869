/*
 * Shows copy-set links in a virtual-mode grid with name, used, source and target columns, and
 * answers each cell request from mAllLinks by row index. A link-to-row dictionary is rebuilt
 * whenever the list is reordered, so selecting by link and reselecting after a sort find the right
 * row. Clicking a header flips that column's sort direction, resorts the list and reselects the
 * link that was current. Paths that differ from the copy set's own directory are drawn blue and
 * get a tool tip; checking the used box flips the link's Enabled flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Binding;
using Support;
using Localization;

namespace BitCopy
{
    public class CopySetLinksGridView : BetterGridView
    {
        /// <summary>
        /// These hold column indexes: set name, used check box, source path,
        /// and target path.
        /// </summary>
        private int nameColumn;
        private int usedColumn;
        private int sourceColumn;
        private int targetColumn;
        /// <summary>
        /// Row order of the grid: row i shows mAllLinks[i], so any reorder must be followed by
        /// RebuildRowLookup.
        /// </summary>
        private List<CopySetLink> mAllLinks = new List<CopySetLink>();
        /// <summary>
        /// Maps each link to its row index, and lets AddLink reject a link that is already shown.
        /// </summary>
        private readonly Dictionary<CopySetLink, int> mLinkToRowLookup = new Dictionary<CopySetLink, int>(); 
        private BusyFlag mNeedsSaveFlag = new BusyFlag();

        public CopySetLinksGridView()
        {
            InitializeComponent();
        }

        private void InitializeComponent() {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Selection without an explicit column always lands on the name column.
        /// </summary>
        private int GetCurrColumnIndex()
        {
            return nameColumn;
        }

        internal void InitializeColumns()
        {
            HorizontalScrollBar.Visible = false;
            // In virtual mode cell values come from OnCellValueNeeded rather than being stored in
            // the rows.
            VirtualMode = true;

            Rows.Clear();
            Columns.Clear();

            nameColumn = AddSizedTextColumn( StringTable.Links, 200 );
            SetColumnToolTip( nameColumn, StringTable.SourcesAndDestinations );

            usedColumn = AddCheckBoxColumnFixed( StringTable.Used, 60, true );
            SetColumnToolTip( usedColumn, StringTable.MarkedForUseInSet );

            sourceColumn = AddSizedTextColumn( Usage.Src, 200 );
            SetColumnToolTip( sourceColumn, StringTable.TheSourceForFileCopyingForThisSet );
            SetColumnAutoSizeFlag( sourceColumn, false );

            targetColumn = AddSizedTextColumn( Usage.Dst, 200 );
            SetColumnToolTip( targetColumn, StringTable.TheDestinationOfFilesFromTheSource );
            SetColumnAutoSizeFlag( targetColumn, false );

            RefreshLayout();
        }

        internal override void RefreshLayout()
        {
            if( Columns.Count > 0 )
            {
                // Drawing is suspended while widths change and resumed at the end, even when the
                // width is zero.
                SuspendDrawing();

                int width = this.ClientRectangle.Width;
                if( width > 0 )
                {
                    int calcWidth = 0;
                    int usedColumnWidth = 0;

                    // The used column is sized to the measured width of the Copy string.
                    using( Graphics gfx = this.CreateGraphics() )
                        usedColumnWidth = MeasureTextWidth( gfx, StringTable.Copy );

                    calcWidth += Columns[usedColumn].Width = usedColumnWidth;

                    VScrollBar verticalScrollbar = this.Controls.OfType<VScrollBar>().First();
                    bool vertScrollVisible = ( verticalScrollbar != null && verticalScrollbar.Visible );
                    // Remaining width subtracts the used column, the scroll bar if shown, and the
                    // column count minus one; for example client width 600, used column 40, no
                    // scroll bar and four columns give 600 - 40 - 0 - 4 + 1 = 557.
                    int remainingWidth = width - calcWidth - ( vertScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0 ) - ( Columns.Count ) + 1;

                    int preferredSourceColWidth = Columns[nameColumn].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                    // Name and source each take their preferred width, capped at a third of the
                    // remainder; with 557 the cap is 185 by integer division.
                    Columns[nameColumn].Width = Math.Min(preferredSourceColWidth, remainingWidth/3);

                    int preferredPathColWidth = Columns[sourceColumn].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                    Columns[sourceColumn].Width = Math.Min(preferredPathColWidth, remainingWidth / 3);

                    // Target takes whatever is left, for example 557 - 185 - 185 = 187 when both
                    // caps apply.
                    Columns[targetColumn].Width = remainingWidth - Columns[nameColumn].Width - Columns[sourceColumn].Width;
                }

                ResumeDrawing(false);
            }
        }

        internal void LoadLinks( List<CopySetLink> links = null )
        {
            Rows.Clear();
            // A null argument loads an empty list.
            mAllLinks = links ?? new List<CopySetLink>();
            // The initial order uses set name and link count joined as text, so set Docs with
            // count 2 sorts by Docs2; the name column is then marked as the sort column.
            mAllLinks = mAllLinks.OrderBy( l => l.CopySet.Name + l.LinkCount.ToString() ).ToList();

            SetColumnSortParams( nameColumn, true );

            // One virtual row per link; with no links, SelectRow(0) fails ValidIndexes and nothing
            // is selected.
            AddRows( mAllLinks.Count );
            RebuildRowLookup();
            RefreshLayout();
            SelectRow( 0 );
        }

        private void RebuildRowLookup()
        {
            mLinkToRowLookup.Clear();
            for(int i = 0; i < mAllLinks.Count; i++)
            {
                mLinkToRowLookup.Add( mAllLinks[i], i );
            }
        }

        private void SortListOfLinks<T>( Func<CopySetLink, T> compareMethod )
        {
            // The direction comes from sortParams, which ReverseColumnSortParams has already
            // flipped for the clicked column.
            mAllLinks = ( sortParams.AscendingOrder
                ? mAllLinks.OrderBy(compareMethod)
                : mAllLinks.OrderByDescending( compareMethod ) ).ToList();
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick( e );
            CopySetLink selectedLink = null;
            int colIndex = -1;

            // The current link and column are remembered before reordering, because row indexes
            // change with the sort.
            if( this.CurrentRow != null && CurrentRow.Index > -1 && CurrentRow.Index < mAllLinks.Count  )
            {
                selectedLink = mAllLinks[CurrentRow.Index];
                colIndex = this.CurrentCell.ColumnIndex;
            }

            ReverseColumnSortParams( e.ColumnIndex );
            // Each column has its own key: name plus link count, Enabled text plus set name (so
            // ascending puts False before True), or the source or target path; a click on any
            // other column returns before touching order or selection.
            if( e.ColumnIndex == nameColumn )
                SortListOfLinks( l => l.CopySet.Name + l.LinkCount.ToString() );
            else if( e.ColumnIndex == usedColumn )
                SortListOfLinks( l => l.Enabled.ToString() + l.CopySet.Name );
            else if( e.ColumnIndex == sourceColumn )
                SortListOfLinks( l => l.GetSourcePath() );
            else if( e.ColumnIndex == targetColumn )
                SortListOfLinks( l => l.GetTargetPath() );
            else
                return;

            // Row indexes changed with the sort, so the lookup is rebuilt before the remembered
            // link is located.
            RebuildRowLookup();

            // A remembered link is reselected in its new row and former column; otherwise the
            // first row is selected.
            if( selectedLink != null && mLinkToRowLookup.ContainsKey( selectedLink ) )
            {
                SelectCell( mLinkToRowLookup[selectedLink], colIndex );
            }
            else
            {
                SelectRow( 0 );
            }
            // Repaints so the virtual cells are requested again in the new order.
            this.Invalidate();
        }

        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if( !ValidIndexes( e.RowIndex, e.ColumnIndex ) )
                return;

            CopySetLink link = mAllLinks[( e.RowIndex )];

            // A tool tip appears only when the link's path differs from its copy set's directory,
            // and it shows that full directory; OnCellFormatting colours the same cells blue.
            if( e.ColumnIndex == sourceColumn && link.GetSourcePath() != link.CopySet.GetSourceDirectory() )
            {
                e.ToolTipText = StringTable.CourseSourcePath + Environment.NewLine + StringTable.FullPathSource + link.CopySet.GetSourceDirectory();
            }
            else if( e.ColumnIndex == targetColumn && link.GetTargetPath() != link.CopySet.GetTargetDirectory() )
            {
                e.ToolTipText = StringTable.CourseTargetPath + Environment.NewLine + StringTable.FullPathDest + link.CopySet.GetTargetDirectory();
            }
        }

        private bool ValidIndexes(int rowIndex, int colIndex)
        {
            // Checks both grid bounds and list bounds, so a row with no matching link is rejected.
            return (rowIndex < Rows.Count) && (rowIndex >= 0) && (colIndex < Columns.Count) && (colIndex >= 0 && mAllLinks != null && rowIndex < mAllLinks.Count );
        }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if( !ValidIndexes( e.RowIndex, e.ColumnIndex ) )
                return;

            CopySetLink link = mAllLinks[e.RowIndex];
            if( e.ColumnIndex == nameColumn )
            {
                e.Value = link.CopySet.Name;
                // A count above one adds a suffix formatted from StringTable.OneOf with the count.
                if( link.LinkCount > 1 )
                    e.Value += string.Format( StringTable.OneOf , link.LinkCount );
            }
            else if( e.ColumnIndex == usedColumn )
                e.Value = link.Enabled;
            else if( e.ColumnIndex == sourceColumn )
                e.Value = link.GetSourcePath();
            else if( e.ColumnIndex == targetColumn )
                e.Value = link.GetTargetPath();
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged( e );

            if( !ValidIndexes( e.RowIndex, e.ColumnIndex ) )
                return;

            // While mNeedsSaveFlag is busy, value changes leave the link untouched.
            if( !mNeedsSaveFlag.IsBusy() )
            {
                CopySetLink link = mAllLinks[e.RowIndex];
                // The used cell flips Enabled rather than reading the cell's new value.
                if( e.ColumnIndex == usedColumn )
                    link.Enabled = !link.Enabled;
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if( e.Value != null )
            {
                if( !ValidIndexes( e.RowIndex, e.ColumnIndex ) )
                    return;

                CopySetLink link = mAllLinks[e.RowIndex];
                if( ( ( e.ColumnIndex == sourceColumn) && link.GetSourcePath() != link.CopySet.GetSourceDirectory() ) 
                    || ( ( e.ColumnIndex == targetColumn ) && link.GetTargetPath() != link.CopySet.GetTargetDirectory() )) {
                        e.CellStyle.ForeColor = Color.Blue;
                }
            }
            base.OnCellFormatting( e );
        }

        internal CopySetLink GetCurrentLink()
        {
            CopySetLink currentLink = null;
            // The row index maps straight into mAllLinks; the result is null when the grid has no
            // current row.
            if( CurrentRow != null )
                currentLink = mAllLinks[CurrentRow.Index];

            return currentLink;
        }

        internal void AddLink( CopySetLink link, bool doSelect )
        {
            // Links already in the lookup are ignored; new links go to the end without resorting,
            // and Rows.Add returns the index that matches their list position.
            if( !mLinkToRowLookup.ContainsKey( link ) )
            {
                mAllLinks.Add( link );
                int rowIndex = Rows.Add();
                mLinkToRowLookup.Add( link, rowIndex );
                if( doSelect )
                {
                    SelectRow( rowIndex );
                }
                // Repaints the new row so its values are requested.
                InvalidateRow( rowIndex );
            }
        }

        internal bool TrySelectLink( CopySetLink link )
        {
            bool found = false;
            // Returns false and leaves the selection unchanged when the link is not shown.
            if( mLinkToRowLookup.ContainsKey( link ) )
            {
                int rowIndex = mLinkToRowLookup[link];
                SelectRow( rowIndex );
                found = true;
            }

            return found;
        }

        internal void SelectRow(int selectedRowIndex)
        {
            SelectCell( selectedRowIndex, GetCurrColumnIndex() );
        }

        private void SelectCell(int selectedRowIndex, int selectedColumnIndex)
        {
            // Indexes out of range are ignored, so selecting row 0 of an empty grid does nothing.
            if( ValidIndexes( selectedRowIndex, selectedColumnIndex ) )
            {
                DataGridViewRow r = Rows[selectedRowIndex];
                r.Selected = true;
                CurrentCell = r.Cells[selectedColumnIndex];

                EnsureCurrentRowVisible(true);
            }
        }
   }
}
