/*
 * Lets the user load a configuration archive, review the copy sets it holds in a grid, and apply
 * or revert an import of them. Loading reads the archive's single entry as UTF-8 text, one spec
 * per line, into mLoadedRegistry, which then fills the grid. Apply builds a registry from the grid
 * plus cloned entries and credentials and passes it to mImporter. The importer reports completion,
 * reversion, info, errors and conflicts through callbacks that are marshalled to the UI thread.
 * Load wires these callbacks and FormClosed unwires them and releases the importer.
 */
using Localization;
using Support;
using App.Binding;
using App.Tree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace BitCopy
{
    public partial class ImportConfigurationDialog : BaseForm
    {
        /// <summary>
        /// Set to true once the user confirms an Apply and never reset in this class; it is
        /// internal so the code that opens the dialog can read it afterwards.
        /// </summary>
        internal bool ImportStarted;

        /// <summary>
        /// Holds what was parsed from the last loaded file; it is replaced by a new empty registry
        /// rather than cleared whenever a load starts or fails.
        /// </summary>
        private CopySetRegistry mLoadedRegistry;
        /// <summary>
        /// One importer for the dialog's lifetime; its ImportIsSuccessfullyDone flag drives the
        /// Apply and Reset buttons and the confirmation asked on closing.
        /// </summary>
        private CopyImporter mImporter;

        private IContainer components;
        private Button mOKButton;
        private Button mResetButton;
        private Button mApplyButton;
        private BetterToolTip mToolTip;
        private Label mInfoLabel;
        private TextBox mSpecifyConfigTextBox;
        private Button mSelectButton;
        private Label mSpecifyConfigLabel;
        private AllItemsCheckBox mSCWAllItemsCheckBox;
        private OpenFileDialog mFileDialog;
        private Button mImportButton;
        private StableLabel mImportedPathLabel;
        private SimpleCopyWrappersGridView mSCWGridView;
        private StableLabel mIncomingLabel;
        private GroupBox mOptionsGroupBox;
        private CheckBox mIncludeUnusedEntriesCheckBox;
        private CheckBox mIncludeCredentialsCheckBox;
        private CheckBox mKeepFiltersCheckBox;

        public ImportConfigurationDialog()
        {
            this.mImporter = new CopyImporter();
            this.mLoadedRegistry = new CopySetRegistry();

            this.InitializeComponent();

            this.mIncomingLabel.Text = string.Empty;
            // Clears the designer placeholder texts; an empty imported-path label means no file is
            // loaded, which Apply checks before doing anything.
            this.mSpecifyConfigTextBox.Text = this.mImportedPathLabel.Text = string.Empty;
        }

        private void ImportConfigurationDialog_Load(object sender, EventArgs e)
        {
            Utilities.EnableDisableButton(this.mImportButton, true, Color.Tan);
            this.mSCWGridView.LoadRows(true);
            this.mSCWGridView.IncludedChanged += new EventHandler(this.mSCWGridView_IncludedChanged);
            this.mSCWGridView.DirectoryRequested += new EventHandler<DirectoryEventArgs>(this.mSCWGridView_DirectoryRequested);
            // Prefills the path with the last one stored in the config, which LoadImportFile
            // updates once an archive has been opened and listed with a single entry.
            this.mSpecifyConfigTextBox.Text = CopyScheduler.Config.LastImportExportPath;
            // Runs after the grid rows are loaded because the check box reads its counts from the
            // grid.
            this.SetupAllItemsCheckBox();
            this.mImporter.Completed += new EventHandler<EventArgs>(this.ImportConfig_CopySetsAdded);
            this.mImporter.ImportReverted += new EventHandler<EventArgs>(this.ImportConfig_CopySetsRemoved);
            this.mImporter.InfoMessage += new EventHandler<InfoEventArgs>(this.mImporter_InfoMessage);
            this.mImporter.ErrorMessage += new EventHandler<ErrorEventArgs>(this.mImporter_ErrorMessage);
            // A delegate rather than an event, because the importer needs an ImportConflictState
            // back for each conflict.
            this.mImporter.ConflictHandler = new CopyImporter.JobStateHandler(this.ImportConfigurationDialog_ImportConflictDetected);

            //Focus

            this.ActiveControl = this.mOKButton;

            this.UpdateToolTips();
            this.UpdateApplyResetButtons();
        }

        private void SetupAllItemsCheckBox()
        {
            AllItemsCheckBox checkBox = this.mSCWAllItemsCheckBox;
            // The check box stores no items of its own: it pulls counts through these delegates
            // and pushes a check-all or uncheck-all to the grid through SetAllIncluded.
            checkBox.GetItemCount = new AllItemsCheckBox.ItemCountProvider(this.GetTotalRowsCount);
            checkBox.GetCheckedCount = new AllItemsCheckBox.CheckedCountProvider(this.GetTotalItemsTicked);
            checkBox.SetAllChecked = new AllItemsCheckBox.RefreshHandler(this.mSCWGridView.SetAllIncluded);
            checkBox.Text = StringTable.AllItemsCaption();
            checkBox.RefreshState(false);
            // Keeps the summary label in step with the number of included rows.
            checkBox.CheckedCountChanged += new EventHandler<EventArgs>(this.mSCWAllItemsCheckBox_ItemsRefreshed);
        }

        void mSCWGridView_DirectoryRequested(object sender, DirectoryEventArgs e)
        {
            // Stays false when no node is given, so the beep also sounds in that case.
            bool Existing = false;

            if (e.Node() != null)
            {
                //Check the source or destination directory exists

                string Directory = String.Empty;

                if (e.DirectoryType() == CopySet.DirectoryType.Source)
                    Directory = e.Node().GetFullSourcePath();
                else if (e.DirectoryType() == CopySet.DirectoryType.Target)
                    Directory = e.Node().GetFullTargetPath();

                Existing = Utilities.DirectoryExists(Directory, -1);
            }

            // A beep is the only response here; when the directory is found nothing happens.
            if (!Existing)
                CopyScheduler.BeepNotice(true);
        }

        private ImportConflictState ImportConfigurationDialog_ImportConflictDetected(ReminderNode OriginalCopySet, ReminderNode NewCopySet)
        {
            // The importer may call this from another thread; Invoke re-enters the method on the
            // UI thread and blocks the caller until the user picks a resolution, and the boxed
            // result is cast back.
            if (this.InvokeRequired)
            {
                ConflictResolver d = new ConflictResolver(this.ImportConfigurationDialog_ImportConflictDetected);
                return (ImportConflictState)this.Invoke(d, new object[] { OriginalCopySet, NewCopySet });
            }
            else
            {
                ImportConflictDialog form = new ImportConflictDialog();
                form.Conflict = OriginalCopySet;
                form.SecondaryConflict = NewCopySet;
                form.ShowDialog(this);
                form.Dispose();
                return form.Result;
            }
        }

        internal void UpdateToolTips()
        {
            // Both the dialog tooltips and the grid cell tooltips follow the ShowTrayNotifications
            // setting.
            this.mToolTip.Active = this.mSCWGridView.ShowCellToolTips = CopyScheduler.Config.ShowTrayNotifications;
        }

        private void UpdateApplyResetButtons()
        {
            // Apply and Reset are always enabled opposite to each other: Apply while no successful
            // import is in effect, Reset while one is.
            bool importDone = this.mImporter.ImportIsSuccessfullyDone;

            Utilities.EnableDisableButton(this.mApplyButton, !importDone, UserSettings.SuccessColor);
            Utilities.EnableDisableButton(this.mResetButton, importDone, UserSettings.WarningColor);
        }

        private void mSCWGridView_IncludedChanged(object sender, EventArgs e)
        {
            this.mSCWAllItemsCheckBox.RefreshState(true);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Closing goes through FormClosing, which may cancel it.
            this.Close();
        }

        private void Dialog_Specify_Import_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks only while a successful import has not been reverted; answering no cancels the
            // close and keeps the dialog open.
            if (this.mImporter.ImportIsSuccessfullyDone)
            {
                if (!DialogHelper.Confirm(this, StringTable.ImportClosingQuestion(), false))
                    e.Cancel = true;
            }
        }

        private void DialogSpecifyImport_FormClosed(object sender, FormClosedEventArgs e)
        {
            // New delegate instances compare equal by target and method, so these removals detach
            // the handlers added in Load.
            this.mSCWGridView.IncludedChanged -= new EventHandler(this.mSCWGridView_IncludedChanged);
            this.mSCWGridView.DirectoryRequested -= new EventHandler<DirectoryEventArgs>(this.mSCWGridView_DirectoryRequested);
            this.mSCWGridView.UnwireMenuEvents();

            // The importer is released before its handlers are detached.
            this.mImporter.Release();
            this.mImporter.Completed -= new EventHandler<EventArgs>(this.ImportConfig_CopySetsAdded);
            this.mImporter.ImportReverted -= new EventHandler<EventArgs>(this.ImportConfig_CopySetsRemoved);
            this.mImporter.InfoMessage -= new EventHandler<InfoEventArgs>(this.mImporter_InfoMessage);
            this.mImporter.ErrorMessage -= new EventHandler<ErrorEventArgs>(this.mImporter_ErrorMessage);
        }

        private void ResetLoadedRegistry()
        {
            // Assigns a fresh instance rather than clearing the existing one.
            this.mLoadedRegistry = new CopySetRegistry();
        }

        private void PopulateGridFromFile(string strCopySetData)
        {
            this.ResetLoadedRegistry();

            // Splits only on Environment.NewLine and drops empty pieces, so blank lines are
            // skipped and each remaining line is added as one spec.
            foreach (string strFileLine in strCopySetData.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                this.mLoadedRegistry.AddFromSpec(strFileLine);

            // Runs once, after every line has been added.
            this.mLoadedRegistry.ResolveReferences();
        }

        private void LoadImportFile()
        {
            var strSpecifyConfigFile = this.mSpecifyConfigTextBox.Text.Trim();

            // An empty or whitespace path and a path that is not an existing file each produce
            // their own error message and leave the dialog unchanged.
            if (TextHelper.IsNullOrWhiteSpace(strSpecifyConfigFile))
            {
                this.ShowMessage(StringTable.ImportFileFieldText() + this.Separator + StringTable.InvalidFileText(), this.mSpecifyConfigTextBox, MessageBoxIcon.Error);
            }
            else if (!Utilities.FileExists(strSpecifyConfigFile, -1))
            {
                this.ShowMessage(this.Separator + StringTable.ImportMustBeFileText() + strSpecifyConfigFile + StringTable.FullStopText(), this.mSpecifyConfigTextBox, MessageBoxIcon.Error);
            }
            else
            {
                // The grid, summary and imported path are cleared before reading, so a failure
                // leaves the dialog with no file loaded and Apply refuses to run.
                this.ResetLoadedRegistry();
                this.mSCWGridView.LoadCopySets(this.mLoadedRegistry);
                this.mIncomingLabel.Text = this.mSCWGridView.BuildSelectionSummary();
                this.mImportedPathLabel.Text = string.Empty;

                // The busy scope is ended at the bottom of the method once the archive has been
                // closed.
                var busyScope = new BusyScope(this, false);
                ArchiveStore archive = null;

                try
                {
                    archive = new ArchiveStore(strSpecifyConfigFile, ArchiveStore.OpenMode.Read);

                    var FileList = archive.ListEntries();

                    // Only an archive with exactly one entry is accepted; an empty archive or one
                    // with several entries falls to the invalid-file message and the grid stays
                    // empty with no path recorded as imported.
                    if (FileList.Count == 1)
                    {
                        try
                        {
                            // A null buffer leaves the registry empty from the reset above.
                            archive.ReadBytes(FileList[0], StringTable.ImportConfigEntryName(), out Byte[] Buffer_Content);

                            if (Buffer_Content != null)
                            {
                                string strCopySetData = Encoding.UTF8.GetString(Buffer_Content);

                                PopulateGridFromFile(strCopySetData);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any partly parsed content is thrown away so the grid shows nothing
                            // instead of a partial list.
                            this.ResetLoadedRegistry();

                            this.ShowMessage(StringTable.ImportFileHeader() + this.Separator + StringTable.ImportNotValidText() + ex.Message, null, MessageBoxIcon.Error);
                        }

                        // Reached after either a successful parse or a caught parse error, so the
                        // path is recorded and saved as the last path in both cases, and the grid
                        // shows whatever the registry now holds.
                        this.mSCWGridView.LoadCopySets(this.mLoadedRegistry);
                        this.mIncomingLabel.Text = this.mSCWGridView.BuildSelectionSummary();
                        CopyScheduler.Config.LastImportExportPath = this.mImportedPathLabel.Text = strSpecifyConfigFile;
                    }
                    else
                    {
                        this.ShowMessage(StringTable.ImportFileHeader() + this.Separator + StringTable.InvalidFileText(), this.mSpecifyConfigTextBox, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    // Reached when the archive cannot be opened or listed.
                    this.ResetLoadedRegistry();

                    this.ShowMessage(StringTable.ZipFileHeader() + this.Separator + StringTable.ZipNotValidText() + ex.Message, null, MessageBoxIcon.Error);
                }

                //Close the processing form

                try
                {
                    // The archive is null when its constructor threw; errors on closing are
                    // swallowed so the busy scope is always ended.
                    archive?.Close();
                }
                catch
                {
                    //Ignore 
                }

                busyScope.End();
            }
        }

        private void mSelectButton_Click(object sender, EventArgs e)
        {
            this.mFileDialog.Title = StringTable.ImportFileDialogTitle() + this.Separator + StringTable.FileDialogTitle();

            var strText = this.mSpecifyConfigTextBox.Text.Trim();
            // Falls back to the user's Personal folder when the text box is empty or whitespace.
            this.mFileDialog.InitialDirectory = !TextHelper.IsNullOrWhiteSpace(strText) ? strText : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            this.mFileDialog.RestoreDirectory = true;
            this.mFileDialog.Filter = this.Separator + StringTable.ZipFileFilterName() + this.Separator + StringTable.ImportFileFilterPattern() + this.Separator + "|*";
            this.mFileDialog.FileName = StringTable.GetString10();
            this.mFileDialog.DefaultExt = this.ImportFileExtension;
            // The dialog itself refuses names of files that do not exist.
            this.mFileDialog.CheckFileExists = true;

            if (this.mFileDialog.ShowDialog() == DialogResult.OK)
                this.mSpecifyConfigTextBox.Text = this.mFileDialog.FileName;
        }

        private void mImportButton_Click(object sender, EventArgs e)
        {
            this.LoadImportFile();

            // Called directly with null arguments to refresh the all-items check box and, through
            // it, the summary for the newly loaded rows.
            this.mSCWGridView_IncludedChanged(this.mSCWGridView, null);
            this.UpdateApplyResetButtons();
        }

        private void mApplyButton_Click(object sender, EventArgs e)
        {
            // The label is set only by LoadImportFile after an archive with a single entry was
            // read, so an empty label means nothing usable is loaded.
            if (TextHelper.IsNullOrEmpty(this.mImportedPathLabel.Text))
            {
                this.ShowMessage(StringTable.NoImportLoadedText(), null, MessageBoxIcon.Error);
                return;
            }

            CopySetRegistry copySets = this.mSCWGridView.BuildCopySetCollection();
            // The entries are cloned so that removing unused ones below leaves mLoadedRegistry
            // untouched; ResolveReferences then links the copy sets to these clones.
            copySets.Entries = ListCloner<CopyItem>.Clone(this.mLoadedRegistry.Entries);
            copySets.ResolveReferences();

            if (!this.mIncludeUnusedEntriesCheckBox.Checked)
            {
                // Iterates over a clone because removing from the list being enumerated would
                // throw.
                foreach (CopyItem entry in ListCloner<CopyItem>.Clone(copySets.Entries))
                {
                    if (!copySets.IsReferencedByAnyEntry(entry))
                        copySets.Entries.Remove(entry);
                }
            }

            // When unchecked, the credentials are left as BuildCopySetCollection produced them.
            if (this.mIncludeCredentialsCheckBox.Checked)
                copySets.Credentials = ListCloner<CopyGroup2>.Clone(this.mLoadedRegistry.Credentials);

            string newLine = Environment.NewLine;
            // Falls back to another StringTable string when FormatCount returns null.
            string message = TextHelper.FormatCount(StringTable.AbsoluteCopySetsCountFormat(), copySets.AbsoluteCopySets.Count) ?? StringTable.GetString10();

            // Only non-zero counts are appended; for example 3 copy sets, 0 groups, 2 credentials
            // and 0 entries give the copy-set count followed by the credential count.
            if (copySets.CopyGroups.Count > 0)
                message = message + StringTable.GetString33() + TextHelper.FormatCount(StringTable.CopyGroupsCountFormat(), copySets.CopyGroups.Count);

            if (copySets.Credentials.Count > 0)
                message = message + StringTable.GetString33() + TextHelper.FormatCount(StringTable.CredentialsCountFormat(), copySets.Credentials.Count);

            if (copySets.Entries.Count > 0)
                message = message + StringTable.GetString33() + TextHelper.FormatCount(StringTable.EntriesCountFormat(), copySets.Entries.Count);

            message = message + newLine + StringTable.ImportConfirmText() + newLine + StringTable.ImportConfirmQuestion();

            if (DialogHelper.Confirm(this, message, false))
            {
                // Set before the import begins, so it is already true if the import later fails.
                this.ImportStarted = true;
                this.mImporter.BeginImport(copySets, this.mKeepFiltersCheckBox.Checked, this.mImportedPathLabel.Text);

                // Buttons refresh now and again when the importer raises Completed.
                this.UpdateApplyResetButtons();
            }
        }

        private void mResetButton_Click(object sender, EventArgs e)
        {
            // Buttons refresh now and again when the importer raises ImportReverted.
            this.mImporter.RevertImport();

            this.UpdateApplyResetButtons();
        }

        private void ImportConfig_CopySetsAdded(object sender, EventArgs e)
        {
            // The event handler forwards to the parameterless overload on the UI thread, since the
            // importer may raise the event from elsewhere.
            UiDispatcher.RunOnUiThread(this, new Action(this.ImportConfig_CopySetsAdded));
        }

        private void ImportConfig_CopySetsAdded()
        {
            this.UpdateApplyResetButtons();
        }

        private void ImportConfig_CopySetsRemoved(object sender, EventArgs e)
        {
            UiDispatcher.RunOnUiThread(this, new Action(this.ImportConfig_CopySetsRemoved));
        }

        private void ImportConfig_CopySetsRemoved()
        {
            this.UpdateApplyResetButtons();
        }

        private void mImporter_InfoMessage(object sender, InfoEventArgs e)
        {
            // The lambda captures the event arguments so the message can be shown later on the UI
            // thread.
            UiDispatcher.RunOnUiThread(this, new Action(() => this.ShowInformation(e.Message)));
        }

        private void ShowInformation(string Message)
        {
            // Buttons are refreshed before the modal message box so they are already correct while
            // it is shown.
            this.UpdateApplyResetButtons();

            this.ShowMessage(Message, null, MessageBoxIcon.Information);
        }

        private void mImporter_ErrorMessage(object sender, ErrorEventArgs e)
        {
            UiDispatcher.RunOnUiThread(this, new Action(() => this.ShowError(e.Message)));
        }

        private void ShowError(string Message)
        {
            this.UpdateApplyResetButtons();

            this.ShowMessage(Message, null, MessageBoxIcon.Error);
        }

        private int GetTotalRowsCount()
        {
            // AllowUserToAddRows is false, so this count includes no blank new-row placeholder.
            return this.mSCWGridView.Rows.Count;
        }

        private int GetTotalItemsTicked()
        {
            return this.mSCWGridView.CountIncluded();
        }

        private void mSCWAllItemsCheckBox_ItemsRefreshed(object sender, EventArgs e)
        {
            this.mIncomingLabel.Text = this.mSCWGridView.BuildSelectionSummary();
        }

        /// <summary>
        /// Used in messages, the file dialog title and the file filter.
        /// </summary>
        private string Separator
        {
            get
            {
                return StringTable.SeparatorText();
            }
        }

        private string ImportFileExtension
        {
            get
            {
                return StringTable.ImportFileExtension();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The component container owns the tooltip.
            if (disposing && this.components != null)
                this.components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and layout, taking control names and texts from StringTable; the OK
        /// button is also the CancelButton, so Escape closes the dialog through the same
        /// FormClosing confirmation, and all three option boxes start checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportConfigurationDialog));
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            this.mOKButton = new Button();
            this.mResetButton = new Button();
            this.mApplyButton = new Button();
            this.mToolTip = new BetterToolTip(this.components);
            this.mSpecifyConfigTextBox = new TextBox();
            this.mSelectButton = new Button();
            this.mSCWAllItemsCheckBox = new AllItemsCheckBox();
            this.mImportButton = new Button();
            this.mIncludeUnusedEntriesCheckBox = new CheckBox();
            this.mIncludeCredentialsCheckBox = new CheckBox();
            this.mKeepFiltersCheckBox = new CheckBox();
            this.mImportedPathLabel = new StableLabel();
            this.mInfoLabel = new Label();
            this.mSpecifyConfigLabel = new Label();
            this.mFileDialog = new OpenFileDialog();
            this.mOptionsGroupBox = new GroupBox();
            this.mIncomingLabel = new StableLabel();
            this.mSCWGridView = new SimpleCopyWrappersGridView();
            this.mOptionsGroupBox.SuspendLayout();
            ((ISupportInitialize)(this.mSCWGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mOKButton.DialogResult = DialogResult.OK;
            this.mOKButton.Location = new Point(539, 422);
            this.mOKButton.Name = StringTable.OkButtonName();
            this.mOKButton.Size = new Size(73, 23);
            this.mOKButton.TabIndex = 12;
            this.mOKButton.Text = StringTable.OkButtonText();
            this.mToolTip.SetToolTip(this.mOKButton, StringTable.OkButtonToolTip());
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new EventHandler(this.OK_Click);
            // 
            // mResetButton
            // 
            this.mResetButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.mResetButton.FlatStyle = FlatStyle.Flat;
            this.mResetButton.Location = new Point(91, 422);
            this.mResetButton.Name = StringTable.ResetButtonName();
            this.mResetButton.Size = new Size(73, 23);
            this.mResetButton.TabIndex = 11;
            this.mResetButton.Text = StringTable.ResetButtonText();
            this.mToolTip.SetToolTip(this.mResetButton, StringTable.ResetButtonToolTip());
            this.mResetButton.UseVisualStyleBackColor = true;
            this.mResetButton.Click += new EventHandler(this.mResetButton_Click);
            // 
            // mApplyButton
            // 
            this.mApplyButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.mApplyButton.FlatStyle = FlatStyle.Flat;
            this.mApplyButton.Location = new Point(12, 422);
            this.mApplyButton.Name = StringTable.ApplyButtonName();
            this.mApplyButton.Size = new Size(73, 23);
            this.mApplyButton.TabIndex = 10;
            this.mApplyButton.Text = StringTable.ApplyButtonText();
            this.mToolTip.SetToolTip(this.mApplyButton, StringTable.ApplyButtonToolTip());
            this.mApplyButton.UseVisualStyleBackColor = true;
            this.mApplyButton.Click += new EventHandler(this.mApplyButton_Click);
            // 
            // mSpecifyConfigTextBox
            // 
            this.mSpecifyConfigTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mSpecifyConfigTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.mSpecifyConfigTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
            this.mSpecifyConfigTextBox.Location = new Point(144, 83);
            this.mSpecifyConfigTextBox.Name = StringTable.ConfigPathTextBoxName();
            this.mSpecifyConfigTextBox.Size = new Size(416, 20);
            this.mSpecifyConfigTextBox.TabIndex = 2;
            this.mSpecifyConfigTextBox.Text = StringTable.PlaceholderText();
            this.mToolTip.SetToolTip(this.mSpecifyConfigTextBox, StringTable.ConfigPathTextBoxToolTip());
            // 
            // mSelectButton
            // 
            this.mSelectButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mSelectButton.Location = new Point(566, 81);
            this.mSelectButton.Name = StringTable.SelectButtonName();
            this.mSelectButton.Size = new Size(46, 23);
            this.mSelectButton.TabIndex = 3;
            this.mSelectButton.Text = StringTable.BrowseButtonText();
            this.mToolTip.SetToolTip(this.mSelectButton, StringTable.SelectButtonToolTip());
            this.mSelectButton.UseVisualStyleBackColor = true;
            this.mSelectButton.Click += new EventHandler(this.mSelectButton_Click);
            // 
            // mSCWAllItemsCheckBox
            // 
            this.mSCWAllItemsCheckBox.AutoSize = true;
            this.mSCWAllItemsCheckBox.Location = new Point(15, 134);
            this.mSCWAllItemsCheckBox.Name = StringTable.AllItemsCheckBoxName();
            this.mSCWAllItemsCheckBox.Size = new Size(74, 17);
            this.mSCWAllItemsCheckBox.TabIndex = 6;
            this.mSCWAllItemsCheckBox.Text = StringTable.AllItemsCheckBoxText();
            this.mSCWAllItemsCheckBox.ThreeState = true;
            this.mToolTip.SetToolTip(this.mSCWAllItemsCheckBox, StringTable.AllItemsCheckBoxToolTip());
            this.mSCWAllItemsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mImportButton
            // 
            this.mImportButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mImportButton.FlatStyle = FlatStyle.Flat;
            this.mImportButton.Location = new Point(566, 106);
            this.mImportButton.Name = StringTable.ImportButtonName();
            this.mImportButton.Size = new Size(46, 23);
            this.mImportButton.TabIndex = 5;
            this.mImportButton.Text = StringTable.ImportButtonText();
            this.mToolTip.SetToolTip(this.mImportButton, StringTable.ImportButtonToolTip());
            this.mImportButton.UseVisualStyleBackColor = true;
            this.mImportButton.Click += new EventHandler(this.mImportButton_Click);
            // 
            // mIncludeUnusedEntriesCheckBox
            // 
            this.mIncludeUnusedEntriesCheckBox.AutoSize = true;
            this.mIncludeUnusedEntriesCheckBox.Checked = true;
            this.mIncludeUnusedEntriesCheckBox.CheckState = CheckState.Checked;
            this.mIncludeUnusedEntriesCheckBox.Location = new Point(324, 20);
            this.mIncludeUnusedEntriesCheckBox.Name = StringTable.IncludeUnusedCheckBoxName();
            this.mIncludeUnusedEntriesCheckBox.Size = new Size(105, 17);
            this.mIncludeUnusedEntriesCheckBox.TabIndex = 2;
            this.mIncludeUnusedEntriesCheckBox.Text = StringTable.IncludeUnusedCheckBoxText();
            this.mToolTip.SetToolTip(this.mIncludeUnusedEntriesCheckBox, StringTable.IncludeUnusedCheckBoxToolTip());
            this.mIncludeUnusedEntriesCheckBox.UseVisualStyleBackColor = true;
            // 
            // mIncludeCredentialsCheckBox
            // 
            this.mIncludeCredentialsCheckBox.AutoSize = true;
            this.mIncludeCredentialsCheckBox.Checked = true;
            this.mIncludeCredentialsCheckBox.CheckState = CheckState.Checked;
            this.mIncludeCredentialsCheckBox.Location = new Point(149, 20);
            this.mIncludeCredentialsCheckBox.Name = StringTable.IncludeCredentialsCheckBoxName();
            this.mIncludeCredentialsCheckBox.Size = new Size(169, 17);
            this.mIncludeCredentialsCheckBox.TabIndex = 1;
            this.mIncludeCredentialsCheckBox.Text = StringTable.IncludeCredentialsCheckBoxText();
            this.mToolTip.SetToolTip(this.mIncludeCredentialsCheckBox, StringTable.IncludeCredentialsCheckBoxToolTip());
            this.mIncludeCredentialsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mKeepFiltersCheckBox
            // 
            this.mKeepFiltersCheckBox.AutoSize = true;
            this.mKeepFiltersCheckBox.Checked = true;
            this.mKeepFiltersCheckBox.CheckState = CheckState.Checked;
            this.mKeepFiltersCheckBox.Location = new Point(26, 20);
            this.mKeepFiltersCheckBox.Name = StringTable.KeepFiltersCheckBoxName();
            this.mKeepFiltersCheckBox.Size = new Size(117, 17);
            this.mKeepFiltersCheckBox.TabIndex = 0;
            this.mKeepFiltersCheckBox.Text = StringTable.KeepFiltersCheckBoxText();
            this.mToolTip.SetToolTip(this.mKeepFiltersCheckBox, StringTable.KeepFiltersCheckBoxToolTip());
            this.mKeepFiltersCheckBox.UseVisualStyleBackColor = true;
            // 
            // mImportedPathLabel
            // 
            this.mImportedPathLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mImportedPathLabel.AutoEllipsis = true;
            this.mImportedPathLabel.ForeColor = SystemColors.HotTrack;
            this.mImportedPathLabel.Location = new Point(144, 108);
            this.mImportedPathLabel.Name = StringTable.ImportedPathLabelName();
            this.mImportedPathLabel.Size = new Size(415, 18);
            this.mImportedPathLabel.TabIndex = 4;
            this.mImportedPathLabel.Text = StringTable.PlaceholderText();
            this.mImportedPathLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.mToolTip.SetToolTip(this.mImportedPathLabel, StringTable.ImportedPathLabelToolTip());
            // 
            // mInfoLabel
            // 
            this.mInfoLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mInfoLabel.BackColor = SystemColors.Info;
            this.mInfoLabel.BorderStyle = BorderStyle.FixedSingle;
            this.mInfoLabel.Location = new Point(12, 10);
            this.mInfoLabel.Name = StringTable.InfoLabelName();
            this.mInfoLabel.Padding = new Padding(3, 0, 0, 0);
            this.mInfoLabel.Size = new Size(600, 65);
            this.mInfoLabel.TabIndex = 0;
            this.mInfoLabel.Text = resources.GetString(StringTable.InfoLabelResourceKey());
            this.mInfoLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // mSpecifyConfigLabel
            // 
            this.mSpecifyConfigLabel.AutoSize = true;
            this.mSpecifyConfigLabel.Location = new Point(12, 86);
            this.mSpecifyConfigLabel.Name = StringTable.ConfigPathLabelName();
            this.mSpecifyConfigLabel.Size = new Size(122, 13);
            this.mSpecifyConfigLabel.TabIndex = 1;
            this.mSpecifyConfigLabel.Text = StringTable.ConfigPathLabelText();
            // 
            // mOptionsGroupBox
            // 
            this.mOptionsGroupBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mOptionsGroupBox.Controls.Add(this.mIncludeUnusedEntriesCheckBox);
            this.mOptionsGroupBox.Controls.Add(this.mIncludeCredentialsCheckBox);
            this.mOptionsGroupBox.Controls.Add(this.mKeepFiltersCheckBox);
            this.mOptionsGroupBox.Location = new Point(12, 364);
            this.mOptionsGroupBox.Name = StringTable.OptionsGroupBoxName();
            this.mOptionsGroupBox.Size = new Size(600, 52);
            this.mOptionsGroupBox.TabIndex = 9;
            this.mOptionsGroupBox.TabStop = false;
            this.mOptionsGroupBox.Text = StringTable.OptionsGroupBoxText();
            // 
            // mIncomingLabel
            // 
            this.mIncomingLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.mIncomingLabel.Location = new Point(91, 132);
            this.mIncomingLabel.Name = StringTable.SummaryLabelName();
            this.mIncomingLabel.Size = new Size(521, 18);
            this.mIncomingLabel.TabIndex = 7;
            this.mIncomingLabel.Text = StringTable.SummaryLabelText();
            this.mIncomingLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // mSCWGridView
            // 
            this.mSCWGridView.AllowUserToAddRows = false;
            this.mSCWGridView.AllowUserToDeleteRows = false;
            this.mSCWGridView.AllowUserToResizeRows = false;
            this.mSCWGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mSCWGridView.BackgroundColor = SystemColors.Control;
            this.mSCWGridView.CellBorderStyle = DataGridViewCellBorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font(StringTable.GridFontName(), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.False;
            this.mSCWGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.mSCWGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Control;
            defaultCellStyle.Font = new Font(StringTable.GridFontName(), 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.mSCWGridView.DefaultCellStyle = defaultCellStyle;
            this.mSCWGridView.Location = new Point(12, 156);
            this.mSCWGridView.MultiSelect = false;
            this.mSCWGridView.Name = StringTable.GridViewName();
            this.mSCWGridView.RowHeadersVisible = false;
            this.mSCWGridView.RowTemplate.Height = 20;
            this.mSCWGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.mSCWGridView.Size = new Size(600, 202);
            this.mSCWGridView.StandardTab = true;
            this.mSCWGridView.TabIndex = 8;
            // 
            // ImportConfigurationDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.mOKButton;
            this.ClientSize = new Size(624, 453);
            this.Controls.Add(this.mOptionsGroupBox);
            this.Controls.Add(this.mIncomingLabel);
            this.Controls.Add(this.mSCWGridView);
            this.Controls.Add(this.mImportedPathLabel);
            this.Controls.Add(this.mImportButton);
            this.Controls.Add(this.mSCWAllItemsCheckBox);
            this.Controls.Add(this.mSpecifyConfigTextBox);
            this.Controls.Add(this.mSelectButton);
            this.Controls.Add(this.mSpecifyConfigLabel);
            this.Controls.Add(this.mInfoLabel);
            this.Controls.Add(this.mResetButton);
            this.Controls.Add(this.mApplyButton);
            this.Controls.Add(this.mOKButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(546, 425);
            this.Name = StringTable.ImportDialogName();
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringTable.ImportDialogTitle();
            this.FormClosing += new FormClosingEventHandler(this.Dialog_Specify_Import_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.DialogSpecifyImport_FormClosed);
            this.Load += new EventHandler(this.ImportConfigurationDialog_Load);
            this.mOptionsGroupBox.ResumeLayout(false);
            this.mOptionsGroupBox.PerformLayout();
            ((ISupportInitialize)(this.mSCWGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Matches the conflict handler's signature so Invoke can call it on the UI thread.
        /// </summary>
        private delegate ImportConflictState ConflictResolver(ReminderNode first, ReminderNode second);
    }
}
