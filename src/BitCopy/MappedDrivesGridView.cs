using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy;

/// <summary>Displays BitCopy's list of saved/mapped/connected drives in a grid.</summary>
public class MappedDrivesGridView : BetterGridView {
	private int _driveLetterColumn;
	private int _storageDescriptionColumn;
	private int _storageSizeColumn;
	private CopySetRecord _uiChangedDrive;
	/// <summary>
	/// The list order is the grid row order; row index and list index must stay aligned because the
	/// grid runs in virtual mode.
	/// </summary>
	private List<CopySetRecord> _displayedMappedDrives = [];
	/// <summary>
	/// Maps each displayed record to its row and is rebuilt after every sort; a stale table would
	/// select the wrong row.
	/// </summary>
	private readonly Dictionary<CopySetRecord, int> _mappedDrivesRowLookup = [];
	// We do a lot of datagridview modifcations in this form but don't want to fire off any related events.
	private BusyFlag _suppressEvents = new BusyFlag();

	/// <summary>Initialises a new instance of the MappedDrivesGridView class.</summary>
	public MappedDrivesGridView() {
		InitializeComponent();
	}

	private void InitializeComponent() {
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
	}

	private int DriveLetterColumn => _driveLetterColumn;

	/// <summary>Sets up the DataGridView columns.</summary>
	internal void SetupColumns() {
		HorizontalScrollBar.Visible = false;
		VirtualMode = true;
		Rows.Clear();
		Columns.Clear();

		// Set up the view with column names.
		_driveLetterColumn = AddAlignedColumnWithTip(StringTable.CoreMethodText(), 50, StringTable.md3(), DataGridViewContentAlignment.MiddleCenter);
		// The drive letter column keeps its fixed 50-pixel width rather than auto-sizing.
		SetColumnAutoSizeFlag(_driveLetterColumn, false);

		_storageDescriptionColumn = AddTextColumnWithTip(StringTable.md4(), 100, StringTable.md32());
		_storageSizeColumn = AddAlignedColumnWithTip(StringTable.md33(), 100, StringTable.md34(), DataGridViewContentAlignment.MiddleRight);

		RefreshLayout();
	}

	/// <summary>Resizes some columns to fit their contents.</summary>
	internal override void RefreshLayout() {
		FitColumnToViewport(_storageDescriptionColumn, DataGridViewAutoSizeColumnMode.AllCells);
	}

	/// <summary>Creates dictionary lookup of Drive letter => grid row index.</summary>
	private void AddToDrivesLookupTable() {
		_mappedDrivesRowLookup.Clear();
		for (int i = 0; i < _displayedMappedDrives.Count; i++) {
			_mappedDrivesRowLookup.Add(_displayedMappedDrives[i], i);
		}
	}

	/// <summary>Reads through the list of drives and populates rows with them, then selects the last drive.</summary>
	internal void ReloadDrives() {
		SuspendDrawing();

		// Don't display any drives that don't have a drive letter assigned.
		_displayedMappedDrives = new List<CopySetRecord>();
		foreach (CopySetRecord drive in CopySetStore.Drives) {
			// A drive is listed only if it has a letter and the registry returns no stored letter
			// for it.
			if (drive.HasDriveLetter() && CopyScheduler.CopyRegistry.FindProgramEntry(drive) == null) {
				_displayedMappedDrives.Add(drive);
			}
		}

		// Events are suppressed while rows are cleared and re-added, so selection changes during
		// the rebuild do not fire drive change events.
		_suppressEvents.SetBusy(true);

		// Refresh the drives in the grid list, sorted by drive letter.
		Rows.Clear();
		// Sorting follows the current direction in the sort parameters, then the letter column is
		// marked as the sort column.
		SortList(d => d.DriveLetter());

		SetColumnSortParams(_driveLetterColumn, true);
		AddRows(_displayedMappedDrives.Count);
		// The row indexes now align with the list indexes - create Dictionary for easy lookup routines.
		AddToDrivesLookupTable();

		_suppressEvents.SetBusy(false);
		// Setup column dimensions
		RefreshLayout();

		// Selection happens after suppression is lifted, so exactly one change event is raised for
		// the reloaded list, or one with null when the list is empty.
		SelectLastDrive();
		ResumeDrawing(false);
	}

