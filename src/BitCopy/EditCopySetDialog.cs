/*
 * Edits one copy set in place: its name, enabled flag, source and target folders, how its filter
 * combines with the parent's, the filter type and expression, and whether subdirectories are
 * included. OnLoad copies the set into the controls and subscribes to the folder controls and the
 * filter tester; OkButton_Click first validates everything, then commits in a second pass. Named
 * filter expressions live as files in the export root, cached in filterEntries under lower-case
 * keys and listed in filterComboBox, with modifiedLabel marking unsaved edits. A right-hand panel
 * runs the tester off the UI thread and builds expressions from words, dates and age offsets;
 * OnClosed unsubscribes and aborts the tester.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Binding;
using App.Tree;
using Localization;
using Support;
using ErrorEventArgs = Support.ErrorEventArgs;

namespace BitCopy
{
    public class EditCopySetDialog : BaseForm
    {
        #region Private Fields

        /// <summary>
        /// The copy set being edited; the caller must set it before the form loads, since OnLoad
        /// dereferences it without a check. It is changed directly, and OnLoad itself may assign
        /// TargetPath, so the object can change even when the dialog is cancelled.
        /// </summary>
        internal CopySet EditedCopySet;
        /// <summary>
        /// Set by the caller when the set is being added from its parent. It picks the title and
        /// label text, skips path resolution and target defaulting in OnLoad, is passed negated to
        /// both folder controls, lets the source path drive an untouched target, and makes
        /// ValidateUniqueSource reject even a match with the set itself.
        /// </summary>
        internal bool IsFromParent;

        /// <summary>
        /// Runs filter tests; its handlers below route their work through
        /// UiDispatcher.RunOnUiThread before touching any control.
        /// </summary>
        private readonly FilterTester tester = new FilterTester();
        /// <summary>
        /// Named filters keyed by lower-cased name, so lookups and duplicate checks ignore case
        /// while FilterEntry.Name keeps the original spelling for display. Rebuilt from scratch by
        /// each LoadFilterEntries call.
        /// </summary>
        private readonly Dictionary<string, FilterEntry> filterEntries = new Dictionary<string, FilterEntry>();
        private const string noneEntry = "<New Filter>";
        /// <summary>
        /// Held while code changes the combo box selection itself, so
        /// FilterComboBox_SelectedIndexChanged does not replace the text box contents with the
        /// saved expression.
        /// </summary>
        private readonly BusyFlag filterSelectionBusy = new BusyFlag();
        /// <summary>
        /// Becomes true once a test has been started; until then the extra-columns button stays
        /// disabled and its click handler only shows a message.
        /// </summary>
        private bool hasTested;
        /// <summary>
        /// Columns referenced by the last tested expression, as gathered by ColumnCollector;
        /// BuildDisplayedColumns copies it rather than changing it.
        /// </summary>
        private List<ColumnFilters.FilterColumn> testColumns = new List<ColumnFilters.FilterColumn>();
        /// <summary>
        /// Captured at test start as the opposite of the show-matches-only box, so changing the box
        /// afterwards does not change the displayed columns until the next test.
        /// </summary>
        private bool showMatchColumn;
        /// <summary>
        /// The last message built by SetStatusMessage, timestamp included; SetStatusText restores
        /// it when the grid reports blank status text.
        /// </summary>
        private string statusMessage = string.Empty;
        /// <summary>
        /// Non-null exactly while the help window opened from helpCheckBox is showing.
        /// </summary>
        private RichTextView helpView;
        /// <summary>
        /// Held around code that rewrites expressionTextBox, so ExpressionTextBox_TextChanged skips
        /// UpdateFilterState during that write.
        /// </summary>
        private readonly BusyFlag expressionUpdating = new BusyFlag();
        private const string regularExpressionHelpTitle = "Regular Expression Help";
        /// <summary>
        /// Columns the user picked in ExtraFilterColumnsDialog; appended after the tested columns
        /// when they are not already present.
        /// </summary>
        private List<ColumnFilters.FilterColumn> extraColumns = new List<ColumnFilters.FilterColumn>();
        /// <summary>
        /// Grid height saved when the test panel is maximized and put back when it is restored.
        /// </summary>
        private int prevHeight;

        /// <summary>
        /// Owns the tooltip, context menu and timer created with it in InitializeComponent; it
        /// stays null until InitializeComponent runs, which OnSizeChanged relies on.
        /// </summary>
        private IContainer components;
        private TextBox nameTextBox;
        private Label nameLabel;
        private Button cancelButton;
        private Button okButton;
        private CheckBox includeSubdirectoriesCheckBox;
        private Label includeNoteLabel;
        private GroupBox filterGroupBox;
        private RadioButton orFilterRadioButton;
        private RadioButton andFilterRadioButton;
        private RadioButton useFilterRadioButton;
        private RadioButton replaceFilterRadioButton;
        private RadioButton expressionRadioButton;
        private RadioButton noneRadioButton;
        private RadioButton allRadioButton;
        private Button showTestPanelButton;
        private TextBox expressionTextBox;
        private GroupBox parentFilterGroupBox;
        private Button testButton;
        private CheckBox ignoreCaseCheckBox;
        private ToolTip expressionTipToolTip;
        private Button clearExpressionButton;
        private CheckBox enabledCheckBox;
        private Panel leftPanel;
        private Panel rightPanel;
        private Splitter leftRightSplitter;
        private Label dateSeparatorLabel;
        private DateTimePicker toDatePicker;
        private DateTimePicker fromDatePicker;
        private Label dateLabel;
        private CheckBox minOffsetCheckBox;
        private CheckBox maxOffsetCheckBox;
        private ComboBox offsetUnitComboBox;
        private BetterNumericUpDown maxOffsetUpDown;
        private BetterNumericUpDown minOffsetUpDown;
        private CheckBox matchAllWordsCheckBox;
        private Label wordsLabel;
        private TextBox wordsTextBox;
        private GroupBox builderGroupBox;
        private Button buildExpressionButton;
        private Splitter statusSplitter;
        private TextBox statusTextBox;
        private Button stopButton;
        private CheckBox helpCheckBox;
        private CheckBox showMatchesOnlyCheckBox;
        private Timer statusTimer;
        private Panel testPanel;
        private FileStorageFolderControl targetFolderControl;
        private FileStorageFolderControl sourceFolderControl;
        private MenuButtonControl expressionHelpMenuButton;
        private MenuButtonControl filterMenuButton;
        private Button insertButton;
        private Label filterLabel;
        private Label modifiedLabel;
        private ComboBox filterComboBox;
        private ContextMenuStrip insertContextMenuStrip;
        private ToolStripMenuItem insertColumnMenuItem;
        private ToolStripMenuItem nameColumnMenuItem;
        private ToolStripMenuItem pathColumnMenuItem;
        private ToolStripMenuItem extensionColumnMenuItem;
        private ToolStripMenuItem modifiedColumnMenuItem;
        private ToolStripMenuItem ageColumnMenuItem;
        private ToolStripMenuItem insertOperatorMenuItem;
        private ToolStripMenuItem equalMenuItem;
        private ToolStripMenuItem notEqualMenuItem;
        private ToolStripMenuItem lessThanMenuItem;
        private ToolStripMenuItem greaterThanMenuItem;
        private ToolStripMenuItem containsMenuItem;
        private ToolStripMenuItem startsWithMenuItem;
        private ToolStripMenuItem endsWithMenuItem;
        private ToolStripMenuItem matchesMenuItem;
        private ToolStripMenuItem insertKeywordMenuItem;
        private ToolStripMenuItem logicalMenuItem;
        private ToolStripMenuItem textFunctionsMenuItem;
        private ToolStripMenuItem lowerCaseMenuItem;
        private ToolStripMenuItem upperCaseMenuItem;
        private ToolStripMenuItem lengthMenuItem;
        private ToolStripMenuItem dateFunctionsMenuItem;
        private ToolStripMenuItem todayMenuItem;
        private ToolStripMenuItem yesterdayMenuItem;
        private ToolStripMenuItem weekMenuItem;
        private ToolStripMenuItem monthMenuItem;
        private ToolStripMenuItem sizeUnitsMenuItem;
        private ToolStripMenuItem kilobyteMenuItem;
        private ToolStripMenuItem megabyteMenuItem;
        private OpenFileDialog openFilterDialog;
        private SaveFileDialog saveFilterDialog;
        private Button resetBuilderButton;
        private ToolStripMenuItem gigabyteMenuItem;
        private ToolStripMenuItem attributesColumnMenuItem;
        private ToolStripMenuItem folderColumnMenuItem;
        private ToolStripMenuItem createdColumnMenuItem;
        private ToolStripMenuItem accessedColumnMenuItem;
        private FilterExpressionGridView expressionGridView;
        private Button expressionExtraColumnsButton;
        private Label reminderWarningLabel;
        private MaximizeButtonControl maximizeButton;
        private ToolStripMenuItem sizeColumnMenuItem;

        #endregion

        #region Construction

        /// <summary>
        /// Builds the controls only; all state is read from EditedCopySet later, in OnLoad.
        /// </summary>
        public EditCopySetDialog()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// True when the edited set has a parent. It makes the name read-only, enables the four
        /// parent-filter radio buttons, skips name validation and keeps StoreFolders away from the
        /// root's storage items.
        /// </summary>
        internal bool IsChildCopySet
        {
            get { return EditedCopySet != null && EditedCopySet.Parent != null; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies EditedCopySet into the controls and wires up event handlers. The order matters:
        /// paths are resolved and the target defaulted before the folder controls load them, and
        /// ApplyGridPolicy fills the filter list before UpdateControls reads the radio buttons.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            string copySetName = EditedCopySet.DisplayPath;
            // Four title variants: from the parent with an absolute set gets no name; from the
            // parent otherwise, or not from the parent with either kind of set, appends the
            // display path after a kind-specific string.
            Text = StringTable.GetString455() + (IsFromParent
                ? EditedCopySet is AbsoluteCopySet
                    ? StringTable.GetString2091()
                    : StringTable.GetString2090() + copySetName
                : EditedCopySet is AbsoluteCopySet ? StringTable.GetString2089() + copySetName : StringTable.GetString2088() + copySetName);
            enabledCheckBox.Checked = EditedCopySet.Enabled;
            // Only a non-absolute set opened from its parent gets the alternative name label.
            nameLabel.Text = IsFromParent && !(EditedCopySet is AbsoluteCopySet) ? StringTable.GetString2093() : StringTable.GetString2092();
            nameTextBox.Text = copySetName;
            nameTextBox.SelectionStart = 0;
            // Child sets show the name but cannot change it; ValidateName also skips them.
            nameTextBox.ReadOnly = IsChildCopySet;

            if (!IsFromParent)
            {
                // Passing false here is left as it stands; the call resolves the root's path only
                // when the dialog was not opened from the parent.
                CopyScheduler.CopyRegistry.ResolveCopySetPath(EditedCopySet.Root, false);
            }

            // A relative set opened directly with a blank target starts with its target equal to
            // its source path.
            if (!IsFromParent && EditedCopySet is RelativeCopySet && TextHelper.IsNullOrWhiteSpace(EditedCopySet.TargetPath))
            {
                EditedCopySet.TargetPath = EditedCopySet.SourcePath;
            }

            var isAbsoluteCopySet = EditedCopySet is AbsoluteCopySet;
            // Absolute sets have no parent base path, so an empty base is passed and Parent is
            // read only for non-absolute sets. The !IsFromParent and isAbsoluteCopySet flags are
            // passed through as they stand.
            sourceFolderControl.Load(StringTable.GetString497(), EditedCopySet.Root.GetSourceItem(),
                isAbsoluteCopySet ? string.Empty : EditedCopySet.Parent.SourceDirectoryPath,
                EditedCopySet.SourcePath, !IsFromParent, true, isAbsoluteCopySet);
            // The change handler is attached only after the control holds its initial path.
            sourceFolderControl.AddChanged(SourceFolderControl_Changed);

            targetFolderControl.Load(StringTable.GetString898(), EditedCopySet.Root.GetTargetItem(),
                isAbsoluteCopySet ? string.Empty : EditedCopySet.Parent.TargetDirectoryPath,
                EditedCopySet.TargetPath, !IsFromParent, false, isAbsoluteCopySet);
            targetFolderControl.AddChanged(TargetFolderControl_Changed);

            // Maps the stored usage onto one radio button; a value matching none of the four
            // leaves them all unchecked.
            if (IsChildCopySet)
            {
                if (EditedCopySet.FilterUsage == CopySet.FileFilterUsage.ReplaceParent)
                {
                    replaceFilterRadioButton.Checked = true;
                }
                else if (EditedCopySet.FilterUsage == CopySet.FileFilterUsage.UseParent)
                {
                    useFilterRadioButton.Checked = true;
                }
                else if (EditedCopySet.FilterUsage == CopySet.FileFilterUsage.AndParent)
                {
                    andFilterRadioButton.Checked = true;
                }
                else if (EditedCopySet.FilterUsage == CopySet.FileFilterUsage.OrParent)
                {
                    orFilterRadioButton.Checked = true;
                }
            }
            else
            {
                // A root set has no parent filter to combine with, so the four usage options are
                // disabled; UpdateControls keeps them disabled for the same reason.
                orFilterRadioButton.Enabled = andFilterRadioButton.Enabled = replaceFilterRadioButton.Enabled = useFilterRadioButton.Enabled = false;
            }

            // A filter type other than these three leaves all three type buttons unchecked, and
            // OkButton_Click then keeps the stored type.
            if (EditedCopySet.Filter.Type == FileFilter.FilterType.All)
            {
                allRadioButton.Checked = true;
            }
            else if (EditedCopySet.Filter.Type == FileFilter.FilterType.None)
            {
                noneRadioButton.Checked = true;
            }
            else if (EditedCopySet.Filter.Type == FileFilter.FilterType.Expression)
            {
                expressionRadioButton.Checked = true;
            }

            ignoreCaseCheckBox.Checked = EditedCopySet.Filter.IgnoreCase;
            expressionTextBox.Text = EditedCopySet.Filter.Expression;
            includeSubdirectoriesCheckBox.Checked = EditedCopySet.IncludeSubdirectories;
            // The offset controls start cleared at every load; the other builder controls keep
            // whatever they last held.
            ResetOffsetControls();
            expressionGridView.ClearRows();
            // The grid's status text and every tester event are subscribed here and removed again
            // in OnClosed.
            expressionGridView.AddStatusChangedHandler(ExpressionGridView_StatusChanged);
            tester.AddStateChanged(Tester_StateChanged);
            tester.AddFinished(Tester_Finished);
            tester.AddInfo(Tester_Info);
            tester.AddError(Tester_Error);
            tester.AddResult(Tester_Result);
            maximizeButton.SetToolTips(StringTable.GetString2094(), StringTable.GetString2095());
            // Applies tooltip settings and loads the filter list and menus before UpdateControls
            // computes which controls are enabled.
            ApplyGridPolicy();
            UpdateControls();
            // Starts with only the left panel visible and fixes the minimum window size for that
            // layout.
            EnableSubpanel(false);
            UpdateReminderWarning();

            // Center above main form.
            if (Owner != null)
            {
                // Centres on the owner: for an owner from 100 to 900 and a width of 488, Left
                // becomes 500 - 244 = 256; Top follows the same rule.
                Left = (Owner.Left + Owner.Right) / 2 - Width / 2;
                Top = (Owner.Top + Owner.Bottom) / 2 - Height / 2;
            }

            // Puts focus on the source folder whenever the name box cannot or need not be edited
            // first.
            if (IsFromParent || IsChildCopySet)
            {
                sourceFolderControl.Select();
            }
        }

        /// <summary>
        /// Shows a warning when the root copy set has reminders and one of them will run. nextRun
        /// stays DateTime.MaxValue unless reminders are enabled, and the label appears only when
        /// TimeHelper.HasValue accepts the earliest run found.
        /// </summary>
        private void UpdateReminderWarning()
        {
            var nextRun = DateTime.MaxValue;
            var reminders = new ReminderNode(EditedCopySet.Root);
            if (reminders.IsEnabled())
            {
                nextRun = ScheduledCopyJob.GetEarliestNextRun(reminders.GetReminders(), DateTime.Now);
            }

            if (TimeHelper.HasValue(nextRun))
            {
                reminderWarningLabel.Visible = true;
                reminderWarningLabel.Text = StringTable.GetString2060() + TimeHelper.ToLongText(nextRun) + StringTable.GetString2061();
            }
            else
            {
                reminderWarningLabel.Visible = false;
            }
        }

        /// <summary>
        /// A blank grid status falls back to the stored status message inside SetStatusText.
        /// </summary>
        private void ExpressionGridView_StatusChanged(object sender, BetterGridView.StatusMessage e)
        {
            SetStatusText(e.Text);
        }

        /// <summary>
        /// While a child is added from its parent and the user has not touched the target, the
        /// target path text follows the source text. When both controls point at the same storage
        /// item, the other one is refreshed so it shows the change.
        /// </summary>
        private void SourceFolderControl_Changed(object sender, EventArgs e)
        {
            if (IsFromParent && !targetFolderControl.Modified && IsChildCopySet)
            {
                targetFolderControl.SetPathText(sourceFolderControl.GetPathText());
            }
            if (sourceFolderControl.SelectedItem != null && targetFolderControl.SelectedItem == sourceFolderControl.SelectedItem)
            {
                targetFolderControl.RefreshDisplay();
            }
        }

        /// <summary>
        /// Mirror of the source handler: refreshes the source display when both controls share the
        /// selected storage item.
        /// </summary>
        private void TargetFolderControl_Changed(object sender, EventArgs e)
        {
            if (sourceFolderControl.SelectedItem != null && targetFolderControl.SelectedItem == sourceFolderControl.SelectedItem)
            {
                sourceFolderControl.RefreshDisplay();
            }
        }

        /// <summary>
        /// Results come from the tester, so display is marshalled to the UI thread.
        /// </summary>
        private void Tester_Result(object sender, ValueEventArgs2 e)
        {
            UiDispatcher.RunOnUiThread(this, () => ShowResults(e.Payload));
        }

        private void Tester_Error(object sender, ErrorEventArgs e)
        {
        }

        /// <summary>
        /// Info messages become timestamped status lines on the UI thread.
        /// </summary>
        private void Tester_Info(object sender, InfoEventArgs e)
        {
            UiDispatcher.RunOnUiThread(this, () => ShowInfo(e));
        }

        private void ShowInfo(InfoEventArgs e)
        {
            SetStatusMessage(e.Message, true);
        }

        /// <summary>
        /// The finished event is handled on the UI thread, where the progress timer is stopped and
        /// controls re-enabled.
        /// </summary>
        private void Tester_Finished(object sender, EventArgs e)
        {
            UiDispatcher.RunOnUiThread(this, () => StopTesting());
        }

        /// <summary>
        /// Stops progress polling, returns the controls to their idle state and signals the end of
        /// a test with a warning beep.
        /// </summary>
        private void StopTesting()
        {
            statusTimer.Stop();
            UpdateControls();
            CopyScheduler.BeepWarning();
        }

        /// <summary>
        /// Any tester state change re-runs UpdateControls on the UI thread so Stop and the editing
        /// controls follow IsRunning.
        /// </summary>
        private void Tester_StateChanged(object sender, EventArgs e)
        {
            UiDispatcher.RunOnUiThread(this, () => UpdateControls());
        }

        /// <summary>
        /// Keeps the right panel at its minimum width and the status box at no more than a fifth of
        /// the client height. With a client width of 900, a right minimum of 400 and a splitter of
        /// 6, the left panel is capped at 494; with a client height of 554 the status box is capped
        /// at 110.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Size changes can arrive before InitializeComponent has created the panels, and
            // components is still null then.
            if (components != null)
            {
                if (rightPanel.Visible)
                {
                    int maximumLeftWidth = ClientSize.Width - rightPanel.MinimumSize.Width - leftRightSplitter.Width;
                    if (leftPanel.Width > maximumLeftWidth)
                    {
                        leftPanel.Width = maximumLeftWidth;
                    }
                }

                if (statusTextBox.Height > ClientSize.Height / 5)
                {
                    statusTextBox.Height = ClientSize.Height / 5;
                }
            }

            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Undoes every subscription made in OnLoad and aborts a running test, so no tester
        /// callback reaches the closed form.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            sourceFolderControl.RemoveChanged(SourceFolderControl_Changed);

            targetFolderControl.RemoveChanged(TargetFolderControl_Changed);

            expressionGridView.RemoveStatusChangedHandler(ExpressionGridView_StatusChanged);

            expressionGridView.ClearResults();

            tester.Abort();

            tester.RemoveStateChanged(Tester_StateChanged);

            tester.RemoveFinished(Tester_Finished);

            tester.RemoveInfo(Tester_Info);

            tester.RemoveError(Tester_Error);

            tester.RemoveResult(Tester_Result);

            base.OnClosed(e);
        }

        /// <summary>
        /// Clears both offset limits and selects the second unit, the same unit
        /// ResetBuilderButton_Click restores.
        /// </summary>
        private void ResetOffsetControls()
        {
            maxOffsetCheckBox.Checked = false;
            minOffsetCheckBox.Checked = false;
            minOffsetUpDown.Value = 0;
            minOffsetUpDown.Enabled = false;
            maxOffsetUpDown.Value = 0;
            maxOffsetUpDown.Enabled = false;
            offsetUnitComboBox.SelectedIndex = 1;
        }

        /// <summary>
        /// Shows or hides the test panel and recomputes the window's minimum size. Because a
        /// minimum size is an outer window size, the code clears MinimumSize, sets the client area
        /// to the smallest allowed layout, reads the resulting outer Width, then sets the real
        /// client size and uses the measured width as the new minimum.
        /// </summary>
        private void EnableSubpanel(bool showLargeDialog)
        {
            SuspendLayout();
            int smallWidth;
            int largeWidth;
            if (showLargeDialog)
            {
                // Before the right panel becomes visible, this sums the current widths of the
                // three parts; largeWidth sums the minimums, for example 482 + 6 + 400 = 888.
                smallWidth = leftPanel.Width + leftRightSplitter.Width + rightPanel.Width;
                largeWidth = leftPanel.MinimumSize.Width + leftRightSplitter.Width + rightPanel.MinimumSize.Width;
                rightPanel.Visible = leftRightSplitter.Visible = showLargeDialog;
                MinimumSize = new Size(0, 0);
                // Measures the outer width for the minimum layout before restoring the wider
                // client area.
                SetClientSizeCore(largeWidth, leftPanel.Height);
                int minimumWidth = Width;
                SetClientSizeCore(smallWidth, leftPanel.Height);
                MinimumSize = new Size(minimumWidth, leftPanel.Height);
                // The left panel docks left, and BringToFront puts the fill-docked right panel
                // last in layout order so it takes the remaining space.
                leftPanel.Dock = DockStyle.Left;
                rightPanel.BringToFront();
            }
            else
            {
                int currentLeftWidth = leftPanel.Width;
                int currentLeftMinimumWidth = leftPanel.MinimumSize.Width;
                rightPanel.Visible = leftRightSplitter.Visible = showLargeDialog;
                MinimumSize = new Size(0, 0);
                // When collapsing, the minimum becomes the outer width for the left panel's own
                // minimum (482 in the designer), and the client keeps the current left width.
                SetClientSizeCore(currentLeftMinimumWidth, leftPanel.Height);
                int currentLargeWidth = Width;
                SetClientSizeCore(currentLeftWidth, leftPanel.Height);
                MinimumSize = new Size(currentLargeWidth, leftPanel.Height);
                // With the right panel hidden, the left panel fills the whole client area.
                leftPanel.Dock = DockStyle.Fill;
            }
            ResumeLayout();
        }

        /// <summary>
        /// Applies the ShowTrayNotifications setting to every tooltip, then reloads the filter
        /// files, refills the list with the first entry selected, rebuilds both menus and refreshes
        /// the modified state. Internal, so it can be re-run while the dialog is open.
        /// </summary>
        internal void ApplyGridPolicy()
        {
            bool status = CopyScheduler.Config.ShowTrayNotifications;
            expressionTipToolTip.Active = expressionGridView.ShowCellToolTips = status;
            maximizeButton.SetToolTipActive(status);
            sourceFolderControl.SetToolTipActive(status);
            targetFolderControl.SetToolTipActive(status);
            LoadFilterEntries();
            FillFilterList(true);
            BuildFilterMenu();
            BuildExpressionHelpMenu();
            UpdateFilterState();
        }

        /// <summary>
        /// Uses the open dialog only to pick a name: the file must lie directly in the export root,
        /// and the filter is then loaded by reloading every entry and selecting the name.
        /// </summary>
        private void OpenFilter_Click(object sender, EventArgs e)
        {
            openFilterDialog.Filter = StringTable.GetString2096() + "|*" + StringTable.GetString2097();
            openFilterDialog.FileName = StringTable.GetString10();
            openFilterDialog.InitialDirectory = CopyScheduler.GetExportRoot();
            openFilterDialog.DefaultExt = StringTable.GetString2097();
            openFilterDialog.RestoreDirectory = true;
            openFilterDialog.ValidateNames = true;
            openFilterDialog.Title = StringTable.GetString2098();
            if (openFilterDialog.ShowDialog() == DialogResult.OK)
            {
                string fullPath = openFilterDialog.FileName;
                if (!TextHelper.IsNullOrWhiteSpace(fullPath))
                {
                    // Files outside the export root are refused, since entries are read from that
                    // folder only.
                    if (!Utilities.PathEquals(Path.GetDirectoryName(fullPath), CopyScheduler.GetExportRoot()))
                    {
                        ShowMessage(StringTable.GetString2099() + CopyScheduler.GetExportRoot() + StringTable.GetString150(), null, MessageBoxIcon.Hand);
                        return;
                    }

                    // Replace removes every occurrence of the GetString2097 suffix, not only a
                    // trailing one.
                    string pathWithOutExtension = Path.GetFileName(fullPath).Replace(StringTable.GetString2097(), string.Empty);
                    LoadFilterEntries();
                    FillFilterList(true);
                    // Set without filterSelectionBusy, so the selection change handler copies the
                    // entry's saved text into the expression box.
                    filterComboBox.SelectedItem = pathWithOutExtension;
                    UpdateFilterState();
                }
            }
        }

        private void SaveFilter_Click(object sender, EventArgs e)
        {
            SaveFilter();
        }

        /// <summary>
        /// Overwrites the file of the selected filter with the trimmed expression and updates its
        /// cached text, so UpdateFilterState then sees no difference and hides the modified marker.
        /// </summary>
        private void SaveFilter()
        {
            string selectedName = (string)filterComboBox.SelectedItem;
            // Without a selected name there is no file to write, so a notice sound is all that
            // happens.
            if (TextHelper.IsNullOrWhiteSpace(selectedName))
            {
                CopyScheduler.BeepNotice(true);
                return;
            }

            string fileName = GetFilterFilePath(selectedName);
            string expression = expressionTextBox.Text.Trim();
            if (TextHelper.IsNullOrEmpty(expression))
            {
                ShowMessage(StringTable.GetString2100(), expressionTextBox, MessageBoxIcon.Hand);
                return;
            }

            // The trimmed text is written back under expressionUpdating so the change does not
            // trigger a state refresh before the save.
            expressionUpdating.SetBusy(true);
            expressionTextBox.Text = expression;
            expressionUpdating.SetBusy(false);
            try
            {
                File.WriteAllText(fileName, expression);
                // The cache is keyed by the lower-cased name, matching AddFilterEntry.
                filterEntries[selectedName.ToLower()].Text = expression;
                UpdateFilterState();
            }
            catch (Exception saveException)
            {
                ShowMessage(StringTable.GetString2101(), null, MessageBoxIcon.Hand);
                // Write failures are shown to the user and logged with the file name and the
                // exception message.
                CopyScheduler.WriteLog(StringTable.GetString2102() + fileName + StringTable.GetString1775() + saveException.Message + StringTable.GetString444());
            }
        }

        private void SaveFilterAs_Click(object sender, EventArgs e)
        {
            SaveFilterAs();
        }

        /// <summary>
        /// Saves the expression under a new name picked in a save dialog. The file must be in the
        /// export root; after writing, the list is reloaded and the new name selected under
        /// filterSelectionBusy so the text box keeps its current text.
        /// </summary>
        private void SaveFilterAs()
        {
            string expression = expressionTextBox.Text.Trim();
            if (TextHelper.IsNullOrWhiteSpace(expression))
            {
                ShowMessage(StringTable.GetString2103(), expressionTextBox, MessageBoxIcon.Hand);
                return;
            }

            saveFilterDialog.Title = StringTable.GetString2104();
            saveFilterDialog.InitialDirectory = CopyScheduler.GetExportRoot();
            saveFilterDialog.RestoreDirectory = true;
            saveFilterDialog.Filter = StringTable.GetString2105() + "|*" + StringTable.GetString2097();
            saveFilterDialog.FileName = StringTable.GetString10();
            saveFilterDialog.DefaultExt = StringTable.GetString2097();
            saveFilterDialog.AddExtension = true;
            saveFilterDialog.ValidateNames = true;
            if (saveFilterDialog.ShowDialog() == DialogResult.OK)
            {
                string fullPath = saveFilterDialog.FileName.Trim();
                if (!TextHelper.IsNullOrWhiteSpace(fullPath))
                {
                    if (!Utilities.PathEquals(Path.GetDirectoryName(fullPath), CopyScheduler.GetExportRoot()))
                    {
                        ShowMessage(StringTable.GetString2106() + CopyScheduler.GetExportRoot() + StringTable.GetString150(), null, MessageBoxIcon.Hand);
                        return;
                    }

                    // The filter name is the file name with the GetString2097 suffix removed, the
                    // same rule LoadFilterEntries uses, so the selection below finds the reloaded
                    // entry.
                    string filterName = Path.GetFileName(fullPath).Replace(StringTable.GetString2097(), string.Empty);
                    try
                    {
                        File.WriteAllText(fullPath, expression);
                        LoadFilterEntries();
                        FillFilterList(true);
                        filterSelectionBusy.RunWhileBusy(() => filterComboBox.SelectedItem = filterName);
                        UpdateFilterState();
                    }
                    catch (Exception saveException)
                    {
                        ShowMessage(StringTable.GetString2101(), null, MessageBoxIcon.Hand);
                        CopyScheduler.WriteLog(StringTable.GetString2102() + fullPath + StringTable.GetString1775() + saveException.Message + StringTable.GetString444());
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected filter's file after confirmation; built-in filters are refused. Any
        /// failure collects its message in result, shown once at the end.
        /// </summary>
        private void DeleteFilter_Click(object sender, EventArgs e)
        {
            string selectionBeforeOpen = filterComboBox.SelectedItem as string;
            string result = string.Empty;
            if (IsBuiltInFilter(selectionBeforeOpen))
            {
                result = StringTable.GetString2107();
            }
            else if (DialogHelper.Confirm(this, StringTable.GetString2108() + selectionBeforeOpen + StringTable.GetString1107()))
            {
                string fileName = GetFilterFilePath(selectionBeforeOpen);
                // The -1 argument is passed to Utilities.FileExists as it stands.
                if (!Utilities.FileExists(fileName, -1))
                {
                    result = StringTable.GetString2109() + fileName + StringTable.GetString2110();
                }
                else if (Utilities.DeleteFile(fileName, true))
                {
                    // After a delete the list is rebuilt with the placeholder selected and the
                    // expression box cleared.
                    LoadFilterEntries();
                    FillFilterList(true);
                    expressionTextBox.Text = string.Empty;
                }
                else
                {
                    result = StringTable.GetString2111();
                }
            }

            if (!TextHelper.IsNullOrEmpty(result))
            {
                ShowMessage(result, null, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Rejects a name containing a backslash, colon or angle bracket, or any character the
        /// platform lists as invalid in paths or file names. For example "a:b" fails on the colon;
        /// an empty name passes, so callers check for blanks first.
        /// </summary>
        private bool IsValidFileName(string name)
        {
            bool isValid = true;
            char[] invalidPathChars = Path.GetInvalidPathChars();
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            foreach (char character in name)
            {
                if (character == '\\' || character == ':' || character == '<' || character == '>' || invalidPathChars.Contains(character) || invalidFileNameChars.Contains(character))
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Builds the file path for a filter: export root, then the name with the GetString2097
        /// suffix added.
        /// </summary>
        private string GetFilterFilePath(string filterName)
        {
            return Path.Combine(CopyScheduler.GetExportRoot(), filterName + StringTable.GetString2097());
        }

        /// <summary>
        /// Renames a filter's file. When the selection shows unsaved edits the user must confirm
        /// first, because the new name is selected without filterSelectionBusy and its saved text
        /// then replaces the box contents.
        /// </summary>
        private void RenameFilter_Click(object sender, EventArgs e)
        {
            string selectedName = filterComboBox.SelectedItem as string;
            string result = string.Empty;
            if (IsBuiltInFilter(selectedName))
            {
                result = StringTable.GetString2112();
            }
            else if (!modifiedLabel.Visible || DialogHelper.Confirm(this, StringTable.GetString2113(), false))
            {
                RenameDialog renameDialog = new RenameDialog();
                renameDialog.Text = StringTable.GetString2114();
                renameDialog.NewName = selectedName;
                if (renameDialog.ShowDialog() == DialogResult.OK)
                {
                    string newName = renameDialog.EnteredName;
                    // Strips the suffix repeatedly, so a name entered with it twice is reduced to
                    // the bare name.
                    while (newName.ToLower().EndsWith(StringTable.GetString2097()))
                    {
                        newName = newName.Substring(0, newName.Length - StringTable.GetString2097().Length);
                    }

                    if (TextHelper.IsNullOrWhiteSpace(newName))
                    {
                        result = StringTable.GetString2115();
                    }
                    else if (newName == selectedName)
                    {
                        result = StringTable.GetString2116();
                    }
                    else if (filterEntries.ContainsKey(newName.ToLower()))
                    {
                        result = StringTable.GetString2117() + newName + StringTable.GetString2118();
                    }
                    else if (!IsValidFileName(newName))
                    {
                        result = StringTable.GetString2117() + newName + StringTable.GetString2119();
                    }
                    else
                    {
                        string oldPath = GetFilterFilePath(selectedName);
                        string newPath = GetFilterFilePath(newName);
                        // false is passed to Utilities.MoveFile as it stands; on success the list
                        // is reloaded and the new name selected.
                        if (Utilities.MoveFile(oldPath, newPath, false))
                        {
                            LoadFilterEntries();
                            FillFilterList(true);
                            filterComboBox.SelectedItem = newName;
                            UpdateFilterState();
                        }
                        else
                        {
                            result = StringTable.GetString2120();
                        }
                    }
                }
            }

            if (!TextHelper.IsNullOrEmpty(result))
            {
                ShowMessage(result, null, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Rebuilds the five filter-file commands. Their texts also serve as keys for
        /// SetItemEnabled in UpdateFilterState, so a changed label must change both places.
        /// </summary>
        private void BuildFilterMenu()
        {
            filterMenuButton.ClearItems();
            filterMenuButton.MenuButtonText = StringTable.GetString2121();
            AddFilterMenuItem(StringTable.GetString2122(), StringTable.GetString2123(), OpenFilter_Click);
            AddFilterMenuItem(StringTable.GetString2124(), StringTable.GetString2125(), SaveFilter_Click);
            AddFilterMenuItem(StringTable.GetString2126(), StringTable.GetString2127(), SaveFilterAs_Click);
            AddFilterMenuItem(StringTable.GetString1003(), StringTable.GetString2128(), DeleteFilter_Click);
            AddFilterMenuItem(StringTable.GetString2129(), StringTable.GetString2130(), RenameFilter_Click);
            // The menu button's tooltip is cleared when tooltips are turned off.
            filterMenuButton.SetToolTip(expressionTipToolTip, CopyScheduler.Config.ShowTrayNotifications ? expressionTipToolTip.GetToolTip(filterMenuButton) : string.Empty);
        }

        /// <summary>
        /// Item tooltips are blanked when the ShowTrayNotifications setting is off.
        /// </summary>
        private void AddFilterMenuItem(string text, string toolTip, EventHandler handler)
        {
            filterMenuButton.AddItem(text, CopyScheduler.Config.ShowTrayNotifications ? toolTip : string.Empty, handler);
        }

        /// <summary>
        /// Index 0 is the placeholder entry, followed by each cached filter's display name in
        /// dictionary order.
        /// </summary>
        private void FillFilterList(bool selectFirst = true)
        {
            filterComboBox.Items.Clear();
            filterComboBox.Items.Add(StringTable.GetString2131());
            foreach (string key in filterEntries.Keys)
            {
                filterComboBox.Items.Add(filterEntries[key].Name);
            }

            if (selectFirst)
            {
                // With selectFirst, the placeholder is selected under filterSelectionBusy, so the
                // expression box is not cleared.
                SelectFirstFilter();
                UpdateFilterState();
            }
        }

        private void SelectFirstFilter()
        {
            // Selecting index 0 under the busy flag leaves the expression box unchanged.
            filterSelectionBusy.RunWhileBusy(() => filterComboBox.SelectedIndex = 0);
        }

        /// <summary>
        /// Shows the modified marker when a real entry is selected and its saved text differs from
        /// the box text exactly, whitespace included. Save is enabled only for editable, modified
        /// filters; delete and rename for any editable one. With no selection nothing changes.
        /// </summary>
        private void UpdateFilterState()
        {
            if (filterComboBox.SelectedItem != null)
            {
                string key = ((string)filterComboBox.SelectedItem).ToLower();
                bool isModified = key != null && key != StringTable.GetString2131().ToLower() && filterEntries.ContainsKey(key) && filterEntries[key] != null && filterEntries[key].Text != expressionTextBox.Text;
                modifiedLabel.Visible = isModified;
                bool isEditable = !IsBuiltInFilter(key);
                filterMenuButton.SetItemEnabled(StringTable.GetString2124(), isEditable & isModified);
                filterMenuButton.SetItemEnabled(StringTable.GetString1003(), isEditable);
                filterMenuButton.SetItemEnabled(StringTable.GetString2129(), isEditable);
            }
        }

        /// <summary>
        /// Filter names starting with the GetString562 prefix count as built in and cannot be saved
        /// over, deleted or renamed here.
        /// </summary>
        private static bool IsBuiltInFilter(string filterName)
        {
            return filterName != null && filterName.StartsWith(StringTable.GetString562());
        }

        /// <summary>
        /// Adds an entry only when its lower-cased key is new, so the first name wins. Built-ins
        /// are added before files, so a file whose name matches one ignoring case is skipped and
        /// logged by the caller.
        /// </summary>
        private bool AddFilterEntry(string filterName, string expression)
        {
            bool added = false;
            string key = filterName.ToLower();
            if (!filterEntries.ContainsKey(key))
            {
                filterEntries.Add(key, new FilterEntry(filterName, expression));
                added = true;
            }
            return added;
        }

        /// <summary>
        /// Rebuilds the cache: built-in filters first, but only when Config.StartMinimized is set,
        /// then every file in the export root matching the suffix. A failing file is logged and
        /// skipped, and a failing folder listing is logged, leaving whatever entries were added.
        /// </summary>
        private void LoadFilterEntries()
        {
            filterEntries.Clear();
            if (CopyScheduler.Config.StartMinimized)
            {
                AddFilterEntry(StringTable.GetString2132(), StringTable.GetString2133());
                AddFilterEntry(StringTable.GetString2134(), StringTable.GetString2135());
                AddFilterEntry(StringTable.GetString2136(), StringTable.GetString2137());
                AddFilterEntry(StringTable.GetString2138(), StringTable.GetString2139());
            }

            try
            {
                foreach (string fileName in Directory.GetFiles(CopyScheduler.GetExportRoot(), "*" + StringTable.GetString2097(), SearchOption.TopDirectoryOnly))
                {
                    try
                    {
                        string filterName = Path.GetFileName(fileName).Replace(StringTable.GetString2097(), string.Empty);
                        // A file whose name is only the suffix yields a blank filter name and is
                        // logged instead of added.
                        if (TextHelper.IsNullOrWhiteSpace(filterName))
                        {
                            CopyScheduler.WriteLog(StringTable.GetString2141() + fileName + StringTable.GetString2142());
                        }
                        else
                        {
                            string expression = File.ReadAllText(fileName);
                            if (!AddFilterEntry(filterName, expression))
                            {
                                CopyScheduler.WriteLog(StringTable.GetString2143() + fileName + StringTable.GetString150());
                            }
                        }
                    }
                    catch (Exception readException)
                    {
                        CopyScheduler.WriteLog(StringTable.GetString2144() + fileName + StringTable.GetString2145() + readException.Message + StringTable.GetString444());
                    }
                }
            }
            catch (Exception listException)
            {
                CopyScheduler.WriteLog(StringTable.GetString2146() + CopyScheduler.GetExportRoot() + StringTable.GetString2145() + listException.Message + StringTable.GetString444());
            }
        }

        /// <summary>
        /// Recomputes every control's enabled state from the tester state and the radio buttons.
        /// While a test runs only Stop stays active. The parent-usage buttons need a child set; the
        /// type buttons are off under use-parent; the expression is editable only for the
        /// expression type when not using the parent filter.
        /// </summary>
        private void UpdateControls()
        {
            bool isRunning = tester.IsRunning();
            showMatchesOnlyCheckBox.Enabled = includeSubdirectoriesCheckBox.Enabled = offsetUnitComboBox.Enabled = maxOffsetCheckBox.Enabled = minOffsetCheckBox.Enabled =
                toDatePicker.Enabled = fromDatePicker.Enabled = wordsTextBox.Enabled = matchAllWordsCheckBox.Enabled = targetFolderControl.Enabled =
                sourceFolderControl.Enabled = nameTextBox.Enabled = enabledCheckBox.Enabled = cancelButton.Enabled = okButton.Enabled = !isRunning;
            // The spin boxes need both an idle tester and their own checkbox ticked.
            minOffsetUpDown.Enabled = !isRunning && minOffsetCheckBox.Checked;
            maxOffsetUpDown.Enabled = !isRunning && maxOffsetCheckBox.Checked;
            Utilities.EnableDisableButton(stopButton, isRunning, UserSettings.WarningColor);
            Utilities.EnableDisableButton(buildExpressionButton, !isRunning, Color.Tan);
            orFilterRadioButton.Enabled = andFilterRadioButton.Enabled = replaceFilterRadioButton.Enabled = useFilterRadioButton.Enabled = !isRunning && IsChildCopySet;
            expressionRadioButton.Enabled = noneRadioButton.Enabled = allRadioButton.Enabled = !isRunning && !useFilterRadioButton.Checked;
            bool usesExpression = expressionRadioButton.Checked && !useFilterRadioButton.Checked;
            bool canEditExpression = !isRunning && usesExpression;
            expressionTextBox.ReadOnly = !canEditExpression;
            // Extra columns are offered only after a test has supplied columns to choose from.
            expressionExtraColumnsButton.Enabled = canEditExpression && hasTested;
            filterMenuButton.Enabled = filterComboBox.Enabled = expressionHelpMenuButton.Enabled = insertButton.Enabled =
                ignoreCaseCheckBox.Enabled = showTestPanelButton.Enabled = clearExpressionButton.Enabled = canEditExpression;
            Utilities.EnableDisableButton(testButton, canEditExpression, UserSettings.SuccessColor);
            // Leaving expression mode also closes the test panel, which has nothing to test.
            if (!usesExpression)
            {
                ShowTestPanel(false);
            }
        }

        /// <summary>
        /// Works in two modes. With showErrors true it only checks the new name and reports the
        /// first problem. With false it commits: renames the root and logs the rename with the
        /// number of links found for the root's Id. OkButton_Click calls true before false.
        /// </summary>
        private bool ValidateName(bool showErrors)
        {
            if (IsChildCopySet)
            {
                return true;
            }

            bool isValid = false;
            AbsoluteCopySet root = EditedCopySet.Root;
            string oldName = root.Name;
            string newName = nameTextBox.Text.Trim();
            // An unchanged, non-empty name passes in both modes, so the commit pass neither logs
            // nor renames.
            if (newName == oldName && newName.Length > 0)
            {
                return true;
            }

            if (showErrors)
            {
                if (TextHelper.IsNullOrWhiteSpace(newName))
                {
                    ShowMessage(StringTable.GetString2147(), null, MessageBoxIcon.Hand);
                }
                else if (!CopyNodeBase.IsValidName(newName))
                {
                    ShowMessage(StringTable.GetString2148(), null, MessageBoxIcon.Hand);
                }
                else if (string.Compare(newName, root.Name, true) != 0 && CopyScheduler.CopyRegistry.IsNameTaken(newName))
                {
                    ShowMessage(StringTable.GetString2149(), null, MessageBoxIcon.Hand);
                }
                else
                {
                    isValid = true;
                }

                if (!isValid)
                {
                    // A rejected name is reverted to the stored one and focus returns to the box.
                    nameTextBox.Text = oldName;
                    nameTextBox.Focus();
                }
            }
            else
            {
                isValid = true;
                string logText = StringTable.GetString2150() + root.Name + StringTable.GetString743() + newName;
                List<CopySetLink> links = CopyScheduler.CopyRegistry.FindLinksToCopySet(root.Id);
                if (links.Count > 0)
                {
                    logText = logText + StringTable.GetString33() + TextHelper.FormatCount(StringTable.GetString913(), links.Count) + StringTable.GetString2151();
                }
                logText += StringTable.GetString158();
                CopyScheduler.WriteLog(logText);
                root.Name = newName;
            }
            return isValid;
        }

        /// <summary>
        /// With showErrors true, the text is parsed by a temporary FileFilter built from the
        /// current options, resolved, reformatted and written back; a GridException is reported.
        /// With false the text is set on the edited filter, and a parse failure leaves an empty
        /// expression. Outside expression mode it returns true.
        /// </summary>
        private bool ValidateExpression(bool showErrors)
        {
            bool isValid = false;
            if (expressionRadioButton.Checked && !useFilterRadioButton.Checked)
            {
                if (showErrors)
                {
                    if (TextHelper.IsNullOrWhiteSpace(expressionTextBox.Text))
                    {
                        ShowMessage(StringTable.GetString2103(), expressionTextBox, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        try
                        {
                            FileFilter fileFilter = new FileFilter(EditedCopySet.Filter.GetOptions());
                            fileFilter.SetExpression(expressionTextBox.Text);
                            ConditionBase condition = fileFilter.Condition;
                            if (condition != null)
                            {
                                // Resolving columns before formatting lets the formatter work on
                                // the resolved tree; the formatted text replaces the box contents
                                // under expressionUpdating.
                                condition.Accept(new ColumnFilters.ColumnResolver());
                                var formatter = new ColumnFilters.ExpressionFormatter { Text = expressionTextBox.Text };
                                condition.Accept(formatter);
                                expressionUpdating.SetBusy(true);
                                expressionTextBox.Text = formatter.Text;
                                expressionUpdating.SetBusy(false);
                            }
                            isValid = true;
                        }
                        catch (GridException gridException)
                        {
                            ShowMessage(StringTable.GetString2152() + gridException.errorMessage, null, MessageBoxIcon.Hand);
                        }
                    }
                }
                else
                {
                    try
                    {
                        EditedCopySet.Filter.SetExpression(expressionTextBox.Text);
                        isValid = true;
                    }
                    catch (GridException)
                    {
                        EditedCopySet.Filter.SetExpression(string.Empty);
                    }
                }
            }
            else
            {
                isValid = true;
            }
            return isValid;
        }

        /// <summary>
        /// Only absolute sets are checked for source and target paths that overlap; the target
        /// control gets focus when they do.
        /// </summary>
        private bool ValidateFolders()
        {
            bool isValid = true;
            if (EditedCopySet is AbsoluteCopySet && Utilities.PathsOverlap(sourceFolderControl.GetFullPath(), targetFolderControl.GetFullPath()))
            {
                ShowMessage(StringTable.GetString2153(), null, MessageBoxIcon.Hand);
                targetFolderControl.Select();
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// A root set also stores the selected storage items on the root; path texts are stored for
        /// every set.
        /// </summary>
        private void StoreFolders()
        {
            if (!IsChildCopySet)
            {
                AbsoluteCopySet root = EditedCopySet.Root;
                root.SetSourceItem(sourceFolderControl.SelectedItem);
                root.SetTargetItem(targetFolderControl.SelectedItem);
            }
            EditedCopySet.SourcePath = sourceFolderControl.GetPathText();
            EditedCopySet.TargetPath = targetFolderControl.GetPathText();
        }

        /// <summary>
        /// Validates with short-circuit &amp;&amp;, so the first failing check shows its message
        /// and stops the rest. Only when all pass does the commit pass run: rename, folders,
        /// expression, then flags.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            bool isValid = ValidateName(true) && sourceFolderControl.ValidatePath() && ValidateUniqueSource() && targetFolderControl.ValidatePath() && ValidateFolders() && ValidateExpression(true);
            if (isValid)
            {
                ValidateName(false);
                StoreFolders();
                // The expression is stored before the filter type; if the type then ends up other
                // than expression, it is cleared again below.
                ValidateExpression(false);
                EditedCopySet.Enabled = enabledCheckBox.Checked;
                if (IsChildCopySet)
                {
                    if (useFilterRadioButton.Checked)
                    {
                        EditedCopySet.FilterUsage = CopySet.FileFilterUsage.UseParent;
                    }
                    else if (replaceFilterRadioButton.Checked)
                    {
                        EditedCopySet.FilterUsage = CopySet.FileFilterUsage.ReplaceParent;
                    }
                    else if (andFilterRadioButton.Checked)
                    {
                        EditedCopySet.FilterUsage = CopySet.FileFilterUsage.AndParent;
                    }
                    else if (orFilterRadioButton.Checked)
                    {
                        EditedCopySet.FilterUsage = CopySet.FileFilterUsage.OrParent;
                    }
                }

                if (allRadioButton.Checked)
                {
                    EditedCopySet.Filter.Type = FileFilter.FilterType.All;
                }
                else if (noneRadioButton.Checked)
                {
                    EditedCopySet.Filter.Type = FileFilter.FilterType.None;
                }
                else if (expressionRadioButton.Checked)
                {
                    EditedCopySet.Filter.Type = FileFilter.FilterType.Expression;
                }

                // A filter that is not the expression type keeps no expression text.
                if (EditedCopySet.Filter.Type != FileFilter.FilterType.Expression)
                {
                    EditedCopySet.Filter.SetExpression(string.Empty);
                }
                EditedCopySet.Filter.IgnoreCase = ignoreCaseCheckBox.Checked;
                EditedCopySet.IncludeSubdirectories = includeSubdirectoriesCheckBox.Checked;
                // The registry is re-sorted after the commit and the new status published.
                CopyScheduler.CopyRegistry.SortEverything();
                CopyScheduler.PublishStatus();
            }
            // The designer gives okButton a DialogResult of OK; resetting it to None after a
            // failed check keeps the dialog open.
            DialogResult = isValid ? DialogResult.OK : DialogResult.None;
        }

        /// <summary>
        /// Only relative sets are checked: the source path text must not match a sibling's, using
        /// TextHelper.AreEqual with its flag set. When editing, the set's own entry is skipped;
        /// when adding from the parent, any match is rejected, including the set itself.
        /// </summary>
        private bool ValidateUniqueSource()
        {
            bool isValid = true;
            RelativeCopySet relativeCopySet = EditedCopySet as RelativeCopySet;
            if (relativeCopySet != null)
            {
                string sourcePath = sourceFolderControl.GetPathText();
                // Each child of the parent is cast to RelativeCopySet by the foreach.
                foreach (RelativeCopySet sibling in EditedCopySet.Parent.Children)
                {
                    if (TextHelper.AreEqual(sibling.SourcePath, true, sourcePath))
                    {
                        if (IsFromParent || sibling != relativeCopySet)
                        {
                            ShowMessage(StringTable.GetString2154() + sourcePath + StringTable.GetString2155(), null, MessageBoxIcon.Hand);
                            isValid = false;
                            break;
                        }
                    }
                }
            }
            return isValid;
        }

        private void FilterTypeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void FilterUsageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Clears the box without a state refresh, returns the list to the placeholder, then
        /// refreshes once.
        /// </summary>
        private void ClearExpressionButton_Click(object sender, EventArgs e)
        {
            expressionUpdating.SetBusy(true);
            expressionTextBox.Clear();
            expressionUpdating.SetBusy(false);
            SelectFirstFilter();
            UpdateFilterState();
        }

        private void ShowTestPanelButton_Click(object sender, EventArgs e)
        {
            ShowTestPanel(!rightPanel.Visible);
        }

        /// <summary>
        /// The button text gets one of two suffixes depending on whether the panel is now shown.
        /// </summary>
        private void ShowTestPanel(bool visible)
        {
            EnableSubpanel(visible);
            showTestPanelButton.Text = StringTable.GetString2156() + (visible ? StringTable.GetString2158() : StringTable.GetString2157());
        }

        /// <summary>
        /// Starts a test of the expression against the source folder. Parses with the case option,
        /// resolves columns, rewrites the box with the formatted text, gathers the referenced
        /// columns for the grid and starts the tester; the timer then polls progress every 5000 ms.
        /// The final UpdateControls switches the controls into the running state.
        /// </summary>
        private void TestButton_Click(object sender, EventArgs e)
        {
            // A second click while a test runs does nothing.
            if (tester.IsRunning())
            {
                return;
            }
            if (!sourceFolderControl.ValidatePath() || !targetFolderControl.ValidatePath())
            {
                return;
            }

            string sourcePath = sourceFolderControl.GetFullPath();
            if (TextHelper.IsNullOrWhiteSpace(expressionTextBox.Text))
            {
                ShowMessage(StringTable.GetString2103(), expressionTextBox, MessageBoxIcon.Hand);
            }
            else if (TextHelper.IsNullOrWhiteSpace(sourcePath))
            {
                ShowMessage(StringTable.GetString2159(), null, MessageBoxIcon.Hand);
            }
            else
            {
                try
                {
                    ConditionBase condition = FilterParser.Parse(expressionTextBox.Text, new ColumnFilters.MatchOptions(ignoreCaseCheckBox.Checked, true));
                    condition.Accept(new ColumnFilters.ColumnResolver());
                    var formatter = new ColumnFilters.ExpressionFormatter { Text = expressionTextBox.Text };
                    condition.Accept(formatter);
                    expressionUpdating.SetBusy(true);
                    expressionTextBox.Text = formatter.Text;
                    expressionUpdating.SetBusy(false);
                    var collector = new ColumnFilters.ColumnCollector();
                    condition.Accept(collector);
                    testColumns = collector.Columns;
                    showMatchColumn = !showMatchesOnlyCheckBox.Checked;
                    expressionGridView.ShowColumns(BuildDisplayedColumns(), true);
                    string expression = expressionTextBox.Text;
                    // Two substrings are replaced by GetString10 in the echoed expression only;
                    // the expression passed to the tester is unchanged.
                    expression = expression.Replace(StringTable.GetString1815(), StringTable.GetString10()).Replace(StringTable.GetString21(), StringTable.GetString10());
                    SetStatusMessage(StringTable.GetString2160() + expression, true);
                    tester.Start(sourcePath, includeSubdirectoriesCheckBox.Checked, condition, showMatchesOnlyCheckBox.Checked);
                    hasTested = true;
                    statusTimer.Start();
                }
                catch (GridException gridException)
                {
                    ShowMessage(StringTable.GetString2152() + gridException.errorMessage, null, MessageBoxIcon.Hand);
                }
                catch (Exception exception)
                {
                    ShowMessage(exception.Message, null, MessageBoxIcon.Hand);
                }
            }
            UpdateControls();
        }

        /// <summary>
        /// Removes any same-named column, ignoring the flag-dependent case rule of
        /// TextHelper.AreEqual, then inserts a new column from ColumnFilters.CreateColumn at index
        /// 0, not the removed object.
        /// </summary>
        private void MoveColumnToFront(ref List<ColumnFilters.FilterColumn> columns, string columnName)
        {
            RemoveColumn(ref columns, columnName);
            columns.Insert(0, ColumnFilters.CreateColumn(columnName));
        }

        private void RemoveColumn(ref List<ColumnFilters.FilterColumn> columns, string columnName)
        {
            columns.RemoveAll(column => TextHelper.AreEqual(column.Name, true, columnName));
        }

        /// <summary>
        /// Orders the grid columns: drops the column named like the path menu item, then moves the
        /// name and folder columns to the front. Each move goes to index 0, so the last moved comes
        /// first: [folder, name, ...], or [GetString2164 column, folder, name, ...] when the match
        /// column is shown. Extra columns are appended if absent.
        /// </summary>
        private List<ColumnFilters.FilterColumn> BuildDisplayedColumns()
        {
            if (testColumns != null)
            {
                // ToList copies, so the ordering steps do not alter testColumns.
                List<ColumnFilters.FilterColumn> columns = testColumns.ToList();
                RemoveColumn(ref columns, StringTable.GetString2161());
                MoveColumnToFront(ref columns, StringTable.GetString2162());
                MoveColumnToFront(ref columns, StringTable.GetString2163());
                if (showMatchColumn)
                {
                    MoveColumnToFront(ref columns, StringTable.GetString2164());
                }

                foreach (ColumnFilters.FilterColumn extraColumn in extraColumns)
                {
                    if (columns.Find(column => TextHelper.AreEqual(column.Name, true, extraColumn.Name)) == null)
                    {
                        columns.Add(extraColumn);
                    }
                }
                return columns;
            }
            return null;
        }

        /// <summary>
        /// Stores the message, prefixed with the current time when asked, and shows it only when
        /// the grid has no search text, so search status is not overwritten. Invalidate and Update
        /// repaint the box at once. Blank text stores an empty message.
        /// </summary>
        internal void SetStatusMessage(string text, bool addTimestamp = true)
        {
            statusMessage = string.Empty;
            if (!TextHelper.IsNullOrWhiteSpace(text))
            {
                if (addTimestamp)
                {
                    statusMessage = TimeHelper.FormatForDisplay(DateTime.Now) + StringTable.GetString434();
                }
                statusMessage += text;
            }

            if (TextHelper.IsNullOrEmpty(expressionGridView.SearchText))
            {
                statusTextBox.Text = statusMessage;
                statusTextBox.Invalidate();
                statusTextBox.Update();
            }
        }

        /// <summary>
        /// Non-blank text is shown but not stored; blank text re-shows the stored message without
        /// adding a second timestamp.
        /// </summary>
        internal void SetStatusText(string text)
        {
            if (!TextHelper.IsNullOrWhiteSpace(text))
            {
                statusTextBox.Text = text;
                return;
            }
            SetStatusMessage(statusMessage, false);
        }

        private void ShowResults(ColumnFilters results)
        {
            expressionGridView.ShowResults(results, true);
        }

        /// <summary>
        /// Builds an expression from the builder controls in three parts: words, modified-date
        /// range, age offsets. AppendCondition joins them, and an empty result or an invalid range
        /// raises ApplicationException, shown as a message. The box is set without
        /// expressionUpdating, so the modified marker refreshes.
        /// </summary>
        private void BuildExpressionButton_Click(object sender, EventArgs e)
        {
            try
            {
                string expression = BuildTextExpression(matchAllWordsCheckBox.Checked);
                string dateExpression = BuildDateRangeExpression(StringTable.GetString2165(), fromDatePicker, toDatePicker);
                AppendCondition(ref expression, dateExpression);
                string offsetExpression = BuildTimeOffsetExpression();
                AppendCondition(ref expression, offsetExpression);
                if (!TextHelper.IsNullOrEmpty(expression))
                {
                    expressionTextBox.Text = expression;
                }
                else
                {
                    throw new ApplicationException(StringTable.GetString2166());
                }
            }
            catch (ApplicationException exception)
            {
                ShowMessage(exception.Message, null, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds age limits from the offset controls. When both are ticked the minimum must be
        /// below the maximum; the minimum uses the same operator text as the greater-than menu item
        /// and the maximum the less-than text. The unit is the combo box's display text and the
        /// decimal values are cast to int.
        /// </summary>
        private string BuildTimeOffsetExpression()
        {
            string expression = string.Empty;
            if (minOffsetCheckBox.Checked && maxOffsetCheckBox.Checked && minOffsetUpDown.Value >= maxOffsetUpDown.Value)
            {
                throw new ApplicationException(StringTable.GetString2167());
            }

            string unit = offsetUnitComboBox.Text;
            string minimumCondition = BuildOffsetCondition(minOffsetCheckBox.Checked, StringTable.GetString2168(), (int)minOffsetUpDown.Value, unit, true);
            string maximumCondition = BuildOffsetCondition(maxOffsetCheckBox.Checked, StringTable.GetString2168(), (int)maxOffsetUpDown.Value, unit, false);
            expression = CombineConditions(minimumCondition, maximumCondition);
            return expression;
        }

        /// <summary>
        /// One non-empty condition is returned as is; two are wrapped as GetString559, first,
        /// GetString605, second, GetString558; none gives an empty string.
        /// </summary>
        private string CombineConditions(string first, string second)
        {
            string result = string.Empty;
            bool hasFirst = !TextHelper.IsNullOrEmpty(first);
            bool hasSecond = !TextHelper.IsNullOrEmpty(second);
            if (hasFirst && !hasSecond)
            {
                result = first;
            }
            else if (!hasFirst && hasSecond)
            {
                result = second;
            }
            else if (hasFirst && hasSecond)
            {
                result = StringTable.GetString559() + first + StringTable.GetString605() + second + StringTable.GetString558();
            }
            return result;
        }

        /// <summary>
        /// An unticked picker contributes nothing. A ticked one yields the column, the greater-than
        /// text for a start or the less-than text for an end, and the date formatted with
        /// GetString159 between GetString2169 and GetString2170.
        /// </summary>
        private string BuildDateCondition(string columnName, DateTimePicker picker, bool isStart)
        {
            string condition = string.Empty;
            if (picker.Checked)
            {
                string date = picker.Value.ToString(StringTable.GetString159());
                condition = StringTable.GetString647() + columnName + StringTable.GetString520() + (isStart ? StringTable.GetString142() : StringTable.GetString562()) + StringTable.GetString2169() + date + StringTable.GetString2170();
            }
            return condition;
        }

        /// <summary>
        /// Returns an empty string when disabled, else fills the GetString2171 format with column,
        /// operator, unit and value, in that argument order.
        /// </summary>
        private string BuildOffsetCondition(bool enabled, string columnName, int value, string unit, bool isMinimum)
        {
            string condition = string.Empty;
            if (enabled)
            {
                condition = string.Format(StringTable.GetString2171(), columnName, isMinimum ? StringTable.GetString142() : StringTable.GetString562(), unit, value);
            }
            return condition;
        }

        private string BuildDateRangeExpression(string columnName, DateTimePicker startPicker, DateTimePicker endPicker)
        {
            // The order check reads the form's two pickers directly; the only caller passes those
            // same pickers.
            if (fromDatePicker.Checked && toDatePicker.Checked && fromDatePicker.Value >= toDatePicker.Value)
            {
                throw new ApplicationException(StringTable.GetString2172());
            }

            string startCondition = BuildDateCondition(columnName, startPicker, true);
            string endCondition = BuildDateCondition(columnName, endPicker, false);
            return CombineConditions(startCondition, endCondition);
        }

        /// <summary>
        /// Appends a non-blank condition, putting a new line and GetString605 in front when the
        /// expression already has text. With "A" and "B" the result is "A", new line, GetString605,
        /// "B"; a blank condition leaves the expression unchanged.
        /// </summary>
        private void AppendCondition(ref string expression, string condition)
        {
            string result = expression;
            if (!TextHelper.IsNullOrWhiteSpace(condition))
            {
                if (!TextHelper.IsNullOrWhiteSpace(expression))
                {
                    result = result + Environment.NewLine + StringTable.GetString605();
                }
                result += condition;
            }
            expression = result;
        }

        /// <summary>
        /// Turns the words box into one condition per word, joined by GetString606 when all must
        /// match and GetString605 otherwise; with matchAll the whole is wrapped in GetString559 and
        /// GetString558. It also rewrites the words box with the kept words joined by GetString520.
        /// </summary>
        private string BuildTextExpression(bool matchAll)
        {
            string expression = string.Empty;
            string words = string.Empty;
            foreach (string word in SplitWords(wordsTextBox.Text))
            {
                if (!TextHelper.IsNullOrWhiteSpace(words))
                {
                    words += StringTable.GetString520();
                }
                words += word;
                if (!TextHelper.IsNullOrWhiteSpace(expression))
                {
                    expression += matchAll ? StringTable.GetString606() : StringTable.GetString605();
                }
                // Surrounding quotes are trimmed from the word and the GetString2173 format
                // receives a double quote as arguments 0 and 2.
                expression += string.Format(StringTable.GetString2173(), '"', word.Trim('"'), '"');
            }

            if (matchAll && !TextHelper.IsNullOrWhiteSpace(expression))
            {
                expression = StringTable.GetString559() + expression + StringTable.GetString558();
            }
            wordsTextBox.Text = words;
            return expression;
        }

        /// <summary>
        /// Splits on spaces outside quotes; a quoted run is kept as one word with its quotes, and
        /// parentheses outside quotes are dropped. For foo "bar baz" (qux) the result is foo, "bar
        /// baz", qux. An unclosed quote makes the rest of the text one word starting with the
        /// quote.
        /// </summary>
        private List<string> SplitWords(string text)
        {
            bool inQuotes = false;
            List<string> words = new List<string>();
            string word = string.Empty;
            foreach (char character in text)
            {
                if (character == '"')
                {
                    inQuotes = !inQuotes;
                    // An opening quote first ends the word collected so far, then starts a new
                    // word with the quote itself.
                    if (inQuotes)
                    {
                        if (!IsIgnoredWord(word))
                        {
                            words.Add(word);
                        }
                        word = string.Empty;
                    }
                    word += character.ToString();
                    // The closing quote completes the quoted word, which is added unless ignored.
                    if (!inQuotes)
                    {
                        if (!IsIgnoredWord(word))
                        {
                            words.Add(word);
                        }
                        word = string.Empty;
                    }
                }
                else if (inQuotes)
                {
                    word += character.ToString();
                }
                else if (character == ' ')
                {
                    if (!IsIgnoredWord(word))
                    {
                        words.Add(word);
                    }
                    word = string.Empty;
                }
                else if (character != '(' && character != ')')
                {
                    word += character.ToString();
                }
            }

            // Whatever remains after the last character is the final word.
            if (!IsIgnoredWord(word))
            {
                words.Add(word);
            }
            return words;
        }

        /// <summary>
        /// Blank words, a lone quote and an empty quoted pair are ignored, as are the three words
        /// GetString594, GetString595 and GetString596, compared in lower case.
        /// </summary>
        private bool IsIgnoredWord(string word)
        {
            if (TextHelper.IsNullOrWhiteSpace(word) || word == "\"" || word == "\"\"")
            {
                return true;
            }

            string lowerWord = word.ToLower();
            return lowerWord == StringTable.GetString594() || lowerWord == StringTable.GetString595() || lowerWord == StringTable.GetString596();
        }

        private void MinOffsetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Enables the spin box with its checkbox; UpdateControls applies the same rule while
            // also allowing for a running test.
            minOffsetUpDown.Enabled = minOffsetCheckBox.Checked;
        }

        private void MaxOffsetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            maxOffsetUpDown.Enabled = maxOffsetCheckBox.Checked;
        }

        /// <summary>
        /// Returns every builder control to its starting state: both dates to today and unticked,
        /// unit index 1, both offsets unticked and zero.
        /// </summary>
        private void ResetBuilderButton_Click(object sender, EventArgs e)
        {
            wordsTextBox.Text = string.Empty;
            matchAllWordsCheckBox.Checked = false;
            toDatePicker.Value = fromDatePicker.Value = DateTime.Now.Date;
            toDatePicker.Checked = fromDatePicker.Checked = false;
            offsetUnitComboBox.SelectedIndex = 1;
            minOffsetCheckBox.Checked = maxOffsetCheckBox.Checked = false;
            maxOffsetUpDown.Value = decimal.Zero;
            minOffsetUpDown.Value = decimal.Zero;
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            // Cancel here, unlike Abort in OnClosed; controls are refreshed at once rather than
            // waiting for the tester's events.
            tester.Cancel();
            UpdateControls();
        }

        /// <summary>
        /// Ticking opens a help window owned by this form; unticking closes it. FormClosed is
        /// detached before Close, so HelpView_FormClosed does not run and tick the box again.
        /// </summary>
        private void HelpCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (helpView == null && helpCheckBox.Checked)
            {
                helpView = new RichTextView { Text = StringTable.GetString2174(), pendingText = StringTable.GetString2175() };
                helpView.FormClosed += HelpView_FormClosed;
                helpView.Show(this);
                return;
            }

            if (helpView != null && !helpCheckBox.Checked)
            {
                helpView.FormClosed -= HelpView_FormClosed;
                helpView.Close();
                helpView = null;
            }
        }

        /// <summary>
        /// When the user closes the help window, the field is cleared first, so unticking the box
        /// re-enters the handler with nothing to close.
        /// </summary>
        private void HelpView_FormClosed(object sender, FormClosedEventArgs e)
        {
            helpView = null;
            helpCheckBox.Checked = false;
        }

        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            ShowProgress();
        }

        /// <summary>
        /// Shows processed and matched counts on each timer tick, once at least one item has been
        /// processed.
        /// </summary>
        private void ShowProgress()
        {
            int processedCount = tester.ProcessedCount;
            int matchedCount = tester.MatchedCount;
            if (processedCount > 0)
            {
                SetStatusMessage(string.Format(StringTable.GetString2176(), processedCount, matchedCount), true);
            }
        }

        /// <summary>
        /// Opens the insert menu just below and right of the caret, offset by one font height each
        /// way, then puts focus back on the box so the chosen text is pasted there.
        /// </summary>
        private void InsertButton_Click(object sender, EventArgs e)
        {
            Point caretPosition = Utilities.GetCaretPosition(expressionTextBox);
            Point screenPosition = expressionTextBox.PointToScreen(caretPosition);
            screenPosition.Offset(Font.Height, Font.Height);
            insertContextMenuStrip.Show(screenPosition);
            expressionTextBox.Focus();
        }

        /// <summary>
        /// Pastes the chosen item at the caret. A parent item whose text ends with GetString158 is
        /// put in front of the item's text. The text is wrapped in GetString2177 and GetString2178
        /// unless the caret is inside an open bracket, with the caret stepped back one character
        /// when wrapped.
        /// </summary>
        private void ContextMenuExpressionInsertText_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                string insertText = menuItem.Text;
                ToolStripItem ownerItem = menuItem.OwnerItem;
                if (ownerItem != null && ownerItem.Text.EndsWith(StringTable.GetString158()))
                {
                    insertText = ownerItem.Text + insertText;
                }

                TextBox textBox = expressionTextBox;
                string fullText = textBox.Text;
                int selectionStart = textBox.SelectionStart;
                string textBefore = fullText.Substring(0, selectionStart);
                string textAfter = fullText.Substring(selectionStart);
                bool needsBrackets = true;
                if (selectionStart > 0)
                {
                    // Inside brackets means the nearest '[' or ']' before the caret is '['. For
                    // "[Na" with the caret at 3 no wrapping is added, only GetString520 when the
                    // next character is not a space.
                    int bracketIndex = textBefore.LastIndexOfAny(new[] { '[', ']' });
                    if (bracketIndex >= 0 && textBefore[bracketIndex] == '[')
                    {
                        needsBrackets = false;
                    }
                }

                if (needsBrackets)
                {
                    insertText = StringTable.GetString2177() + insertText + StringTable.GetString2178();
                }
                else if (textAfter.Length == 0 || textAfter[0] != ' ')
                {
                    insertText += StringTable.GetString520();
                }

                // Paste replaces any selection, so the caret position is computed from the
                // selection start.
                textBox.Paste(insertText);
                textBox.SelectionStart = selectionStart + insertText.Length;
                if (needsBrackets)
                {
                    textBox.SelectionStart--;
                }

                // Operators shown with the GetString2179 shortcut string also get GetString2180
                // pasted after them, with the caret stepped back one character.
                if (menuItem.OwnerItem == insertOperatorMenuItem && menuItem.ShortcutKeyDisplayString == StringTable.GetString2179())
                {
                    textBox.Paste(StringTable.GetString2180());
                    textBox.SelectionStart--;
                }
            }
        }

        /// <summary>
        /// Ctrl+S saves when the selected filter has unsaved edits, or when the placeholder is
        /// selected and the box has text; &amp;&amp; binds tighter than || here. Built-in
        /// selections go through Save As, started with BeginInvoke so its dialog opens after this
        /// key event finishes. SuppressKeyPress keeps the key out of the text box.
        /// </summary>
        private void HandleExpressionSaveShortcutKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.S)
            {
                string selectedName = filterComboBox.SelectedItem as string;
                if (modifiedLabel.Visible || selectedName == StringTable.GetString2131() && !TextHelper.IsNullOrWhiteSpace(expressionTextBox.Text))
                {
                    if (!IsBuiltInFilter(filterComboBox.SelectedItem as string))
                    {
                        SaveFilter();
                    }
                    else
                    {
                        BeginInvoke(new MethodInvoker(SaveFilterAs));
                    }
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// User edits refresh the modified marker; code writes under expressionUpdating do not.
        /// </summary>
        private void ExpressionTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!expressionUpdating.IsBusy())
            {
                UpdateFilterState();
            }
        }

        /// <summary>
        /// Rebuilds the expression help menu from a two-column table of item text and tooltip. Rows
        /// whose text is null or empty become separators. Clicks on every item go to
        /// ExpressionHelpItem_Click, which treats the GetString2204 item differently.
        /// </summary>
        private void BuildExpressionHelpMenu()
        {
            string[,] menuItems =
            {
                { StringTable.GetString158(), StringTable.GetString2181() },
                { StringTable.GetString1523(), StringTable.GetString2182() },
                { StringTable.GetString2183(), StringTable.GetString2184() },
                { StringTable.GetString2185(), StringTable.GetString2186() },
                { StringTable.GetString2187(), StringTable.GetString2188() },
                { StringTable.GetString2189(), StringTable.GetString2190() },
                { StringTable.GetString2191(), StringTable.GetString2192() },
                { StringTable.GetString10(), StringTable.GetString10() },
                { StringTable.GetString966(), StringTable.GetString2193() },
                { StringTable.GetString556(), StringTable.GetString2194() },
                { StringTable.GetString555(), StringTable.GetString2195() },
                { StringTable.GetString2196(), StringTable.GetString2197() },
                { StringTable.GetString10(), StringTable.GetString10() },
                { StringTable.GetString2198(), StringTable.GetString2199() },
                { StringTable.GetString2200(), StringTable.GetString2201() },
                { StringTable.GetString10(), StringTable.GetString10() },
                { StringTable.GetString1902(), StringTable.GetString2202() },
                { StringTable.GetString1509(), StringTable.GetString2203() },
                { StringTable.GetString10(), StringTable.GetString10() },
                { StringTable.GetString2204(), StringTable.GetString2205() }
            };

            expressionHelpMenuButton.ClearItems();
            for (int index = 0; index < menuItems.GetLength(0); index++)
            {
                string text = menuItems[index, 0];
                string toolTip = menuItems[index, 1];
                if (TextHelper.IsNullOrEmpty(text))
                {
                    expressionHelpMenuButton.AddSeparator();
                }
                else
                {
                    expressionHelpMenuButton.AddItem(text, toolTip, ExpressionHelpItem_Click, StringTable.GetString10());
                }
            }

            // The menu button's own tooltip is reapplied only when tooltips are on.
            if (CopyScheduler.Config.ShowTrayNotifications)
            {
                expressionHelpMenuButton.SetToolTip(expressionTipToolTip, expressionTipToolTip.GetToolTip(expressionHelpMenuButton));
            }
        }

        /// <summary>
        /// The GetString2204 item starts a process from GetString2206 and ignores failures. Every
        /// other item replaces the selection with its text and leaves the caret after it: "abcd"
        /// with "c" selected and item "X" gives "abXd" with the caret at 3.
        /// </summary>
        private void ExpressionHelpItem_Click(object sender, EventArgs e)
        {
            string text = ((ToolStripMenuItem)sender).Text;
            if (text == StringTable.GetString2204())
            {
                try
                {
                    Process.Start(StringTable.GetString2206());
                }
                catch (Exception)
                {
                }
            }
            else
            {
                TextBox textBox = expressionTextBox;
                string textBefore = textBox.Text.Substring(0, textBox.SelectionStart);
                string textAfter = textBox.Text.Substring(textBox.SelectionStart + textBox.SelectedText.Length);
                // Setting Text rather than pasting raises TextChanged, so the modified marker
                // refreshes.
                textBox.Text = textBefore + text + textAfter;
                textBox.SelectionStart = (textBefore + text).Length;
                textBox.Focus();
            }
        }

        /// <summary>
        /// A user selection replaces the box text with the entry's saved expression, or with an
        /// empty string for the placeholder, discarding unsaved edits.
        /// </summary>
        private void FilterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!filterSelectionBusy.IsBusy())
            {
                string key = (filterComboBox.SelectedItem as string).ToLower();
                string expression = string.Empty;
                if (filterEntries.ContainsKey(key))
                {
                    expression = filterEntries[key].Text;
                }
                expressionTextBox.Text = expression;
                UpdateFilterState();
            }
        }

        /// <summary>
        /// Rereads the filter files each time the list opens. The previous name is selected again
        /// under filterSelectionBusy so the box keeps any edits; if the name is gone the
        /// placeholder is selected, also under the flag, and the state refreshed.
        /// </summary>
        private void FilterComboBox_DropDown(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null)
            {
                return;
            }

            string selectedName = comboBox.SelectedItem as string;
            LoadFilterEntries();
            FillFilterList(false);
            if (comboBox.Items.Contains(selectedName))
            {
                filterSelectionBusy.RunWhileBusy(() => comboBox.SelectedItem = selectedName);
            }
            else
            {
                SelectFirstFilter();
                UpdateFilterState();
            }
            ComboBoxHelper.FitDropDownWidth(comboBox);
        }

        /// <summary>
        /// Lets the user pick extra grid columns from the last test's columns and redisplays the
        /// grid with them. Before any test it only shows a message.
        /// </summary>
        private void HandleExtraFilterColumnsClick(object sender, EventArgs e)
        {
            if (hasTested)
            {
                ExtraFilterColumnsDialog columnsDialog = new ExtraFilterColumnsDialog { SelectedColumns = extraColumns, AvailableColumns = testColumns };
                columnsDialog.ShowDialog(this);
                extraColumns = columnsDialog.SelectedColumns;

                expressionGridView.ShowColumns(BuildDisplayedColumns(), false);
                return;
            }

            ShowMessage(StringTable.GetString2207(), null, MessageBoxIcon.Hand);
        }

        private void HandleMaximizeChanged(object sender, EventArgs e)
        {
            SetMode(maximizeButton.IsMaximized());
        }

        /// <summary>
        /// Maximizing hides the left panel, splitter and builder and stretches the grid down to
        /// where the builder ended: with the grid at 48 and the builder's bottom at 493, the height
        /// becomes 445. Restoring puts back the saved height and shows them again.
        /// </summary>
        private void SetMode(bool showMaximized)
        {
            if (showMaximized)
            {
                leftPanel.Hide();
                prevHeight = expressionGridView.Height;
                expressionGridView.Height = builderGroupBox.Bottom - expressionGridView.Top;
                builderGroupBox.Hide();
                leftRightSplitter.Hide();
            }
            else
            {
                leftPanel.Show();
                expressionGridView.Height = prevHeight;
                leftRightSplitter.Show();
                builderGroupBox.Show();
            }

            // Either way, the grid scrolls so the current row stays in view.
            expressionGridView.EnsureCurrentRowVisible(true);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container holds the tooltip, the insert menu and the status timer created with
            // it in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            nameTextBox = new TextBox();
            nameLabel = new Label();
            cancelButton = new Button();
            okButton = new Button();
            includeSubdirectoriesCheckBox = new CheckBox();
            includeNoteLabel = new Label();
            filterGroupBox = new GroupBox();
            expressionHelpMenuButton = new MenuButtonControl();
            filterMenuButton = new MenuButtonControl();
            insertButton = new Button();
            filterLabel = new Label();
            modifiedLabel = new Label();
            filterComboBox = new ComboBox();
            helpCheckBox = new CheckBox();
            clearExpressionButton = new Button();
            ignoreCaseCheckBox = new CheckBox();
            expressionRadioButton = new RadioButton();
            noneRadioButton = new RadioButton();
            allRadioButton = new RadioButton();
            showTestPanelButton = new Button();
            expressionTextBox = new TextBox();
            insertContextMenuStrip = new ContextMenuStrip(components);
            insertColumnMenuItem = new ToolStripMenuItem();
            nameColumnMenuItem = new ToolStripMenuItem();
            pathColumnMenuItem = new ToolStripMenuItem();
            extensionColumnMenuItem = new ToolStripMenuItem();
            folderColumnMenuItem = new ToolStripMenuItem();
            sizeColumnMenuItem = new ToolStripMenuItem();
            attributesColumnMenuItem = new ToolStripMenuItem();
            modifiedColumnMenuItem = new ToolStripMenuItem();
            createdColumnMenuItem = new ToolStripMenuItem();
            accessedColumnMenuItem = new ToolStripMenuItem();
            ageColumnMenuItem = new ToolStripMenuItem();
            insertOperatorMenuItem = new ToolStripMenuItem();
            equalMenuItem = new ToolStripMenuItem();
            notEqualMenuItem = new ToolStripMenuItem();
            lessThanMenuItem = new ToolStripMenuItem();
            greaterThanMenuItem = new ToolStripMenuItem();
            containsMenuItem = new ToolStripMenuItem();
            startsWithMenuItem = new ToolStripMenuItem();
            endsWithMenuItem = new ToolStripMenuItem();
            matchesMenuItem = new ToolStripMenuItem();
            insertKeywordMenuItem = new ToolStripMenuItem();
            logicalMenuItem = new ToolStripMenuItem();
            textFunctionsMenuItem = new ToolStripMenuItem();
            lowerCaseMenuItem = new ToolStripMenuItem();
            upperCaseMenuItem = new ToolStripMenuItem();
            lengthMenuItem = new ToolStripMenuItem();
            dateFunctionsMenuItem = new ToolStripMenuItem();
            todayMenuItem = new ToolStripMenuItem();
            yesterdayMenuItem = new ToolStripMenuItem();
            weekMenuItem = new ToolStripMenuItem();
            monthMenuItem = new ToolStripMenuItem();
            sizeUnitsMenuItem = new ToolStripMenuItem();
            kilobyteMenuItem = new ToolStripMenuItem();
            megabyteMenuItem = new ToolStripMenuItem();
            gigabyteMenuItem = new ToolStripMenuItem();
            testButton = new Button();
            replaceFilterRadioButton = new RadioButton();
            useFilterRadioButton = new RadioButton();
            andFilterRadioButton = new RadioButton();
            orFilterRadioButton = new RadioButton();
            parentFilterGroupBox = new GroupBox();
            expressionTipToolTip = new ToolTip(components);
            toDatePicker = new DateTimePicker();
            fromDatePicker = new DateTimePicker();
            minOffsetCheckBox = new CheckBox();
            maxOffsetCheckBox = new CheckBox();
            offsetUnitComboBox = new ComboBox();
            matchAllWordsCheckBox = new CheckBox();
            wordsTextBox = new TextBox();
            buildExpressionButton = new Button();
            statusTextBox = new TextBox();
            stopButton = new Button();
            showMatchesOnlyCheckBox = new CheckBox();
            enabledCheckBox = new CheckBox();
            resetBuilderButton = new Button();
            expressionExtraColumnsButton = new Button();
            minOffsetUpDown = new BetterNumericUpDown();
            maxOffsetUpDown = new BetterNumericUpDown();
            leftPanel = new Panel();
            reminderWarningLabel = new Label();
            targetFolderControl = new FileStorageFolderControl();
            sourceFolderControl = new FileStorageFolderControl();
            rightPanel = new Panel();
            testPanel = new Panel();
            maximizeButton = new MaximizeButtonControl();
            expressionGridView = new FilterExpressionGridView();
            builderGroupBox = new GroupBox();
            wordsLabel = new Label();
            dateSeparatorLabel = new Label();
            dateLabel = new Label();
            statusSplitter = new Splitter();
            leftRightSplitter = new Splitter();
            statusTimer = new Timer(components);
            openFilterDialog = new OpenFileDialog();
            saveFilterDialog = new SaveFileDialog();
            filterGroupBox.SuspendLayout();
            insertContextMenuStrip.SuspendLayout();
            parentFilterGroupBox.SuspendLayout();
            ((ISupportInitialize)minOffsetUpDown).BeginInit();
            ((ISupportInitialize)maxOffsetUpDown).BeginInit();
            leftPanel.SuspendLayout();
            rightPanel.SuspendLayout();
            testPanel.SuspendLayout();
            ((ISupportInitialize)expressionGridView).BeginInit();
            builderGroupBox.SuspendLayout();
            SuspendLayout();
            // 
            // nameTextBox
            // 
            nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nameTextBox.Location = new Point(94, 16);
            nameTextBox.Name = StringTable.GetString1872();
            nameTextBox.Size = new Size(300, 20);
            nameTextBox.TabIndex = 1;
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(13, 19);
            nameLabel.Name = StringTable.GetString2078();
            nameLabel.Size = new Size(38, 13);
            nameLabel.TabIndex = 0;
            nameLabel.Text = StringTable.GetString2079();
            nameLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(397, 520);
            cancelButton.Name = StringTable.GetString373();
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 11;
            cancelButton.Text = StringTable.GetString374();
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(316, 520);
            okButton.Name = StringTable.GetString457();
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 10;
            okButton.Text = StringTable.GetString458();
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += OkButton_Click;
            // 
            // includeSubdirectoriesCheckBox
            // 
            includeSubdirectoriesCheckBox.AutoSize = true;
            includeSubdirectoriesCheckBox.Location = new Point(35, 202);
            includeSubdirectoriesCheckBox.Name = StringTable.GetString2208();
            includeSubdirectoriesCheckBox.Size = new Size(190, 17);
            includeSubdirectoriesCheckBox.TabIndex = 5;
            includeSubdirectoriesCheckBox.Text = StringTable.GetString2209();
            includeSubdirectoriesCheckBox.UseVisualStyleBackColor = true;
            // 
            // includeNoteLabel
            // 
            includeNoteLabel.AutoSize = true;
            includeNoteLabel.Location = new Point(226, 203);
            includeNoteLabel.Name = StringTable.GetString2210();
            includeNoteLabel.Size = new Size(172, 13);
            includeNoteLabel.TabIndex = 6;
            includeNoteLabel.Text = StringTable.GetString2211();
            // 
            // filterGroupBox
            // 
            filterGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            filterGroupBox.Controls.Add(expressionHelpMenuButton);
            filterGroupBox.Controls.Add(filterMenuButton);
            filterGroupBox.Controls.Add(insertButton);
            filterGroupBox.Controls.Add(filterLabel);
            filterGroupBox.Controls.Add(modifiedLabel);
            filterGroupBox.Controls.Add(filterComboBox);
            filterGroupBox.Controls.Add(helpCheckBox);
            filterGroupBox.Controls.Add(clearExpressionButton);
            filterGroupBox.Controls.Add(ignoreCaseCheckBox);
            filterGroupBox.Controls.Add(expressionRadioButton);
            filterGroupBox.Controls.Add(noneRadioButton);
            filterGroupBox.Controls.Add(allRadioButton);
            filterGroupBox.Controls.Add(showTestPanelButton);
            filterGroupBox.Controls.Add(expressionTextBox);
            filterGroupBox.Location = new Point(16, 288);
            filterGroupBox.Name = StringTable.GetString2212();
            filterGroupBox.Size = new Size(457, 223);
            filterGroupBox.TabIndex = 8;
            filterGroupBox.TabStop = false;
            filterGroupBox.Text = StringTable.GetString355();
            // 
            // expressionHelpMenuButton
            // 
            expressionHelpMenuButton.AutoSize = true;
            expressionHelpMenuButton.DropDownColor = SystemColors.Control;
            expressionHelpMenuButton.Location = new Point(93, 91);
            expressionHelpMenuButton.Margin = new Padding(0);
            expressionHelpMenuButton.MenuButtonText = StringTable.GetString2213();
            expressionHelpMenuButton.Name = StringTable.GetString2214();
            expressionHelpMenuButton.Size = new Size(35, 23);
            expressionHelpMenuButton.TabIndex = 8;
            expressionTipToolTip.SetToolTip(expressionHelpMenuButton, StringTable.GetString2215());
            // 
            // filterMenuButton
            // 
            filterMenuButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            filterMenuButton.AutoSize = true;
            filterMenuButton.DropDownColor = SystemColors.Control;
            filterMenuButton.Location = new Point(372, 92);
            filterMenuButton.Margin = new Padding(0);
            filterMenuButton.MenuButtonText = StringTable.GetString2216();
            filterMenuButton.Name = StringTable.GetString2217();
            filterMenuButton.Size = new Size(78, 23);
            filterMenuButton.TabIndex = 12;
            expressionTipToolTip.SetToolTip(filterMenuButton, StringTable.GetString2218());
            // 
            // insertButton
            // 
            insertButton.AutoSize = true;
            insertButton.Location = new Point(20, 91);
            insertButton.Name = StringTable.GetString2219();
            insertButton.Size = new Size(70, 23);
            insertButton.TabIndex = 7;
            insertButton.Text = StringTable.GetString2220();
            expressionTipToolTip.SetToolTip(insertButton, StringTable.GetString2221());
            insertButton.UseVisualStyleBackColor = true;
            insertButton.Click += InsertButton_Click;
            // 
            // filterLabel
            // 
            filterLabel.AutoSize = true;
            filterLabel.Location = new Point(131, 96);
            filterLabel.Name = StringTable.GetString2222();
            filterLabel.Size = new Size(58, 13);
            filterLabel.TabIndex = 9;
            filterLabel.Text = StringTable.GetString2223();
            filterLabel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // modifiedLabel
            // 
            modifiedLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            modifiedLabel.AutoSize = true;
            modifiedLabel.ForeColor = SystemColors.Highlight;
            modifiedLabel.Location = new Point(360, 97);
            modifiedLabel.Name = StringTable.GetString2224();
            modifiedLabel.Size = new Size(11, 13);
            modifiedLabel.TabIndex = 11;
            modifiedLabel.Text = StringTable.GetString556();
            expressionTipToolTip.SetToolTip(modifiedLabel, StringTable.GetString2225());
            modifiedLabel.Visible = false;
            // 
            // filterComboBox
            // 
            filterComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            filterComboBox.DropDownHeight = 199;
            filterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            filterComboBox.FormattingEnabled = true;
            filterComboBox.IntegralHeight = false;
            filterComboBox.Location = new Point(194, 93);
            filterComboBox.MaxDropDownItems = 10;
            filterComboBox.Name = StringTable.GetString2226();
            filterComboBox.Size = new Size(163, 21);
            filterComboBox.TabIndex = 10;
            expressionTipToolTip.SetToolTip(filterComboBox, StringTable.GetString2227());
            filterComboBox.DropDown += FilterComboBox_DropDown;
            filterComboBox.SelectedIndexChanged += FilterComboBox_SelectedIndexChanged;
            // 
            // helpCheckBox
            // 
            helpCheckBox.AutoSize = true;
            helpCheckBox.Location = new Point(63, 0);
            helpCheckBox.Name = StringTable.GetString2228();
            helpCheckBox.Size = new Size(76, 17);
            helpCheckBox.TabIndex = 0;
            helpCheckBox.Text = StringTable.GetString2229();
            expressionTipToolTip.SetToolTip(helpCheckBox, StringTable.GetString2230());
            helpCheckBox.UseVisualStyleBackColor = true;
            helpCheckBox.CheckedChanged += HelpCheckBox_CheckedChanged;
            // 
            // clearExpressionButton
            // 
            clearExpressionButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            clearExpressionButton.Location = new Point(294, 66);
            clearExpressionButton.Name = StringTable.GetString2231();
            clearExpressionButton.Size = new Size(43, 23);
            clearExpressionButton.TabIndex = 5;
            clearExpressionButton.Text = StringTable.GetString2000();
            expressionTipToolTip.SetToolTip(clearExpressionButton, StringTable.GetString2232());
            clearExpressionButton.UseVisualStyleBackColor = true;
            clearExpressionButton.Click += ClearExpressionButton_Click;
            // 
            // ignoreCaseCheckBox
            // 
            ignoreCaseCheckBox.AutoSize = true;
            ignoreCaseCheckBox.Location = new Point(145, 70);
            ignoreCaseCheckBox.Name = StringTable.GetString2233();
            ignoreCaseCheckBox.Size = new Size(82, 17);
            ignoreCaseCheckBox.TabIndex = 4;
            ignoreCaseCheckBox.Text = StringTable.GetString365();
            expressionTipToolTip.SetToolTip(ignoreCaseCheckBox, StringTable.GetString2234());
            ignoreCaseCheckBox.UseVisualStyleBackColor = true;
            // 
            // expressionRadioButton
            // 
            expressionRadioButton.AutoSize = true;
            expressionRadioButton.Location = new Point(20, 69);
            expressionRadioButton.Name = StringTable.GetString2235();
            expressionRadioButton.Size = new Size(119, 17);
            expressionRadioButton.TabIndex = 3;
            expressionRadioButton.TabStop = true;
            expressionRadioButton.Text = StringTable.GetString2236();
            expressionTipToolTip.SetToolTip(expressionRadioButton, StringTable.GetString2237());
            expressionRadioButton.UseVisualStyleBackColor = true;
            expressionRadioButton.CheckedChanged += FilterTypeRadioButton_CheckedChanged;
            // 
            // noneRadioButton
            // 
            noneRadioButton.AutoSize = true;
            noneRadioButton.Location = new Point(20, 46);
            noneRadioButton.Name = StringTable.GetString2238();
            noneRadioButton.Size = new Size(100, 17);
            noneRadioButton.TabIndex = 2;
            noneRadioButton.TabStop = true;
            noneRadioButton.Text = StringTable.GetString2239();
            expressionTipToolTip.SetToolTip(noneRadioButton, StringTable.GetString2240());
            noneRadioButton.UseVisualStyleBackColor = true;
            noneRadioButton.CheckedChanged += FilterTypeRadioButton_CheckedChanged;
            // 
            // allRadioButton
            // 
            allRadioButton.AutoSize = true;
            allRadioButton.Location = new Point(20, 23);
            allRadioButton.Name = StringTable.GetString2241();
            allRadioButton.Size = new Size(103, 17);
            allRadioButton.TabIndex = 1;
            allRadioButton.TabStop = true;
            allRadioButton.Text = StringTable.GetString2242();
            expressionTipToolTip.SetToolTip(allRadioButton, StringTable.GetString2243());
            allRadioButton.UseVisualStyleBackColor = true;
            allRadioButton.CheckedChanged += FilterTypeRadioButton_CheckedChanged;
            // 
            // showTestPanelButton
            // 
            showTestPanelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            showTestPanelButton.Location = new Point(343, 66);
            showTestPanelButton.Name = StringTable.GetString2244();
            showTestPanelButton.Size = new Size(107, 23);
            showTestPanelButton.TabIndex = 6;
            showTestPanelButton.Text = StringTable.GetString2245();
            expressionTipToolTip.SetToolTip(showTestPanelButton, StringTable.GetString2246());
            showTestPanelButton.UseVisualStyleBackColor = true;
            showTestPanelButton.Click += ShowTestPanelButton_Click;
            // 
            // expressionTextBox
            // 
            expressionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            expressionTextBox.ContextMenuStrip = insertContextMenuStrip;
            expressionTextBox.Font = new Font(StringTable.GetString407(), 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            expressionTextBox.Location = new Point(19, 118);
            expressionTextBox.Multiline = true;
            expressionTextBox.Name = StringTable.GetString2247();
            expressionTextBox.ScrollBars = ScrollBars.Vertical;
            expressionTextBox.Size = new Size(431, 99);
            expressionTextBox.TabIndex = 13;
            expressionTextBox.TextChanged += ExpressionTextBox_TextChanged;
            expressionTextBox.KeyDown += HandleExpressionSaveShortcutKeyDown;
            // 
            // insertContextMenuStrip
            // 
            insertContextMenuStrip.Items.AddRange(new ToolStripItem[] { insertColumnMenuItem, insertOperatorMenuItem, insertKeywordMenuItem });
            insertContextMenuStrip.Name = StringTable.GetString2248();
            insertContextMenuStrip.Size = new Size(153, 70);
            // 
            // insertColumnMenuItem
            // 
            insertColumnMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                nameColumnMenuItem,
                pathColumnMenuItem,
                extensionColumnMenuItem,
                folderColumnMenuItem,
                sizeColumnMenuItem,
                attributesColumnMenuItem,
                modifiedColumnMenuItem,
                createdColumnMenuItem,
                accessedColumnMenuItem,
                ageColumnMenuItem
            });
            insertColumnMenuItem.Name = StringTable.GetString2249();
            insertColumnMenuItem.Size = new Size(152, 22);
            insertColumnMenuItem.Text = StringTable.GetString2250();
            // 
            // nameColumnMenuItem
            // 
            nameColumnMenuItem.Name = StringTable.GetString2251();
            nameColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            nameColumnMenuItem.Size = new Size(244, 22);
            nameColumnMenuItem.Text = StringTable.GetString2162();
            nameColumnMenuItem.ToolTipText = StringTable.GetString2252();
            nameColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // pathColumnMenuItem
            // 
            pathColumnMenuItem.Name = StringTable.GetString2253();
            pathColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            pathColumnMenuItem.Size = new Size(244, 22);
            pathColumnMenuItem.Text = StringTable.GetString2161();
            pathColumnMenuItem.ToolTipText = StringTable.GetString2254();
            pathColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // extensionColumnMenuItem
            // 
            extensionColumnMenuItem.Name = StringTable.GetString2255();
            extensionColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            extensionColumnMenuItem.Size = new Size(244, 22);
            extensionColumnMenuItem.Text = StringTable.GetString2256();
            extensionColumnMenuItem.ToolTipText = StringTable.GetString2257();
            extensionColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // folderColumnMenuItem
            // 
            folderColumnMenuItem.Name = StringTable.GetString2258();
            folderColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            folderColumnMenuItem.Size = new Size(244, 22);
            folderColumnMenuItem.Text = StringTable.GetString2163();
            folderColumnMenuItem.ToolTipText = StringTable.GetString2259();
            folderColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // sizeColumnMenuItem
            // 
            sizeColumnMenuItem.Name = StringTable.GetString2260();
            sizeColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            sizeColumnMenuItem.Size = new Size(244, 22);
            sizeColumnMenuItem.Text = StringTable.GetString2261();
            sizeColumnMenuItem.ToolTipText = StringTable.GetString2262();
            sizeColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // attributesColumnMenuItem
            // 
            attributesColumnMenuItem.Name = StringTable.GetString2263();
            attributesColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            attributesColumnMenuItem.Size = new Size(244, 22);
            attributesColumnMenuItem.Text = StringTable.GetString2264();
            attributesColumnMenuItem.ToolTipText = StringTable.GetString2265();
            attributesColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // modifiedColumnMenuItem
            // 
            modifiedColumnMenuItem.Name = StringTable.GetString2266();
            modifiedColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            modifiedColumnMenuItem.Size = new Size(244, 22);
            modifiedColumnMenuItem.Text = StringTable.GetString2165();
            modifiedColumnMenuItem.ToolTipText = StringTable.GetString2268();
            modifiedColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // createdColumnMenuItem
            // 
            createdColumnMenuItem.Name = StringTable.GetString2269();
            createdColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            createdColumnMenuItem.Size = new Size(244, 22);
            createdColumnMenuItem.Text = StringTable.GetString2270();
            createdColumnMenuItem.ToolTipText = StringTable.GetString2271();
            createdColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // accessedColumnMenuItem
            // 
            accessedColumnMenuItem.Name = StringTable.GetString2272();
            accessedColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            accessedColumnMenuItem.Size = new Size(244, 22);
            accessedColumnMenuItem.Text = StringTable.GetString2273();
            accessedColumnMenuItem.ToolTipText = StringTable.GetString2274();
            accessedColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // ageColumnMenuItem
            // 
            ageColumnMenuItem.Name = StringTable.GetString2275();
            ageColumnMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            ageColumnMenuItem.Size = new Size(244, 22);
            ageColumnMenuItem.Text = StringTable.GetString2168();
            ageColumnMenuItem.ToolTipText = StringTable.GetString2276();
            ageColumnMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // insertOperatorMenuItem
            // 
            insertOperatorMenuItem.DropDownItems.AddRange(new ToolStripItem[] { equalMenuItem, notEqualMenuItem, lessThanMenuItem, greaterThanMenuItem, containsMenuItem, startsWithMenuItem, endsWithMenuItem, matchesMenuItem });
            insertOperatorMenuItem.Name = StringTable.GetString2277();
            insertOperatorMenuItem.Size = new Size(152, 22);
            insertOperatorMenuItem.Text = StringTable.GetString2278();
            // 
            // equalMenuItem
            // 
            equalMenuItem.Name = StringTable.GetString2279();
            equalMenuItem.ShortcutKeyDisplayString = StringTable.GetString2280();
            equalMenuItem.Size = new Size(174, 22);
            equalMenuItem.Text = StringTable.GetString560();
            equalMenuItem.ToolTipText = StringTable.GetString2281();
            equalMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // notEqualMenuItem
            // 
            notEqualMenuItem.Name = StringTable.GetString2282();
            notEqualMenuItem.ShortcutKeyDisplayString = StringTable.GetString2280();
            notEqualMenuItem.Size = new Size(174, 22);
            notEqualMenuItem.Text = StringTable.GetString561();
            notEqualMenuItem.ToolTipText = StringTable.GetString2283();
            notEqualMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // lessThanMenuItem
            // 
            lessThanMenuItem.Name = StringTable.GetString2284();
            lessThanMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            lessThanMenuItem.Size = new Size(174, 22);
            lessThanMenuItem.Text = StringTable.GetString562();
            lessThanMenuItem.ToolTipText = StringTable.GetString2285();
            lessThanMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // greaterThanMenuItem
            // 
            greaterThanMenuItem.Name = StringTable.GetString2286();
            greaterThanMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            greaterThanMenuItem.Size = new Size(174, 22);
            greaterThanMenuItem.Text = StringTable.GetString142();
            greaterThanMenuItem.ToolTipText = StringTable.GetString2287();
            greaterThanMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // containsMenuItem
            // 
            containsMenuItem.Name = StringTable.GetString2288();
            containsMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            containsMenuItem.Size = new Size(174, 22);
            containsMenuItem.Text = StringTable.GetString1700();
            containsMenuItem.ToolTipText = StringTable.GetString2289();
            containsMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // startsWithMenuItem
            // 
            startsWithMenuItem.Name = StringTable.GetString2290();
            startsWithMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            startsWithMenuItem.Size = new Size(174, 22);
            startsWithMenuItem.Text = StringTable.GetString2291();
            startsWithMenuItem.ToolTipText = StringTable.GetString2292();
            startsWithMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // endsWithMenuItem
            // 
            endsWithMenuItem.Name = StringTable.GetString2293();
            endsWithMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            endsWithMenuItem.Size = new Size(174, 22);
            endsWithMenuItem.Text = StringTable.GetString2294();
            endsWithMenuItem.ToolTipText = StringTable.GetString2295();
            endsWithMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // matchesMenuItem
            // 
            matchesMenuItem.Name = StringTable.GetString2296();
            matchesMenuItem.ShortcutKeyDisplayString = StringTable.GetString2179();
            matchesMenuItem.Size = new Size(174, 22);
            matchesMenuItem.Text = StringTable.GetString2297();
            matchesMenuItem.ToolTipText = StringTable.GetString2298();
            matchesMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // insertKeywordMenuItem
            // 
            insertKeywordMenuItem.DropDownItems.AddRange(new ToolStripItem[] { logicalMenuItem, textFunctionsMenuItem, lengthMenuItem, dateFunctionsMenuItem, sizeUnitsMenuItem });
            insertKeywordMenuItem.Name = StringTable.GetString2299();
            insertKeywordMenuItem.Size = new Size(152, 22);
            insertKeywordMenuItem.Text = StringTable.GetString2300();
            // 
            // logicalMenuItem
            // 
            logicalMenuItem.Name = StringTable.GetString2301();
            logicalMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            logicalMenuItem.Size = new Size(206, 22);
            logicalMenuItem.Text = StringTable.GetString2302();
            logicalMenuItem.ToolTipText = StringTable.GetString2303();
            logicalMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // textFunctionsMenuItem
            // 
            textFunctionsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { lowerCaseMenuItem, upperCaseMenuItem });
            textFunctionsMenuItem.Name = StringTable.GetString2304();
            textFunctionsMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            textFunctionsMenuItem.Size = new Size(206, 22);
            textFunctionsMenuItem.Text = StringTable.GetString2305();
            // 
            // lowerCaseMenuItem
            // 
            lowerCaseMenuItem.Name = StringTable.GetString2306();
            lowerCaseMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            lowerCaseMenuItem.Size = new Size(254, 22);
            lowerCaseMenuItem.Text = StringTable.GetString2307();
            lowerCaseMenuItem.ToolTipText = StringTable.GetString2308();
            lowerCaseMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // upperCaseMenuItem
            // 
            upperCaseMenuItem.Name = StringTable.GetString2309();
            upperCaseMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            upperCaseMenuItem.Size = new Size(254, 22);
            upperCaseMenuItem.Text = StringTable.GetString2310();
            upperCaseMenuItem.ToolTipText = StringTable.GetString2311();
            upperCaseMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // lengthMenuItem
            // 
            lengthMenuItem.Name = StringTable.GetString2312();
            lengthMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            lengthMenuItem.Size = new Size(206, 22);
            lengthMenuItem.Text = StringTable.GetString2313();
            lengthMenuItem.ToolTipText = StringTable.GetString2314();
            lengthMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // dateFunctionsMenuItem
            // 
            dateFunctionsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { todayMenuItem, yesterdayMenuItem, weekMenuItem, monthMenuItem });
            dateFunctionsMenuItem.Name = StringTable.GetString2315();
            dateFunctionsMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            dateFunctionsMenuItem.Size = new Size(206, 22);
            dateFunctionsMenuItem.Text = StringTable.GetString2316();
            // 
            // todayMenuItem
            // 
            todayMenuItem.Name = StringTable.GetString2317();
            todayMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            todayMenuItem.Size = new Size(193, 22);
            todayMenuItem.Text = StringTable.GetString1758();
            todayMenuItem.ToolTipText = StringTable.GetString2318();
            todayMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // yesterdayMenuItem
            // 
            yesterdayMenuItem.Name = StringTable.GetString2319();
            yesterdayMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            yesterdayMenuItem.Size = new Size(193, 22);
            yesterdayMenuItem.Text = StringTable.GetString2320();
            yesterdayMenuItem.ToolTipText = StringTable.GetString2321();
            yesterdayMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // weekMenuItem
            // 
            weekMenuItem.Name = StringTable.GetString2322();
            weekMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            weekMenuItem.Size = new Size(193, 22);
            weekMenuItem.Text = StringTable.GetString2323();
            weekMenuItem.ToolTipText = StringTable.GetString2324();
            weekMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // monthMenuItem
            // 
            monthMenuItem.Name = StringTable.GetString2325();
            monthMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            monthMenuItem.Size = new Size(193, 22);
            monthMenuItem.Text = StringTable.GetString2326();
            monthMenuItem.ToolTipText = StringTable.GetString2327();
            monthMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // sizeUnitsMenuItem
            // 
            sizeUnitsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { kilobyteMenuItem, megabyteMenuItem, gigabyteMenuItem });
            sizeUnitsMenuItem.Name = StringTable.GetString2328();
            sizeUnitsMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            sizeUnitsMenuItem.Size = new Size(206, 22);
            sizeUnitsMenuItem.Text = StringTable.GetString2329();
            // 
            // kilobyteMenuItem
            // 
            kilobyteMenuItem.Name = StringTable.GetString2330();
            kilobyteMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            kilobyteMenuItem.Size = new Size(173, 22);
            kilobyteMenuItem.Text = StringTable.GetString2331();
            kilobyteMenuItem.ToolTipText = StringTable.GetString2332();
            kilobyteMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // megabyteMenuItem
            // 
            megabyteMenuItem.Name = StringTable.GetString2333();
            megabyteMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            megabyteMenuItem.Size = new Size(173, 22);
            megabyteMenuItem.Text = StringTable.GetString2334();
            megabyteMenuItem.ToolTipText = StringTable.GetString2335();
            megabyteMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // gigabyteMenuItem
            // 
            gigabyteMenuItem.Name = StringTable.GetString2336();
            gigabyteMenuItem.ShortcutKeyDisplayString = StringTable.GetString2267();
            gigabyteMenuItem.Size = new Size(173, 22);
            gigabyteMenuItem.Text = StringTable.GetString2337();
            gigabyteMenuItem.ToolTipText = StringTable.GetString2338();
            gigabyteMenuItem.Click += ContextMenuExpressionInsertText_Click;
            // 
            // testButton
            // 
            testButton.AutoSize = true;
            testButton.FlatStyle = FlatStyle.Flat;
            testButton.Location = new Point(11, 14);
            testButton.Name = StringTable.GetString2339();
            testButton.Size = new Size(119, 25);
            testButton.TabIndex = 0;
            testButton.Text = StringTable.GetString2340();
            expressionTipToolTip.SetToolTip(testButton, StringTable.GetString2341());
            testButton.UseVisualStyleBackColor = true;
            testButton.Click += TestButton_Click;
            // 
            // replaceFilterRadioButton
            // 
            replaceFilterRadioButton.AutoSize = true;
            replaceFilterRadioButton.Location = new Point(20, 19);
            replaceFilterRadioButton.Name = StringTable.GetString2342();
            replaceFilterRadioButton.Size = new Size(98, 17);
            replaceFilterRadioButton.TabIndex = 0;
            replaceFilterRadioButton.TabStop = true;
            replaceFilterRadioButton.Text = StringTable.GetString895();
            expressionTipToolTip.SetToolTip(replaceFilterRadioButton, StringTable.GetString2343());
            replaceFilterRadioButton.UseVisualStyleBackColor = true;
            replaceFilterRadioButton.CheckedChanged += FilterUsageRadioButton_CheckedChanged;
            // 
            // useFilterRadioButton
            // 
            useFilterRadioButton.AutoSize = true;
            useFilterRadioButton.Location = new Point(122, 19);
            useFilterRadioButton.Name = StringTable.GetString2344();
            useFilterRadioButton.Size = new Size(77, 17);
            useFilterRadioButton.TabIndex = 1;
            useFilterRadioButton.TabStop = true;
            useFilterRadioButton.Text = StringTable.GetString2345();
            expressionTipToolTip.SetToolTip(useFilterRadioButton, StringTable.GetString2346());
            useFilterRadioButton.UseVisualStyleBackColor = true;
            useFilterRadioButton.CheckedChanged += FilterUsageRadioButton_CheckedChanged;
            // 
            // andFilterRadioButton
            // 
            andFilterRadioButton.AutoSize = true;
            andFilterRadioButton.Location = new Point(203, 19);
            andFilterRadioButton.Name = StringTable.GetString2347();
            andFilterRadioButton.Size = new Size(103, 17);
            andFilterRadioButton.TabIndex = 2;
            andFilterRadioButton.TabStop = true;
            andFilterRadioButton.Text = StringTable.GetString896();
            expressionTipToolTip.SetToolTip(andFilterRadioButton, StringTable.GetString2348());
            andFilterRadioButton.UseVisualStyleBackColor = true;
            andFilterRadioButton.CheckedChanged += FilterUsageRadioButton_CheckedChanged;
            // 
            // orFilterRadioButton
            // 
            orFilterRadioButton.AutoSize = true;
            orFilterRadioButton.Location = new Point(310, 19);
            orFilterRadioButton.Name = StringTable.GetString2349();
            orFilterRadioButton.Size = new Size(96, 17);
            orFilterRadioButton.TabIndex = 3;
            orFilterRadioButton.TabStop = true;
            orFilterRadioButton.Text = StringTable.GetString897();
            expressionTipToolTip.SetToolTip(orFilterRadioButton, StringTable.GetString2350());
            orFilterRadioButton.UseVisualStyleBackColor = true;
            orFilterRadioButton.CheckedChanged += FilterUsageRadioButton_CheckedChanged;
            // 
            // parentFilterGroupBox
            // 
            parentFilterGroupBox.Controls.Add(replaceFilterRadioButton);
            parentFilterGroupBox.Controls.Add(useFilterRadioButton);
            parentFilterGroupBox.Controls.Add(andFilterRadioButton);
            parentFilterGroupBox.Controls.Add(orFilterRadioButton);
            parentFilterGroupBox.Location = new Point(16, 228);
            parentFilterGroupBox.Name = StringTable.GetString2351();
            parentFilterGroupBox.Size = new Size(437, 50);
            parentFilterGroupBox.TabIndex = 7;
            parentFilterGroupBox.TabStop = false;
            parentFilterGroupBox.Text = StringTable.GetString2352();
            // 
            // toDatePicker
            // 
            toDatePicker.Checked = false;
            toDatePicker.CustomFormat = StringTable.GetString1748();
            toDatePicker.Format = DateTimePickerFormat.Custom;
            toDatePicker.Location = new Point(133, 104);
            toDatePicker.Name = StringTable.GetString2353();
            toDatePicker.ShowCheckBox = true;
            toDatePicker.Size = new Size(160, 20);
            toDatePicker.TabIndex = 8;
            expressionTipToolTip.SetToolTip(toDatePicker, StringTable.GetString2354());
            toDatePicker.Value = new DateTime(2017, 8, 15, 6, 54, 58, 0);
            // 
            // fromDatePicker
            // 
            fromDatePicker.Checked = false;
            fromDatePicker.CustomFormat = StringTable.GetString1748();
            fromDatePicker.Format = DateTimePickerFormat.Custom;
            fromDatePicker.Location = new Point(133, 80);
            fromDatePicker.Name = StringTable.GetString2355();
            fromDatePicker.ShowCheckBox = true;
            fromDatePicker.Size = new Size(160, 20);
            fromDatePicker.TabIndex = 6;
            expressionTipToolTip.SetToolTip(fromDatePicker, StringTable.GetString2356());
            fromDatePicker.Value = new DateTime(2017, 8, 15, 6, 54, 26, 0);
            // 
            // minOffsetCheckBox
            // 
            minOffsetCheckBox.AutoSize = true;
            minOffsetCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            minOffsetCheckBox.Location = new Point(64, 132);
            minOffsetCheckBox.Name = StringTable.GetString2357();
            minOffsetCheckBox.Size = new Size(86, 17);
            minOffsetCheckBox.TabIndex = 9;
            minOffsetCheckBox.Text = StringTable.GetString2358();
            expressionTipToolTip.SetToolTip(minOffsetCheckBox, StringTable.GetString2359());
            minOffsetCheckBox.UseVisualStyleBackColor = true;
            minOffsetCheckBox.CheckedChanged += MinOffsetCheckBox_CheckedChanged;
            // 
            // maxOffsetCheckBox
            // 
            maxOffsetCheckBox.AutoSize = true;
            maxOffsetCheckBox.CheckAlign = ContentAlignment.MiddleRight;
            maxOffsetCheckBox.Location = new Point(215, 132);
            maxOffsetCheckBox.Name = StringTable.GetString2360();
            maxOffsetCheckBox.Size = new Size(35, 17);
            maxOffsetCheckBox.TabIndex = 11;
            maxOffsetCheckBox.Text = StringTable.GetString2361();
            expressionTipToolTip.SetToolTip(maxOffsetCheckBox, StringTable.GetString2362());
            maxOffsetCheckBox.UseVisualStyleBackColor = true;
            maxOffsetCheckBox.CheckedChanged += MaxOffsetCheckBox_CheckedChanged;
            // 
            // offsetUnitComboBox
            // 
            offsetUnitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            offsetUnitComboBox.FormattingEnabled = true;
            offsetUnitComboBox.Items.AddRange(new object[] { StringTable.GetString1420(), StringTable.GetString1777(), StringTable.GetString1778() });
            offsetUnitComboBox.Location = new Point(312, 130);
            offsetUnitComboBox.Name = StringTable.GetString2363();
            offsetUnitComboBox.Size = new Size(41, 21);
            offsetUnitComboBox.TabIndex = 13;
            expressionTipToolTip.SetToolTip(offsetUnitComboBox, StringTable.GetString2364());
            // 
            // matchAllWordsCheckBox
            // 
            matchAllWordsCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            matchAllWordsCheckBox.AutoSize = true;
            matchAllWordsCheckBox.Location = new Point(309, 27);
            matchAllWordsCheckBox.Name = StringTable.GetString2365();
            matchAllWordsCheckBox.Size = new Size(107, 17);
            matchAllWordsCheckBox.TabIndex = 1;
            matchAllWordsCheckBox.Text = StringTable.GetString2366();
            expressionTipToolTip.SetToolTip(matchAllWordsCheckBox, StringTable.GetString2367());
            matchAllWordsCheckBox.UseVisualStyleBackColor = true;
            // 
            // wordsTextBox
            // 
            wordsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            wordsTextBox.Font = new Font(StringTable.GetString407(), 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            wordsTextBox.Location = new Point(77, 51);
            wordsTextBox.Name = StringTable.GetString2368();
            wordsTextBox.Size = new Size(388, 22);
            wordsTextBox.TabIndex = 4;
            expressionTipToolTip.SetToolTip(wordsTextBox, StringTable.GetString2369());
            // 
            // buildExpressionButton
            // 
            buildExpressionButton.AutoSize = true;
            buildExpressionButton.FlatStyle = FlatStyle.Flat;
            buildExpressionButton.Location = new Point(21, 19);
            buildExpressionButton.Name = StringTable.GetString2370();
            buildExpressionButton.Size = new Size(129, 25);
            buildExpressionButton.TabIndex = 0;
            buildExpressionButton.Text = StringTable.GetString2371();
            expressionTipToolTip.SetToolTip(buildExpressionButton, StringTable.GetString2372());
            buildExpressionButton.UseVisualStyleBackColor = true;
            buildExpressionButton.Click += BuildExpressionButton_Click;
            // 
            // statusTextBox
            // 
            statusTextBox.Dock = DockStyle.Bottom;
            statusTextBox.Location = new Point(0, 504);
            statusTextBox.Multiline = true;
            statusTextBox.Name = StringTable.GetString436();
            statusTextBox.ReadOnly = true;
            statusTextBox.ScrollBars = ScrollBars.Vertical;
            statusTextBox.Size = new Size(500, 50);
            statusTextBox.TabIndex = 2;
            expressionTipToolTip.SetToolTip(statusTextBox, StringTable.GetString2373());
            // 
            // stopButton
            // 
            stopButton.FlatStyle = FlatStyle.Flat;
            stopButton.Location = new Point(138, 14);
            stopButton.Name = StringTable.GetString1207();
            stopButton.Size = new Size(42, 25);
            stopButton.TabIndex = 1;
            stopButton.Text = StringTable.GetString1208();
            expressionTipToolTip.SetToolTip(stopButton, StringTable.GetString1209());
            stopButton.UseVisualStyleBackColor = true;
            stopButton.Click += StopButton_Click;
            // 
            // showMatchesOnlyCheckBox
            // 
            showMatchesOnlyCheckBox.AutoSize = true;
            showMatchesOnlyCheckBox.Checked = true;
            showMatchesOnlyCheckBox.CheckState = CheckState.Checked;
            showMatchesOnlyCheckBox.Location = new Point(190, 18);
            showMatchesOnlyCheckBox.Name = StringTable.GetString2374();
            showMatchesOnlyCheckBox.Size = new Size(132, 17);
            showMatchesOnlyCheckBox.TabIndex = 2;
            showMatchesOnlyCheckBox.Text = StringTable.GetString2375();
            expressionTipToolTip.SetToolTip(showMatchesOnlyCheckBox, StringTable.GetString2376());
            showMatchesOnlyCheckBox.UseVisualStyleBackColor = true;
            // 
            // enabledCheckBox
            // 
            enabledCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            enabledCheckBox.AutoSize = true;
            enabledCheckBox.Location = new Point(408, 18);
            enabledCheckBox.Name = StringTable.GetString2072();
            enabledCheckBox.Size = new Size(65, 17);
            enabledCheckBox.TabIndex = 2;
            enabledCheckBox.Text = StringTable.GetString1553();
            expressionTipToolTip.SetToolTip(enabledCheckBox, StringTable.GetString2073());
            enabledCheckBox.UseVisualStyleBackColor = true;
            // 
            // resetBuilderButton
            // 
            resetBuilderButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            resetBuilderButton.Location = new Point(422, 23);
            resetBuilderButton.Name = StringTable.GetString2377();
            resetBuilderButton.Size = new Size(43, 23);
            resetBuilderButton.TabIndex = 2;
            resetBuilderButton.Text = StringTable.GetString2000();
            expressionTipToolTip.SetToolTip(resetBuilderButton, StringTable.GetString2378());
            resetBuilderButton.UseVisualStyleBackColor = true;
            resetBuilderButton.Click += ResetBuilderButton_Click;
            // 
            // expressionExtraColumnsButton
            // 
            expressionExtraColumnsButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            expressionExtraColumnsButton.AutoSize = true;
            expressionExtraColumnsButton.BackColor = Color.AntiqueWhite;
            expressionExtraColumnsButton.Location = new Point(371, 15);
            expressionExtraColumnsButton.Name = StringTable.GetString2379();
            expressionExtraColumnsButton.Size = new Size(88, 23);
            expressionExtraColumnsButton.TabIndex = 3;
            expressionExtraColumnsButton.Text = StringTable.GetString2380();
            expressionTipToolTip.SetToolTip(expressionExtraColumnsButton, StringTable.GetString2381());
            expressionExtraColumnsButton.UseVisualStyleBackColor = false;
            expressionExtraColumnsButton.Click += HandleExtraFilterColumnsClick;
            // 
            // minOffsetUpDown
            // 
            minOffsetUpDown.Location = new Point(156, 130);
            minOffsetUpDown.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            minOffsetUpDown.Name = StringTable.GetString2382();
            minOffsetUpDown.Size = new Size(52, 20);
            minOffsetUpDown.TabIndex = 10;
            minOffsetUpDown.TextAlign = HorizontalAlignment.Right;
            expressionTipToolTip.SetToolTip(minOffsetUpDown, StringTable.GetString2383());
            minOffsetUpDown.Value = new decimal(new int[] { 99999, 0, 0, 0 });
            // 
            // maxOffsetUpDown
            // 
            maxOffsetUpDown.Location = new Point(256, 130);
            maxOffsetUpDown.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            maxOffsetUpDown.Name = StringTable.GetString2384();
            maxOffsetUpDown.Size = new Size(52, 20);
            maxOffsetUpDown.TabIndex = 12;
            maxOffsetUpDown.TextAlign = HorizontalAlignment.Right;
            expressionTipToolTip.SetToolTip(maxOffsetUpDown, StringTable.GetString2385());
            maxOffsetUpDown.Value = new decimal(new int[] { 99999, 0, 0, 0 });
            // 
            // leftPanel
            // 
            leftPanel.Controls.Add(reminderWarningLabel);
            leftPanel.Controls.Add(targetFolderControl);
            leftPanel.Controls.Add(sourceFolderControl);
            leftPanel.Controls.Add(nameLabel);
            leftPanel.Controls.Add(enabledCheckBox);
            leftPanel.Controls.Add(okButton);
            leftPanel.Controls.Add(parentFilterGroupBox);
            leftPanel.Controls.Add(cancelButton);
            leftPanel.Controls.Add(filterGroupBox);
            leftPanel.Controls.Add(nameTextBox);
            leftPanel.Controls.Add(includeNoteLabel);
            leftPanel.Controls.Add(includeSubdirectoriesCheckBox);
            leftPanel.Dock = DockStyle.Left;
            leftPanel.Location = new Point(0, 0);
            leftPanel.MinimumSize = new Size(482, 0);
            leftPanel.Name = StringTable.GetString1080();
            leftPanel.Size = new Size(482, 554);
            leftPanel.TabIndex = 1;
            // 
            // reminderWarningLabel
            // 
            reminderWarningLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            reminderWarningLabel.BackColor = SystemColors.Info;
            reminderWarningLabel.BorderStyle = BorderStyle.FixedSingle;
            reminderWarningLabel.ForeColor = Color.FromArgb(162, 0, 0);
            reminderWarningLabel.Location = new Point(16, 515);
            reminderWarningLabel.Name = StringTable.GetString2084();
            reminderWarningLabel.Padding = new Padding(3, 0, 0, 0);
            reminderWarningLabel.Size = new Size(294, 33);
            reminderWarningLabel.TabIndex = 9;
            reminderWarningLabel.Text = StringTable.GetString2085();
            reminderWarningLabel.TextAlign = ContentAlignment.MiddleLeft;
            reminderWarningLabel.Visible = false;
            // 
            // targetFolderControl
            // 
            targetFolderControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            targetFolderControl.Location = new Point(16, 125);
            targetFolderControl.Name = StringTable.GetString900();
            targetFolderControl.Size = new Size(460, 67);
            targetFolderControl.TabIndex = 4;
            targetFolderControl.Usage = StringTable.GetString898();
            // 
            // sourceFolderControl
            // 
            sourceFolderControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            sourceFolderControl.Location = new Point(16, 48);
            sourceFolderControl.Name = StringTable.GetString899();
            sourceFolderControl.Size = new Size(460, 67);
            sourceFolderControl.TabIndex = 3;
            sourceFolderControl.Usage = StringTable.GetString497();
            // 
            // rightPanel
            // 
            rightPanel.Controls.Add(testPanel);
            rightPanel.Controls.Add(statusSplitter);
            rightPanel.Controls.Add(statusTextBox);
            rightPanel.Dock = DockStyle.Fill;
            rightPanel.Location = new Point(488, 0);
            rightPanel.MinimumSize = new Size(400, 2);
            rightPanel.Name = StringTable.GetString2386();
            rightPanel.Size = new Size(500, 554);
            rightPanel.TabIndex = 2;
            rightPanel.Visible = false;
            // 
            // testPanel
            // 
            testPanel.Controls.Add(maximizeButton);
            testPanel.Controls.Add(expressionExtraColumnsButton);
            testPanel.Controls.Add(expressionGridView);
            testPanel.Controls.Add(testButton);
            testPanel.Controls.Add(showMatchesOnlyCheckBox);
            testPanel.Controls.Add(builderGroupBox);
            testPanel.Controls.Add(stopButton);
            testPanel.Dock = DockStyle.Fill;
            testPanel.Location = new Point(0, 0);
            testPanel.MinimumSize = new Size(0, 300);
            testPanel.Name = StringTable.GetString2387();
            testPanel.Size = new Size(500, 498);
            testPanel.TabIndex = 0;
            // 
            // maximizeButton
            // 
            maximizeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            maximizeButton.Location = new Point(465, 15);
            maximizeButton.Name = StringTable.GetString2388();
            maximizeButton.Size = new Size(23, 23);
            maximizeButton.TabIndex = 4;
            maximizeButton.ButtonClick += HandleMaximizeChanged;
            // 
            // expressionGridView
            // 
            expressionGridView.AllowUserToAddRows = false;
            expressionGridView.AllowUserToDeleteRows = false;
            expressionGridView.AllowUserToResizeRows = false;
            expressionGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            expressionGridView.BackgroundColor = SystemColors.Control;
            expressionGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font(StringTable.GetString407(), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            expressionGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            expressionGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font(StringTable.GetString407(), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            expressionGridView.DefaultCellStyle = dataGridViewCellStyle2;
            expressionGridView.Location = new Point(11, 48);
            expressionGridView.MultiSelect = false;
            expressionGridView.Name = StringTable.GetString2389();
            expressionGridView.RowHeadersVisible = false;
            expressionGridView.RowTemplate.DefaultCellStyle.SelectionBackColor = Color.Empty;
            expressionGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            expressionGridView.Size = new Size(477, 280);
            expressionGridView.StandardTab = true;
            expressionGridView.TabIndex = 5;
            // 
            // builderGroupBox
            // 
            builderGroupBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            builderGroupBox.Controls.Add(resetBuilderButton);
            builderGroupBox.Controls.Add(buildExpressionButton);
            builderGroupBox.Controls.Add(wordsLabel);
            builderGroupBox.Controls.Add(dateSeparatorLabel);
            builderGroupBox.Controls.Add(wordsTextBox);
            builderGroupBox.Controls.Add(toDatePicker);
            builderGroupBox.Controls.Add(matchAllWordsCheckBox);
            builderGroupBox.Controls.Add(fromDatePicker);
            builderGroupBox.Controls.Add(minOffsetUpDown);
            builderGroupBox.Controls.Add(dateLabel);
            builderGroupBox.Controls.Add(maxOffsetUpDown);
            builderGroupBox.Controls.Add(minOffsetCheckBox);
            builderGroupBox.Controls.Add(offsetUnitComboBox);
            builderGroupBox.Controls.Add(maxOffsetCheckBox);
            builderGroupBox.Location = new Point(11, 334);
            builderGroupBox.Name = StringTable.GetString2390();
            builderGroupBox.Size = new Size(477, 159);
            builderGroupBox.TabIndex = 6;
            builderGroupBox.TabStop = false;
            builderGroupBox.Text = StringTable.GetString2391();
            // 
            // wordsLabel
            // 
            wordsLabel.AutoSize = true;
            wordsLabel.Location = new Point(19, 56);
            wordsLabel.Name = StringTable.GetString2392();
            wordsLabel.Size = new Size(52, 13);
            wordsLabel.TabIndex = 3;
            wordsLabel.Text = StringTable.GetString2393();
            // 
            // dateSeparatorLabel
            // 
            dateSeparatorLabel.AutoSize = true;
            dateSeparatorLabel.Location = new Point(114, 109);
            dateSeparatorLabel.Name = StringTable.GetString2394();
            dateSeparatorLabel.Size = new Size(16, 13);
            dateSeparatorLabel.TabIndex = 7;
            dateSeparatorLabel.Text = StringTable.GetString2361();
            // 
            // dateLabel
            // 
            dateLabel.AutoSize = true;
            dateLabel.Location = new Point(18, 84);
            dateLabel.Name = StringTable.GetString2395();
            dateLabel.Size = new Size(112, 13);
            dateLabel.TabIndex = 5;
            dateLabel.Text = StringTable.GetString2396();
            // 
            // statusSplitter
            // 
            statusSplitter.BorderStyle = BorderStyle.FixedSingle;
            statusSplitter.Dock = DockStyle.Bottom;
            statusSplitter.Location = new Point(0, 498);
            statusSplitter.MinExtra = 400;
            statusSplitter.Name = StringTable.GetString2397();
            statusSplitter.Size = new Size(500, 6);
            statusSplitter.TabIndex = 1;
            statusSplitter.TabStop = false;
            // 
            // leftRightSplitter
            // 
            leftRightSplitter.BorderStyle = BorderStyle.FixedSingle;
            leftRightSplitter.Location = new Point(482, 0);
            leftRightSplitter.MinExtra = 400;
            leftRightSplitter.MinSize = 482;
            leftRightSplitter.Name = StringTable.GetString1303();
            leftRightSplitter.Size = new Size(6, 554);
            leftRightSplitter.TabIndex = 2;
            leftRightSplitter.TabStop = false;
            leftRightSplitter.Visible = false;
            // 
            // statusTimer
            // 
            statusTimer.Interval = 5000;
            statusTimer.Tick += StatusTimer_Tick;
            // 
            // EditCopySetDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(988, 554);
            Controls.Add(rightPanel);
            Controls.Add(leftRightSplitter);
            Controls.Add(leftPanel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(490, 550);
            Name = StringTable.GetString2398();
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.GetString2399();
            Load += OnLoad;
            filterGroupBox.ResumeLayout(false);
            filterGroupBox.PerformLayout();
            insertContextMenuStrip.ResumeLayout(false);
            parentFilterGroupBox.ResumeLayout(false);
            parentFilterGroupBox.PerformLayout();
            ((ISupportInitialize)minOffsetUpDown).EndInit();
            ((ISupportInitialize)maxOffsetUpDown).EndInit();
            leftPanel.ResumeLayout(false);
            leftPanel.PerformLayout();
            rightPanel.ResumeLayout(false);
            rightPanel.PerformLayout();
            testPanel.ResumeLayout(false);
            testPanel.PerformLayout();
            ((ISupportInitialize)expressionGridView).EndInit();
            builderGroupBox.ResumeLayout(false);
            builderGroupBox.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// One cached named filter: Name keeps the original spelling shown in the list, and Text
        /// holds the saved expression that UpdateFilterState compares with the box.
        /// </summary>
        private class FilterEntry
        {
            internal string Name = string.Empty;
            internal string Text = string.Empty;

            internal FilterEntry(string name, string text)
            {
                Name = name;
                Text = text;
            }
        }
    }
}
