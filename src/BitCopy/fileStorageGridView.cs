/*
 * Shows the registry's storage entries in a virtual-mode grid. Rows hold no data: values, colors
 * and tooltips are read on demand from CopyScheduler.CopyRegistry.Entries by row index.
 * SetUpColumns must run first to create the columns and record their indexes; ReloadItems then
 * sets the row count, sorts the shared list and rebuilds rowIndexByItem. Sorting reorders that
 * list itself, so every sort is followed by reindexing and by reselecting the earlier current item
 * at its new row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy;

public class FileStorageGridView : BetterGridView
{
	/// <summary>
	/// Holds each item's row only until the next sort or reload, which is why IndexRows follows
	/// each SortItems. Items must be distinct, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	private readonly Dictionary<CopyItem, int> rowIndexByItem = new Dictionary<CopyItem, int>();

	private IContainer components;

	private int iconColumn;

	private int nameColumn;

	private int spaceColumn;

	private int usageColumn;

	/// <summary>
	/// Fallback column used by SelectCell and by the selection reset after a sort.
	/// </summary>
	private const int DefaultColumn = 1;

	public FileStorageGridView()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		((ISupportInitialize)this).BeginInit();
		SuspendLayout();
		RowTemplate.Height = 20;
		((ISupportInitialize)this).EndInit();
		ResumeLayout(false);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Virtual mode makes the grid ask OnCellValueNeeded for each cell. The recorded column indexes
	/// drive every per-column branch below.
	/// </summary>
	internal void SetUpColumns()
	{
		base.HorizontalScrollBar.Visible = false;
		base.VirtualMode = true;
		base.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
		base.Rows.Clear();
		base.Columns.Clear();
		iconColumn = AddImageColumn(string.Empty, 24, DataGridViewImageCellLayout.Normal);
		SetColumnAutoSizeFlag(iconColumn, false);
		base.Columns[iconColumn].Resizable = DataGridViewTriState.False;
		nameColumn = AddTextColumnWithTip(StringTable.StorageColumnHeader(), 200, StringTable.StorageColumnTip());
		spaceColumn = base.AddDriveSpaceColumn(null);
		usageColumn = AddAlignedColumnWithTip(StringTable.UsageColumnHeader(), 20, StringTable.UsageColumnTip(), DataGridViewContentAlignment.MiddleCenter);
		base.Columns[usageColumn].Resizable = DataGridViewTriState.False;
	}

	/// <summary>
	/// The current cell is cleared before the rows, then one row is added per entry. The list is
	/// sorted by tooltip and reindexed, and then the first name cell is selected.
	/// </summary>
	internal void ReloadItems()
	{
		base.CurrentCell = null;
		base.Rows.Clear();
		AddRows(ItemList.Count);
		base.SetColumnSortParams(iconColumn, true);
		SortItems((CopyItem item) => item.ToolTip());
		IndexRows();
		RefreshLayout();
		SelectCell(0, nameColumn);
	}

	private void IndexRows()
	{
		rowIndexByItem.Clear();
		for (int i = 0; i < ItemList.Count; i++)
		{
			rowIndexByItem.Add(ItemList[i], i);
		}
	}

	/// <summary>
	/// The registry's own list, sorted in place by SortAllEntries, so row i means ItemList[i] at
	/// the time of each call.
	/// </summary>
	private List<CopyItem> ItemList => CopyScheduler.CopyRegistry.Entries;

	internal CopyItem GetCurrentItem()
	{
		CopyItem result = null;
		if (base.CurrentRow != null && base.CurrentRow.Index >= 0 && base.CurrentRow.Index < ItemList.Count)
		{
			result = ItemList[base.CurrentRow.Index];
		}
		return result;
	}

	private bool IsValidCell(int index, int columnIndex)
	{
		if (IsValidRow(index) && columnIndex < base.Columns.Count && columnIndex >= 0 && ItemList != null && index < ItemList.Count)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// A row counts only while RowCount equals the entry count, so cell events that come after the
	/// list changed size but before ReloadItems are ignored.
	/// </summary>
	private bool IsValidRow(int index)
	{
		if (base.RowCount == ItemList.Count && index < base.Rows.Count && index >= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The space column receives the item itself for its drive-space cell to render; the usage
	/// column shows how many names reference the item.
	/// </summary>
	protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
	{
		if (!IsValidCell(e.RowIndex, e.ColumnIndex))
		{
			return;
		}
		CopyItem item = ItemList[e.RowIndex];
		if (e.ColumnIndex == iconColumn)
		{
			e.Value = FileStorageResources.Instance.GetIcon(item);
			return;
		}
		if (e.ColumnIndex == nameColumn)
		{
			e.Value = item.DisplayName();
			return;
		}
		if (e.ColumnIndex == spaceColumn)
		{
			e.Value = item;
			return;
		}
		if (e.ColumnIndex == usageColumn)
		{
			e.Value = CopyScheduler.CopyRegistry.GetReferencingNames(item).Count;
		}
	}

	/// <summary>
	/// Icon and name cells take the unavailable color when Refresh(false) fails, so Refresh runs on
	/// each formatting pass of those cells.
	/// </summary>
	protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
	{
		if (e.Value != null && IsValidCell(e.RowIndex, e.ColumnIndex) && (e.ColumnIndex == iconColumn || e.ColumnIndex == nameColumn))
		{
			CopyItem item = ItemList[e.RowIndex];
			base.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = (item.Refresh(false) ? base.BackgroundColor : CopyScheduler.Config.DriveUnavailableColor.Value);
		}
		base.OnCellFormatting(e);
	}

	private void SortItems<T0>(Func<CopyItem, T0> orderSelector)
	{
		CopyScheduler.CopyRegistry.SortAllEntries(orderSelector, sortParams.AscendingOrder);
	}

	/// <summary>
	/// The current item and column are captured before the sort direction flips. An unhandled
	/// column returns after the flip without re-sorting. Items that are not AutoEntry sort by free
	/// space as -1, so they group together at one end.
	/// </summary>
	protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
	{
		base.OnColumnHeaderMouseClick(e);
		CopyItem currentItem = null;
		int num = -1;
		if (base.CurrentRow != null && base.CurrentRow.Index >= 0 && base.CurrentRow.Index < ItemList.Count)
		{
			currentItem = ItemList[base.CurrentRow.Index];
			num = base.CurrentCell.ColumnIndex;
		}
		base.ReverseColumnSortParams(e.ColumnIndex);
		if (e.ColumnIndex == nameColumn)
		{
			SortItems((CopyItem item) => item.DisplayName());
		}
		else if (e.ColumnIndex == iconColumn)
		{
			SortItems((CopyItem item) => item.ToolTip());
		}
		else if (e.ColumnIndex == spaceColumn)
		{
			SortItems((CopyItem item) => (item is AutoEntry entry) ? entry.FreeBytes : (-1L));
		}
		else
		{
			if (e.ColumnIndex != usageColumn)
			{
				return;
			}
			SortItems((CopyItem item) => CopyScheduler.CopyRegistry.GetReferencingNames(item).Count);
		}
		IndexRows();
		if (currentItem != null && rowIndexByItem.ContainsKey(currentItem))
		{
			SelectCell(rowIndexByItem[currentItem], num);
		}
		else
		{
			SelectCell(0, DefaultColumn);
		}
		Invalidate();
	}

	/// <summary>
	/// The usage tooltip lists at most 10 referencing names; after them it adds one formatted line
	/// holding the remaining count. Example: 13 names show 10 names, then a line for 3.
	/// </summary>
	protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
	{
		if (!IsValidCell(e.RowIndex, e.ColumnIndex))
		{
			return;
		}
		CopyItem item = ItemList[e.RowIndex];
		if (e.ColumnIndex == iconColumn || e.ColumnIndex == nameColumn)
		{
			e.ToolTipText = item.ToolTip();
			if (!item.IsAvailable)
			{
				e.ToolTipText += StringTable.NotConnectedSuffix();
			}
			return;
		}
		if (e.ColumnIndex == spaceColumn)
		{
			e.ToolTipText = item.FormatSize();
			return;
		}
		if (e.ColumnIndex != usageColumn)
		{
			return;
		}
		string text = string.Empty;
		List<string> list = CopyScheduler.CopyRegistry.GetReferencingNames(item);
		if (list.Count > 0)
		{
			int num = 0;
			{
				foreach (string reference in list)
				{
					text = TextHelper.AddLineBreak(text);
					if (num >= 10)
					{
						text += string.Format(StringTable.MoreUsagesFormat(), list.Count - num);
						break;
					}
					text += reference;
					num++;
				}
				e.ToolTipText = text;
				return;
			}
		}
	}

	/// <summary>
	/// Does nothing for an invalid cell, such as row 0 of an empty list.
	/// </summary>
	private void SelectCell(int rowIndex, int columnIndex = DefaultColumn)
	{
		if (IsValidCell(rowIndex, columnIndex))
		{
			DataGridViewRow dataGridViewRow = base.Rows[rowIndex];
			base.CurrentCell = dataGridViewRow.Cells[columnIndex];
			dataGridViewRow.Selected = true;
			EnsureCurrentRowVisible(true);
		}
	}

	internal void SelectItem(CopyItem storageObject)
	{
		if (storageObject != null && rowIndexByItem.ContainsKey(storageObject))
		{
			SelectCell(rowIndexByItem[storageObject], DefaultColumn);
		}
	}

	/// <summary>
	/// The name column gets the widest of its sample text and every display name, and the usage
	/// column the width of its sample text. The space column takes what remains. Example: client
	/// 600, name 180, usage 40, icon 24, visible scrollbar 17 and 4 columns give 600 − 244 − 17 − 4
	/// + 2 = 337.
	/// </summary>
	internal override void RefreshLayout()
	{
		if (base.Columns.Count <= 0)
		{
			return;
		}
		int width = base.ClientRectangle.Width;
		if (width <= 0)
		{
			return;
		}
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		using (Graphics graphics = CreateGraphics())
		{
			num2 = MeasureTextWidth(graphics, StringTable.StorageColumnMeasureText());
			num3 = MeasureTextWidth(graphics, StringTable.UsageColumnMeasureText());
			foreach (CopyItem item in ItemList)
			{
				int num4 = MeasureTextWidth(graphics, item.DisplayName());
				if (num4 > num2)
				{
					num2 = num4;
				}
			}
		}
		num += (base.Columns[nameColumn].Width = num2);
		num += (base.Columns[usageColumn].Width = num3);
		num += base.Columns[iconColumn].Width;
		VScrollBar vScrollBar = Controls.OfType<VScrollBar>().First();
		bool flag = vScrollBar != null && vScrollBar.Visible;
		int width2 = width - num - (flag ? SystemInformation.VerticalScrollBarWidth : 0) - base.Columns.Count + 2;
		base.Columns[spaceColumn].Width = width2;
	}

	protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
	{
		if (IsValidCell(e.RowIndex, e.ColumnIndex))
		{
			OpenCurrentItem();
		}
	}

	/// <summary>
	/// After a successful edit it reloads and then reselects the same item, because reloading
	/// re-sorts and may move it.
	/// </summary>
	internal void OpenCurrentItem()
	{
		CopyItem obj = GetCurrentItem();
		if (MainForm.EditStorage(this, obj))
		{
			ReloadItems();
			SelectItem(obj);
		}
	}
}