	private void SortList<T>(Func<CopySetRecord, T> SortMethod) {
		var enumerable = from d in _displayedMappedDrives select d;
		// The sort direction comes from the shared sort parameters, so they must be updated before
		// this is called.
		_displayedMappedDrives = (sortParams.AscendingOrder ? enumerable.OrderBy(SortMethod) : enumerable.OrderByDescending(SortMethod)).ToList();
	}

	/// <summary>Handles user clicking on the grid's column header.</summary>
	/// <param name="e">A DataGridViewCellMouseEventArgs that contains the event data.</param>
	protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) {
		// Call base method - resorts columns.
		base.OnColumnHeaderMouseClick(e);

		// Remember currently selected removable drive and select it afterwards.
		CopySetRecord selectedDrive = null;
		int selectedColumnIndex = -1;
		// The selected record is captured before re-sorting, because after the sort the same row
		// index points to a different drive.
		if (CurrentRow != null && CurrentRow.Index >= 0 && CurrentRow.Index < _displayedMappedDrives.Count) {
			selectedDrive = _displayedMappedDrives[CurrentRow.Index];
			selectedColumnIndex = CurrentCell.ColumnIndex;
		}

		ReverseColumnSortParams(e.ColumnIndex);

		// Call sort method with column index variable.
		if (e.ColumnIndex == _driveLetterColumn) {
			SortList(d => d.DriveLetter());
		} else if (e.ColumnIndex == _storageDescriptionColumn) {
			SortList(d => d.Description);
		} else if (e.ColumnIndex == _storageSizeColumn) {
			SortList(d => d.StoredDataSize());
		} else {
			// Clicking any other column changes only the sort parameters; the list order and
			// selection stay as they were.
			return;
		}

		// Refresh the drives dictionary afterwards - indexes will have changed.
		AddToDrivesLookupTable();

		if (selectedDrive != null && _mappedDrivesRowLookup.ContainsKey(selectedDrive)) {
			OffsetGridViewSelection(_mappedDrivesRowLookup[selectedDrive], selectedColumnIndex);
		} else {
			// If the previous selection cannot be found, the first row is selected; with no rows
			// the index check makes this do nothing.
			SelectRow(0);
		}
		Invalidate();
	}

	/// <summary>Checks whether the cell indexes are within DataGridView range.</summary>
	/// <param name="rowIndex">Row index.</param>
	/// <param name="colIndex">Column index.</param>
	/// <returns>True if cell indicies are in range.</returns>
	private bool VerifyIndexes(int rowIndex, int colIndex) {
		// Virtual mode can request cells while the row count and the list disagree during a
		// rebuild, so both bounds are checked.
		return rowIndex < Rows.Count && rowIndex >= 0 && colIndex < Columns.Count && colIndex >= 0 && _displayedMappedDrives != null && rowIndex < _displayedMappedDrives.Count;
	}

	/// <summary>Handles a grid_CellValueNeeded event and displays data in grid cells.</summary>
	/// <param name="e">A DataGridViewCellValueEventArgs that contains the event data.</param>
	protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) {
		if (!VerifyIndexes(e.RowIndex, e.ColumnIndex)) {
			return;
		}

		CopySetRecord removableDrive = _displayedMappedDrives[e.RowIndex];
		if (e.ColumnIndex == _driveLetterColumn) {
			e.Value = removableDrive.DriveLetter();
		} else if (e.ColumnIndex == _storageDescriptionColumn) {
			e.Value = removableDrive.Description;
		} else if (e.ColumnIndex == _storageSizeColumn) {
			e.Value = Utilities.FormatByteSize(removableDrive.StoredDataSize(), 1) + StringTable.md35();
		}
	}

	/// <summary>Gets the currently selected removable drive in the relevant Grid View.</summary>
	/// <returns>Reference to selected removable drive or null.</returns>
	internal CopySetRecord GetCurrentDrive() {
		CopySetRecord currentlySelectedDrive = null;
		if (CurrentRow != null && VerifyIndexes(CurrentRow.Index, 0)) {
			currentlySelectedDrive = _displayedMappedDrives[CurrentRow.Index];
		}
		return currentlySelectedDrive;
	}

	/// <summary>Selects the grid's drive with the highest drive letter, if there is one.</summary>
	internal bool SelectLastDrive() {
		bool newDriveSelected = false;
		if (_displayedMappedDrives != null && _displayedMappedDrives.Count > 0) {
			// Picks the highest letter whatever the current sort direction, then maps it to its
			// row through the lookup.
			CopySetRecord lastDrive = (from d in _displayedMappedDrives orderby d.DriveLetter() descending select d).First();
			SelectRow(_mappedDrivesRowLookup[lastDrive]);
			newDriveSelected = true;
		} else {
			FireMappedDriveChangeEvent((CopySetRecord)null);
		}
		return newDriveSelected;
	}

	/// <summary>Selects the device in the grid view starting with the given drive letter.</summary>
	/// <param name="driveLetterChar">The drive letter to find.</param>
	/// <returns>True if a drive with that letter was found, otherwise false.</returns>
	internal bool SelectDriveByLetter(char driveLetterChar) {
		// Letters are uppercased before comparison, so callers may pass either case; this assumes
		// stored drive letters are uppercase.
		driveLetterChar = char.ToUpper(driveLetterChar);
		bool selectedDrive = false;
		CopySetRecord mappedDriveAccess = _displayedMappedDrives.Find(d => d.DriveLetter() == driveLetterChar);
		if (mappedDriveAccess != null) {
			// Drive found - select it.
			SelectRow(_mappedDrivesRowLookup[mappedDriveAccess]);
			selectedDrive = true;
		}
		return selectedDrive;
	}
	internal void SelectRow(int newRowIndex) {
		OffsetGridViewSelection(newRowIndex, DriveLetterColumn);
	}

	/// <summary>Moves the cursor to the given grid row.</summary>
	/// <param name="rowIndex">The row index to move the cursor to.</param>
	/// <param name="colIndex">The column index to move the cursor to.</param>
	private void OffsetGridViewSelection(int rowIndex, int colIndex) {
		if (VerifyIndexes(rowIndex, colIndex)) {
			DataGridViewRow row = Rows[rowIndex];

			// The built-in selection event is suppressed here and one explicit change event is
			// fired afterwards, even if the same drive was already selected.
			_suppressEvents.SetBusy(true);
			row.Selected = true;
			CurrentCell = row.Cells[colIndex];
			EnsureCurrentRowVisible(true);
			_suppressEvents.SetBusy(false);
			FireMappedDriveChangeEvent(GetCurrentDrive());
		}
	}

	/// <summary>Handles row selection change event and fires off our own event with updated selection details.</summary>
	/// <param name="e">An EventArgs object that contains the event data.</param>
	protected override void OnSelectionChanged(EventArgs e) {
		if (_suppressEvents.IsBusy()) {
			return;
		}

		CopySetRecord newSelectedDrive = GetCurrentDrive();
		// User-driven changes fire only when the drive differs from the last one reported this
		// way, so repeated events for the same row are dropped.
		if (newSelectedDrive != null && newSelectedDrive != _uiChangedDrive) {
			_uiChangedDrive = newSelectedDrive;
			FireMappedDriveChangeEvent(newSelectedDrive);
		}
	}

	/// <summary>Occurs after the grid view selection index changes.</summary>
	internal event EventHandler<MappedDriveEventArgs> SelectedDriveChanged;

	/// <summary>This event fires after the grid view selection index changes off the back of OnSelectionChanged event.</summary>
	/// <param name="e">Contains details about the removable drive that was selected.</param>
	private void FireMappedDriveChangeEvent(MappedDriveEventArgs e) {
		SelectedDriveChanged?.Invoke(this, e);
	}

	/// <summary>This event fires after the grid view selection index changes off the back of OnSelectionChanged event.</summary>
	/// <param name="e">Contains details about the removable drive that was selected.</param>
	private void FireMappedDriveChangeEvent(CopySetRecord e) {
		FireMappedDriveChangeEvent(new MappedDriveEventArgs(e));
	}
}
