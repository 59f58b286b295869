/*
 * Lets the user pick a storage item plus a folder path relative to it, typed or chosen in the text
 * box under the item's base folder. Load sets the item, the relative folder and the starting text,
 * normalizes the text and then captures it with the item as the saved pair. ValidatePath checks
 * later edits against that pair, and folderTextBox_Leave restores the pair when validation fails
 * and RevertOnLeave is set. Text written by code runs under textUpdating so it is not counted as a
 * user edit, and leaveGuard keeps the Leave handler from running while it validates or while
 * autocomplete is switched. Subscribers added through AddChanged hear of text edits, item picks
 * and storage edits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Binding;
using BitCopy.Items;
using Localization;
using Support;

namespace BitCopy;

public partial class FileStorageFolderControl : UserControl
{
	/// <summary>
	/// Sits between the item's full path and the text box value in both GetFullPath and
	/// GetBaseFolder.
	/// </summary>
	private string relativeFolder = string.Empty;

	/// <summary>
	/// While busy, folderTextBox_TextChanged skips MarkModified, so text assigned by code is not
	/// treated as a user edit.
	/// </summary>
	private BusyFlag textUpdating = new BusyFlag();

	internal CopyItem SelectedItem;

	/// <summary>
	/// With savedItem, the pair captured at the end of Load: ValidatePath accepts an unchanged pair
	/// without further checks, and a failed Leave validation restores it.
	/// </summary>
	private string savedPathText = string.Empty;

	internal bool Modified = false;

	private CopyItem savedItem;

	/// <summary>
	/// When set, ValidatePath also demands that the full folder already exists on an item that
	/// answers Refresh(false).
	/// </summary>
	private bool autoSave;

	/// <summary>
	/// Comes from Load's okToSave; when false, leaving the text box neither validates nor reverts.
	/// </summary>
	internal bool RevertOnLeave = true;

	/// <summary>
	/// Enables the manage button, and lets empty text get past ValidatePath's empty check when an
	/// item is selected.
	/// </summary>
	private bool allowCreateFolder;

	/// <summary>
	/// Held while Leave validates and while autocomplete is reset, so folderTextBox_Leave does
	/// nothing re-entrantly.
	/// </summary>
	private BusyFlag leaveGuard = new BusyFlag();

	private event EventHandler<EventArgs> Changed;

	public FileStorageFolderControl()
	{
		InitializeComponent();
	}

	[Category("Endpoint")]
	[Browsable(true)]
	public string Usage
	{
		get
		{
			return groupBox.Text;
		}
		set
		{
			groupBox.Text = value;
		}
	}

	internal string GetPathText()
	{
		return folderTextBox.Text;
	}

	/// <summary>
	/// Wrapping the write in textUpdating keeps this change from setting Modified.
	/// </summary>
	internal void SetPathText(string value)
	{
		textUpdating.SetBusy(true);
		folderTextBox.Text = value;
		textUpdating.SetBusy(false);
	}

	/// <summary>
	/// Example: item path D:\, relative folder Backups, text Photos gives D:\Backups\Photos. The
	/// result is empty when there is no item or its full path is empty. Path.Combine discards the
	/// earlier parts when a later part is rooted, so absolute text replaces the whole prefix.
	/// </summary>
	internal string GetFullPath()
	{
		string result = string.Empty;
		if (SelectedItem != null && !TextHelper.IsNullOrEmpty(SelectedItem.FullPath()))
		{
			result = System.IO.Path.Combine(SelectedItem.FullPath(), relativeFolder, GetPathText());
		}
		return result;
	}

	private string GetBaseFolder()
	{
		string result = string.Empty;
		if (SelectedItem != null && !TextHelper.IsNullOrEmpty(SelectedItem.FullPath()))
		{
			result = System.IO.Path.Combine(SelectedItem.FullPath(), relativeFolder);
		}
		return result;
	}

	/// <summary>
	/// Declared new, hiding the UserControl Load member. The item and the relative folder are set
	/// before RefreshDisplay and NormalizePath because both read GetBaseFolder. The saved pair is
	/// taken only after normalizing, so the normalized starting text counts as unchanged.
	/// </summary>
	internal new void Load(string usage, CopyItem selectedStorageObject, string fileRelativeFolder, string saveFileRelativePath, bool okToSave, bool autoSave, bool allowCreateFolder = true)
	{
		Cursor current = Cursor.Current;
		Cursor.Current = Cursors.WaitCursor;
		Usage = usage;
		SetSelectedItem(selectedStorageObject);
		relativeFolder = fileRelativeFolder;
		this.allowCreateFolder = allowCreateFolder;
		toolTip1.SetToolTip(manageDrivesButton, StringTable.ChooseTipPrefix() + Usage.ToLower() + StringTable.DriveTipSuffix());
		toolTip1.SetToolTip(folderTreeButton, StringTable.ChooseTipPrefix() + Usage.ToLower() + StringTable.GetString158());
		RefreshDisplay();
		textUpdating.SetBusy(true);
		folderTextBox.Text = saveFileRelativePath;
		textUpdating.SetBusy(false);
		NormalizePath();
		savedPathText = folderTextBox.Text;
		savedItem = SelectedItem;
		this.autoSave = autoSave;
		RevertOnLeave = okToSave;
		UpdateButtons();
		Cursor.Current = current;
	}

	internal void SetToolTipActive(bool active)
	{
		toolTip1.Active = active;
	}

	private void UpdateButtons()
	{
		manageDrivesButton.Enabled = allowCreateFolder;
	}

	/// <summary>
	/// Disposes the image it set before, then assigns a new one from FileStorageResources; with no
	/// item, the tooltip text passed is null.
	/// </summary>
	private void UpdateDriveIcon()
	{
		gearImageLabel.Image?.Dispose();
		gearImageLabel.Image = FileStorageResources.Instance.GetIcon(SelectedItem);
		toolTip1.SetToolTip(gearImageLabel, SelectedItem?.ToolTip());
	}

	/// <summary>
	/// The drive line shows the base folder when the item has a full path, and otherwise the
	/// no-drive prefix plus the relative folder with backslashes trimmed from both ends. If
	/// Refresh(false) fails, a not-available note goes into the tooltip and the name label takes
	/// the configured unavailable color. Example of the last two lines: text box Right 341 and name
	/// label width 76 put the label at Left 265, so a drive label at Left 37 gets width 265 − 37 −
	/// 2 = 226.
	/// </summary>
	internal void RefreshDisplay()
	{
		string text = string.Empty;
		UpdateDriveIcon();
		driveNameLabel.BackColor = SystemColors.GradientInactiveCaption;
		string text2 = StringTable.DriveToolTip();
		if (SelectedItem != null)
		{
			if (!TextHelper.IsNullOrEmpty(SelectedItem.FullPath()))
			{
				text = System.IO.Path.Combine(SelectedItem.FullPath(), relativeFolder);
				if (!SelectedItem.Refresh(false))
				{
					text2 = text2 + Environment.NewLine + StringTable.DriveNamePrefix() + SelectedItem.DisplayName() + StringTable.NotAvailableSuffix();
					driveNameLabel.BackColor = CopyScheduler.Config.DriveUnavailableColor.Value;
				}
			}
			else
			{
				text = StringTable.NoDrivePrefix() + relativeFolder.Trim('\\');
			}
			driveNameLabel.Text = SelectedItem.DisplayName();
		}
		else
		{
			text = StringTable.NoDrivePrefix() + relativeFolder.Trim('\\');
			driveNameLabel.Text = string.Empty;
		}
		driveNameLabel.Visible = SelectedItem != null;
		toolTip1.SetToolTip(driveNameLabel, text2);
		driveLabel.Text = text;
		string text3 = string.Empty;
		// Only a nested child item with a nonzero ParentIndex gets a drive-label tooltip; in every
		// other case the tooltip is empty.
		if (SelectedItem is ChildCopyItem obj && obj.IsNested && obj.ParentIndex != 0)
		{
			text3 = StringTable.ChildDriveTipPrefix() + obj.DisplayName() + StringTable.ChildDriveTipSuffix();
		}
		toolTip1.SetToolTip(driveLabel, text3);
		toolTip1.SetToolTip(folderTextBox, TextHelper.IsNullOrEmpty(GetBaseFolder()) ? string.Empty : (StringTable.FullPathTipPrefix() + GetBaseFolder()));
		driveNameLabel.Left = folderTextBox.Right - driveNameLabel.Width;
		driveLabel.Width = driveNameLabel.Left - driveLabel.Left - 2;
	}

	/// <summary>
	/// Absolute text is cleared after a new item is picked, because ValidatePath rejects absolute
	/// text while an item is selected. RefreshDisplay runs even when the dialog is cancelled.
	/// </summary>
	private void manageDrivesButton_Click(object sender, EventArgs e)
	{
		ManageDrivesDialog manageDrivesDialog = new ManageDrivesDialog();
		manageDrivesDialog.SetPickMode(true);
		manageDrivesDialog.SetSelectedItem(SelectedItem);
		if (manageDrivesDialog.ShowDialog(this) == DialogResult.OK && manageDrivesDialog.GetSelectedItem() != null)
		{
			SetSelectedItem(manageDrivesDialog.GetSelectedItem());
			if (Utilities.IsAbsolutePath(GetPathText()))
			{
				SetPathText(string.Empty);
			}
			OnChanged();
		}
		RefreshDisplay();
	}

	/// <summary>
	/// Example: box top at screen Y 700 and height 20, with a 300-tall dialog and a working area
	/// 900 high. The dialog would start at 720 and end at 1020, past 900, so it moves to Y 400 and
	/// ends at the box's top edge.
	/// </summary>
	private Point GetDialogLocation(Size dialogSize)
	{
		Point location = folderTextBox.Parent.PointToScreen(folderTextBox.Location);
		location.Y += folderTextBox.Height;
		if (location.Y + dialogSize.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
		{
			location.Y -= dialogSize.Height + folderTextBox.Height;
		}
		return location;
	}

	/// <summary>
	/// With an item, the picker opens only after ConfirmFolderExists and IsPathAvailable succeed,
	/// and the chosen path is stored relative to the base folder. Without an item, the standard
	/// folder browser stores an absolute path.
	/// </summary>
	private void folderTreeButton_Click(object sender, EventArgs e)
	{
		if (SelectedItem != null)
		{
			if (ConfirmFolderExists() && Utilities.IsPathAvailable(GetBaseFolder(), 5000))
			{
				SelectSubfolderDialog selectSubfolderDialog = new SelectSubfolderDialog();
				Cursor current = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				selectSubfolderDialog.OpenFor(GetBaseFolder(), GetPathText(), Usage);
				Cursor.Current = current;
				selectSubfolderDialog.Location = GetDialogLocation(selectSubfolderDialog.Size);
				if (selectSubfolderDialog.ShowDialog(FindForm()) == DialogResult.OK)
				{
					string text = selectSubfolderDialog.SelectedPath();
					// The picked folder must lie under the base folder; the prefix plus any
					// leading separator is cut to keep the path relative.
					if (text.StartsWith(GetBaseFolder(), ignoreCase: true, System.Globalization.CultureInfo.CurrentCulture))
					{
						// Assigned directly rather than through SetPathText, so TextChanged marks
						// the control modified.
						folderTextBox.Text = text.Substring(GetBaseFolder().Length).TrimStart(System.IO.Path.DirectorySeparatorChar);
					}
					else
					{
						ShowError(StringTable.NotInFolderPrefix() + GetBaseFolder() + StringTable.GetString158());
					}
				}
			}
			else
			{
				ShowError(Usage + StringTable.FolderNotAvailableSuffix());
			}
		}
		else
		{
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog
			{
				SelectedPath = folderTextBox.Text,
				Description = StringTable.BrowseDescriptionPrefix() + Usage.ToLower() + StringTable.BrowseDescriptionSuffix(),
				ShowNewFolderButton = true
			};
			if (folderBrowserDialog.ShowDialog(FindForm()) == DialogResult.OK)
			{
				// Assigned directly, so this also raises MarkModified through TextChanged.
				folderTextBox.Text = folderBrowserDialog.SelectedPath;
			}
		}
	}

	/// <summary>
	/// Loops until Refresh succeeds or the user declines a retry. The first attempt passes false
	/// and every retry passes true.
	/// </summary>
	internal bool ConfirmFolderExists()
	{
		if (SelectedItem == null)
		{
			return false;
		}
		for (bool showElevationMessage = false; !SelectedItem.Refresh(showElevationMessage); showElevationMessage = true)
		{
			if (!DialogHelper.AskToRetry(this, StringTable.DriveUnavailableTitle(), StringTable.DriveNamePrefix() + SelectedItem.DisplayName() + StringTable.DriveUnavailableSuffix()))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Strips, in order of preference: a leading base folder with its backslashes, the StringTable
	/// relative prefix, or, when there is no item and no relative folder, the root of an absolute
	/// path. It then trims whitespace and trailing backslashes. Example: base D:\Data and text
	/// "D:\Data\Logs\ " become "Logs". MarkModified runs once, and only if the final text differs
	/// from the starting text.
	/// </summary>
	private void NormalizePath()
	{
		string text = folderTextBox.Text;
		textUpdating.SetBusy(true);
		string text2 = GetBaseFolder();
		if (!TextHelper.IsNullOrEmpty(text2) && TextHelper.StartsWith(folderTextBox.Text, true, text2))
		{
			folderTextBox.Text = folderTextBox.Text.Substring(text2.Length).TrimStart('\\');
		}
		else if (folderTextBox.Text.StartsWith(StringTable.RelativePathPrefix()))
		{
			folderTextBox.Text = folderTextBox.Text.Substring(StringTable.RelativePathPrefix().Length);
		}
		else if (SelectedItem == null && TextHelper.IsNullOrEmpty(relativeFolder) && Utilities.IsAbsolutePath(folderTextBox.Text))
		{
			string text3 = Utilities.GetRootPath(folderTextBox.Text);
			// Choosing an item through SetSelectedItem also turns directory autocomplete off.
			SetSelectedItem(CopyScheduler.CopyRegistry.OpenEntry(text3, true));
			if (SelectedItem != null)
			{
				if (folderTextBox.Text.StartsWith(text3))
				{
					folderTextBox.Text = folderTextBox.Text.Substring(text3.Length).TrimStart('\\');
				}
				RefreshDisplay();
			}
		}
		string text4 = folderTextBox.Text.Trim().TrimEnd('\\');
		if (text4 != folderTextBox.Text)
		{
			folderTextBox.Text = text4;
		}
		if (text != folderTextBox.Text)
		{
			MarkModified();
		}
		textUpdating.SetBusy(false);
	}

	private void ShowError(string errorMessage)
	{
		DialogHelper.ShowMessage(this, errorMessage, null, StringTable.GetString10(), false);
		folderTextBox.Select();
	}

	/// <summary>
	/// Returns true only for an acceptable path; each rejection shows an error, which reselects the
	/// text box. Normalizing first means every check sees the cleaned text. Empty text passes the
	/// first check only when an item is selected and folder creation is allowed, and then goes on
	/// to the remaining checks.
	/// </summary>
	internal bool ValidatePath()
	{
		bool result = false;
		NormalizePath();
		folderTextBox.SelectionStart = folderTextBox.SelectionLength = 0;
		string text = GetPathText();
		if (TextHelper.IsNullOrWhiteSpace(text))
		{
			if (SelectedItem == null || !allowCreateFolder)
			{
				ShowError(StringTable.EnterFolderPrefix() + Usage.ToLower() + StringTable.GetString158());
				return result;
			}
		}
		// An unchanged item and text pair is accepted at once, skipping the existence and folder
		// checks.
		if (savedPathText == GetPathText() && savedItem == SelectedItem)
		{
			result = true;
		}
		else if (SelectedItem != null && Utilities.IsAbsolutePath(text))
		{
			ShowError(text + StringTable.AbsolutePathSuffix());
		}
		else if (!Utilities.IsValidPath(text))
		{
			ShowError(text + StringTable.InvalidPathSuffix());
		}
		else if (text.Contains(StringTable.ForbiddenPathPart()))
		{
			ShowError(Usage + StringTable.ForbiddenPathPartSuffix());
		}
		else if (SelectedItem != null && SelectedItem.Refresh(false) && autoSave && !System.IO.Directory.Exists(GetFullPath()))
		{
			ShowError(Usage + StringTable.FolderNotAvailableSuffix());
		}
		else if (!TextHelper.IsNullOrEmpty(GetFullPath()) && !Utilities.IsValidFolder(GetFullPath()))
		{
			ShowError(Usage + StringTable.FolderNotUsableSuffix());
		}
		else if (SelectedItem != null)
		{
			if (Utilities.IsAbsolutePath(folderTextBox.Text))
			{
				ShowError(StringTable.PathQuotePrefix() + folderTextBox.Text + StringTable.PathQuoteSuffix() + Environment.NewLine + StringTable.RelativeToPrefix() + GetBaseFolder() + StringTable.RelativeToSuffix());
			}
			else
			{
				result = true;
			}
		}
		else if (!Utilities.IsAbsolutePath(folderTextBox.Text))
		{
			ShowError(StringTable.PathQuotePrefix() + folderTextBox.Text + StringTable.PathQuoteSuffix());
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Validation may show dialogs and rewrite the text, so leaveGuard keeps this handler from
	/// running again inside itself.
	/// </summary>
	private void folderTextBox_Leave(object sender, EventArgs e)
	{
		if (!leaveGuard.IsBusy() && RevertOnLeave)
		{
			leaveGuard.SetBusy(true);
			if (!ValidatePath())
			{
				SetSelectedItem(savedItem);
				folderTextBox.Text = savedPathText;
				RefreshDisplay();
			}
			leaveGuard.SetBusy(false);
		}
	}

	/// <summary>
	/// Every item change goes through here so that autocomplete follows the item.
	/// </summary>
	private void SetSelectedItem(CopyItem storageObject)
	{
		SelectedItem = storageObject;
		UpdateAutoComplete();
	}

	/// <summary>
	/// Changed is private, so subscribers attach only through this method and RemoveChanged.
	/// </summary>
	internal void AddChanged(EventHandler<EventArgs> value)
	{
		Changed += value;
	}

	internal void RemoveChanged(EventHandler<EventArgs> value)
	{
		Changed -= value;
	}

	private void OnChanged()
	{
		Changed?.Invoke(this, new EventArgs());
	}

	private void folderTextBox_TextChanged(object sender, EventArgs e)
	{
		if (!textUpdating.IsBusy())
		{
			MarkModified();
		}
	}

	private void MarkModified()
	{
		Modified = true;
		OnChanged();
	}

	/// <summary>
	/// Directory autocomplete is on only when no item is selected, when the text is an absolute
	/// path. With an item the text is relative, so autocomplete stays off.
	/// </summary>
	private void UpdateAutoComplete()
	{
		leaveGuard.SetBusy(true);
		folderTextBox.AutoCompleteMode = AutoCompleteMode.None;
		folderTextBox.AutoCompleteSource = AutoCompleteSource.None;
		if (SelectedItem == null)
		{
			folderTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			folderTextBox.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
		}
		leaveGuard.SetBusy(false);
	}

	/// <summary>
	/// Changed is raised and the display redrawn only when EditStorage reports an edit.
	/// </summary>
	private void driveNameLabel_DoubleClick(object sender, EventArgs e)
	{
		if (MainForm.EditStorage(this, SelectedItem))
		{
			OnChanged();
			RefreshDisplay();
		}
	}
}
