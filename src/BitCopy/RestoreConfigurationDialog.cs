/*
 * Loads a saved configuration file into a separate user-settings object and copy-set registry,
 * shows the loaded copy sets in a grid, and on OK installs them as the scheduler's live
 * configuration. The Restore button parses the file and sets _configRestorationSucceeded only when
 * parsing finishes, and that flag alone enables OK. Before installing, OK writes the current
 * status report to a timestamped file in the scratch folder. Two mutually exclusive checkboxes
 * choose where the file browser opens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Localization;
using Support;
using App.Binding;
using App.Tree;

namespace BitCopy
{
    public class RestoreConfigurationDialog: BaseForm
    {
        private const string _configFileFilter = "cfg";
        private const string _configDef_ext = ".cfg";
        private IContainer components;
        private Button btCancel;
        private ToolTip toolTip;
        private OpenFileDialog configFileBrowser;
        private Button btOK;
        private StableLabel lbConfigurationFile;
        private Button btRestore;
        private TextBox tbConfigPath;
        private Button btConfigPath;
        private Label lbMatchingWrappers;
        private Label lbInfo;
        private SimpleCopyWrappersGridView dgvWrappers;
        private TextBox tbResultConfig;
        private Button btBrowseResultConfig;
        private Label lbDestination;
        private CheckBox cbDefrest;
        private CheckBox cbCurr;
        private Label lbCfg;
        /// <summary>
        /// Parsed configuration kept apart from CopyScheduler's live objects until ConfirmSettings
        /// installs it; ClearConfiguration swaps in fresh empty instances.
        /// </summary>
        private CopySetRegistry _restoredRegistry = new CopySetRegistry();
        private UserSettings _restoredSettings = new UserSettings();
        /// <summary>
        /// Reset at the start of every restore attempt; gates OK both in UpdateAllControls and in
        /// OkButton_Click.
        /// </summary>
        private bool _configRestorationSucceeded;

        public RestoreConfigurationDialog()
        {
            InitializeComponent();

            // Clears the placeholder text that InitializeComponent puts into these three controls.
            tbResultConfig.Text = lbConfigurationFile.Text = tbConfigPath.Text = string.Empty;
        }

        private void Form_Load(object sender, EventArgs args)
        {
            Utilities.EnableDisableButton(btRestore, true, Color.Tan);

            // Prefilled with the source path that a successful OK stores.
            tbConfigPath.Text = CopyScheduler.Config.LastBackupRestorePath;
            dgvWrappers.LoadRows(false);
            ActiveControl = btCancel;
            ApplyToolTipSetting();
            // OK starts disabled here because no restore has succeeded yet.
            UpdateAllControls();
        }

        internal void ApplyToolTipSetting()
        {
            toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
            dgvWrappers.ApplyTooltipSettings();
        }

        private void UpdateAllControls()
        {
            // The result path is empty until a restore attempt reaches SuggestResultConfigName, so
            // the open-folder button stays disabled before then.
            btBrowseResultConfig.Enabled = !TextHelper.IsNullOrWhiteSpace(tbResultConfig.Text);
            Utilities.EnableDisableButton(btOK, _configRestorationSucceeded, UserSettings.SuccessColor);
        }

        private void btBrowseConfigPath_Click(object sender, EventArgs args)
        {
            configFileBrowser.Title = StringTable.SpecifyFileWithInitialCFG();

            string initDir;

            // The staging folder wins if its box is checked, then the scratch folder, and
            // otherwise the typed path, falling back to the user's Personal folder when it is
            // blank.
            if (cbDefrest.Checked)
            {
                initDir = CopyScheduler.StagingFolder;
            }
            else if (cbCurr.Checked)
            {
                initDir = CopyScheduler.ScratchFolder;
            }
            else
            {
                string filePath = tbConfigPath.Text.Trim();

                if (TextHelper.IsNullOrWhiteSpace(filePath))
                {
                    filePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                initDir = filePath;
            }

            configFileBrowser.InitialDirectory = initDir;
            configFileBrowser.RestoreDirectory = true;
            configFileBrowser.Filter = StringTable.GeneralConfigExtMask() + "|*";
            configFileBrowser.FileName = StringTable.GetString10();
            configFileBrowser.DefaultExt = StringTable.Extension();
            // Only an existing file can be returned, and the choice replaces the typed path.
            configFileBrowser.CheckFileExists = true;
            if (configFileBrowser.ShowDialog() == DialogResult.OK)
            {
                tbConfigPath.Text = configFileBrowser.FileName;
            }
        }

        /// <summary>
        /// Run before each restore and again on a parse error, so entries from an earlier or partly
        /// read file never stay in the grid.
        /// </summary>
        private void ClearConfiguration()
        {
            // Очистка.
            _restoredRegistry = new CopySetRegistry();
            _restoredSettings = new UserSettings();
            lbConfigurationFile.Text = String.Empty;
            dgvWrappers.LoadCopySets(_restoredRegistry);
        }

        private void ConfigPath_Leave(object sender, EventArgs args)
        {
            tbConfigPath.Text = tbConfigPath.Text.Trim();
        }

        /// <summary>
        /// Checking one box unchecks the other, but unchecking never checks anything, so both may
        /// be off.
        /// </summary>
        private void CheckCurr_CheckedChange(object sender, EventArgs args)
        {
            if (cbCurr.Checked)
            {
                cbDefrest.Checked = false;
            }
        }

        private void CbDefrest_CheckedChange(object sender, EventArgs args)
        {
            if (cbDefrest.Checked)
            {
                cbCurr.Checked = false;
            }
        }

        private void btRestore_Click(object sender, EventArgs args)
        {
            // Cleared first so an earlier success cannot keep OK enabled after a failed attempt.
            _configRestorationSucceeded = false;
            ClearConfiguration();

            string configPath = tbConfigPath.Text.Trim();

            if (string.IsNullOrEmpty(configPath))
            {
                ShowError(StringTable.SelectPathAddr(), tbConfigPath, MessageBoxIcon.Hand);
            }
            else if (Utilities.IsPathAvailable(configPath, -1))
            {
                string[] lines = ConfigFile.ReadConfigLines(configPath);
                // An empty file skips parsing and leaves the flag false, so only the not-restored
                // message below appears.
                if (0 < lines.Length)
                {
                    // The first line must parse to a header time later than DateTime.MinValue;
                    // otherwise the file is rejected, and the not-restored message below is shown
                    // as well.
                    if (ConfigFile.ParseHeaderTime(lines[0]) > DateTime.MinValue)
                    {
                        BusyScope busy = new BusyScope(this, false);
                        try
                        {
                            // Lines starting with either header marker are skipped. A line with
                            // the settings prefix rebuilds the settings from the rest of the line,
                            // so a later settings line replaces an earlier one. Every other line
                            // becomes a registry entry.
                            foreach (string entry in lines)
                            {
                                if (entry.StartsWith(StringTable.HeadExcl()) || entry.StartsWith(StringTable.HeadComm()))
                                    continue;
                                if (entry.StartsWith(StringTable.GetString672()))
                                {
                                    string line = ConfigSerializer.StripPrefix(entry, StringTable.GetString672());
                                    _restoredSettings = new UserSettings(line);
                                }
                                else
                                {
                                    _restoredRegistry.AddFromSpec(entry);
                                }
                            }

                            // Runs once after every line has been added; success is recorded only
                            // if it returns without throwing.
                            _restoredRegistry.ResolveReferences();
                            _configRestorationSucceeded = true;
                        }
                        catch (Exception ex)
                        {
                            // Any exception while parsing empties the restored data and shows the
                            // exception message; the flag stays false.
                            ClearConfiguration();
                            ShowError(StringTable.NotBitCopyFileStr() + configPath + StringTable.GetString158() + Environment.NewLine + StringTable.ProblemIsStr() + ex.Message,
                                      null, MessageBoxIcon.Hand);
                        }

                        // Reached after success and after failure alike, so the label shows the
                        // path and a result name is suggested even when the grid is empty.
                        dgvWrappers.LoadCopySets(_restoredRegistry);
                        lbConfigurationFile.Text = configPath;
                        SuggestResultConfigName();

                        busy.End();
                    }
                    else
                    {
                        ShowError(configPath + Environment.NewLine + StringTable.NotBitCopyR(), tbConfigPath, MessageBoxIcon.Hand);
                    }
                }

                if (!_configRestorationSucceeded)
                {
                    ShowError(configPath + Environment.NewLine + StringTable.FileNotRestoredR(),
                              tbConfigPath, MessageBoxIcon.Hand);
                }
            }
            else
            {
                ShowError(StringTable.FileNotFoundStr()
                          + configPath
                          + Environment.NewLine + StringTable.RestorationPathHelp(), tbConfigPath, MessageBoxIcon.Hand);
            }

            // On any failure the focus goes back to the path box for correction.
            if (!_configRestorationSucceeded)
            {
                ActiveControl = tbConfigPath;
            }

            UpdateAllControls();
        }

        /// <summary>
        /// Compose default name for the configuration file to restore to.
        /// </summary>
        private void SuggestResultConfigName()
        {
            // The timestamp format comes from the string table and uses the invariant culture, so
            // the name does not depend on the user's locale; the file is then named prefix +
            // timestamp + extension inside the scratch folder.
            string name = DateTime.Now.ToString(StringTable.GetString159(),
                CultureInfo.InvariantCulture);
            name = StringTable.CFGfilePrefix() + name + StringTable.Extension();
            tbResultConfig.Text = Path.Combine(CopyScheduler.ScratchFolder, name);
        }

        private void OkButton_Click(object sender, EventArgs args)
        {
            // btOK carries DialogResult.OK from the designer; resetting it here keeps the dialog
            // open unless the write below succeeds.
            DialogResult = System.Windows.Forms.DialogResult.None;

            if (!_configRestorationSucceeded)
            {
                ShowError(StringTable.NoRestoredConfiguration(), null, MessageBoxIcon.Hand);
                return;
            }

            if (DialogHelper.Confirm(this, StringTable.ConfirmRestoreConfig(), false))
            {
                BusyScope busy = new BusyScope(this, false);
                bool success = true;
                string destPath = tbResultConfig.Text;
                try
                {
                    // Serializes the configuration still live at this point, before
                    // ConfirmSettings replaces it. A write failure is only logged, and the dialog
                    // stays open.
                    File.WriteAllText(destPath, ConfigFile.SerializeToString(CopyScheduler.BuildStatusReport()));
                    CopyScheduler.WriteLog(StringTable.ConfigFileWritten() + destPath + StringTable.GetString158());
                }
                catch (Exception ex)
                {
                    success = false;
                    CopyScheduler.WriteLog(StringTable.UnableToWriteCfgFile() + destPath + StringTable.ErrToken() +
                                           ex.Message);
                }

                if (success)
                {
                    CopyScheduler.WriteLog(StringTable.CFGRestoredFrom() + destPath + StringTable.GetString158());

                    ConfirmSettings();
                    // Takes the path from the label set at restore time, not from the text box,
                    // which may have been edited since.
                    CopyScheduler.Config.LastBackupRestorePath = lbConfigurationFile.Text;
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }

                busy.End();
            }
        }

        /// <summary>
        /// Installs the restored settings and then the registry, and runs the remaining steps
        /// against the newly installed registry in this order.
        /// </summary>
        private void ConfirmSettings()
        {
            CopyScheduler.Config = _restoredSettings;
            CopyScheduler.CopyRegistry = _restoredRegistry;
            CopyScheduler.CopyRegistry.SortEverything();
            AbsoluteCopySet.ResetCopyArgs();
            CopySessions.MarkSources();
            CopyScheduler.DisconnectCredentials(true);
            CopyScheduler.CopyRegistry.DisableDirectoryEntries();
        }

        private void BrowseResultConfig_Click(object sender, EventArgs args)
        {
            // An empty result path is passed on as an empty string; a false return from
            // OpenPathInExplorer only causes a beep.
            string destDir = string.Empty;
            if (!TextHelper.IsNullOrWhiteSpace(tbResultConfig.Text))
            {
                destDir = Path.GetDirectoryName(tbResultConfig.Text);
            }

            if (!Utilities.OpenPathInExplorer(destDir))
            {
                CopyScheduler.BeepNotice(true);
            }
        }

        /// <summary>
        /// The components container owns the tooltip, so disposing the container also disposes the
        /// tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab order runs from the info label through the source path, Restore, result path and
        /// grid to the folder checkboxes, OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RestoreConfigurationDialog));
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            btCancel = new Button();
            toolTip = new ToolTip(components);
            btOK = new Button();
            lbConfigurationFile = new StableLabel();
            btRestore = new Button();
            tbConfigPath = new TextBox();
            btConfigPath = new Button();
            tbResultConfig = new TextBox();
            btBrowseResultConfig = new Button();
            cbDefrest = new CheckBox();
            cbCurr = new CheckBox();
            configFileBrowser = new OpenFileDialog();
            lbMatchingWrappers = new Label();
            lbInfo = new Label();
            dgvWrappers = new SimpleCopyWrappersGridView();
            lbDestination = new Label();
            lbCfg = new Label();
            ((ISupportInitialize)dgvWrappers).BeginInit();
            SuspendLayout();

            btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(436, 383);
            btCancel.Name = StringTable.CancelButtonName();
            btCancel.Size = new Size(73, 23);
            btCancel.TabIndex = 14;
            btCancel.Text = StringTable.CancelButtonText();
            btCancel.UseVisualStyleBackColor = true;

            toolTip.AutoPopDelay = 10000;
            toolTip.InitialDelay = 500;
            toolTip.ReshowDelay = 100;

            btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btOK.DialogResult = DialogResult.OK;
            btOK.FlatStyle = FlatStyle.Flat;
            btOK.Location = new Point(357, 383);
            btOK.Name = StringTable.RestoreOkButtonName();
            btOK.Size = new Size(73, 23);
            btOK.TabIndex = 13;
            btOK.Text = StringTable.OkButtonText();
            toolTip.SetToolTip(btOK, StringTable.RestoreOkButtonTip());
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += OkButton_Click;

            lbConfigurationFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbConfigurationFile.AutoEllipsis = true;
            lbConfigurationFile.ForeColor = SystemColors.HotTrack;
            lbConfigurationFile.Location = new Point(136, 139);
            lbConfigurationFile.Name = StringTable.ConfigurationFileLabelName();
            lbConfigurationFile.Size = new Size(312, 18);
            lbConfigurationFile.TabIndex = 4;
            lbConfigurationFile.Text = StringTable.PathPlaceholderText();
            lbConfigurationFile.TextAlign = ContentAlignment.MiddleLeft;
            toolTip.SetToolTip(lbConfigurationFile, StringTable.ConfigurationFileLabelTip());

            btRestore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btRestore.FlatStyle = FlatStyle.Flat;
            btRestore.Location = new Point(455, 137);
            btRestore.Name = StringTable.RestoreButtonName();
            btRestore.Size = new Size(54, 23);
            btRestore.TabIndex = 5;
            btRestore.Text = StringTable.RestoreButtonText();
            toolTip.SetToolTip(btRestore, StringTable.RestoreButtonTip());
            btRestore.UseVisualStyleBackColor = true;
            btRestore.Click += btRestore_Click;

            tbConfigPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbConfigPath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            tbConfigPath.AutoCompleteSource = AutoCompleteSource.FileSystem;
            tbConfigPath.Location = new Point(136, 114);
            tbConfigPath.Name = StringTable.ConfigPathBoxName();
            tbConfigPath.Size = new Size(313, 20);
            tbConfigPath.TabIndex = 2;
            tbConfigPath.Text = StringTable.PathPlaceholderText();
            toolTip.SetToolTip(tbConfigPath, StringTable.PathBoxTip());
            tbConfigPath.Leave += ConfigPath_Leave;

            btConfigPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btConfigPath.Location = new Point(455, 112);
            btConfigPath.Name = StringTable.BrowseConfigButtonName();
            btConfigPath.Size = new Size(54, 23);
            btConfigPath.TabIndex = 3;
            btConfigPath.Text = StringTable.BrowseButtonText();
            toolTip.SetToolTip(btConfigPath, StringTable.BrowseConfigButtonTip());
            btConfigPath.UseVisualStyleBackColor = true;
            btConfigPath.Click += btBrowseConfigPath_Click;

            tbResultConfig.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbResultConfig.Location = new Point(136, 165);
            tbResultConfig.Name = StringTable.ResultConfigBoxName();
            tbResultConfig.ReadOnly = true;
            tbResultConfig.Size = new Size(313, 20);
            tbResultConfig.TabIndex = 7;
            tbResultConfig.Text = StringTable.PathPlaceholderText();
            toolTip.SetToolTip(tbResultConfig, StringTable.PathBoxTip());

            btBrowseResultConfig.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btBrowseResultConfig.Location = new Point(455, 163);
            btBrowseResultConfig.Name = StringTable.BrowseResultButtonName();
            btBrowseResultConfig.Size = new Size(54, 23);
            btBrowseResultConfig.TabIndex = 8;
            btBrowseResultConfig.Text = StringTable.OpenFolderButtonText();
            toolTip.SetToolTip(btBrowseResultConfig, StringTable.BrowseResultButtonTip());
            btBrowseResultConfig.UseVisualStyleBackColor = true;
            btBrowseResultConfig.Click += BrowseResultConfig_Click;

            cbDefrest.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cbDefrest.AutoSize = true;
            cbDefrest.Location = new Point(81, 387);
            cbDefrest.Name = StringTable.DefaultFolderCheckName();
            cbDefrest.Size = new Size(117, 17);
            cbDefrest.TabIndex = 11;
            cbDefrest.Text = StringTable.DefaultFolderCheckText();
            toolTip.SetToolTip(cbDefrest, StringTable.DefaultFolderCheckTip());
            cbDefrest.UseVisualStyleBackColor = true;
            cbDefrest.CheckedChanged += CbDefrest_CheckedChange;

            cbCurr.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            cbCurr.AutoSize = true;
            cbCurr.Location = new Point(204, 387);
            cbCurr.Name = StringTable.CurrentFolderCheckName();
            cbCurr.Size = new Size(125, 17);
            cbCurr.TabIndex = 12;
            cbCurr.Text = StringTable.CurrentFolderCheckText();
            toolTip.SetToolTip(cbCurr, StringTable.CurrentFolderCheckTip());
            cbCurr.UseVisualStyleBackColor = true;
            cbCurr.CheckedChanged += CheckCurr_CheckedChange;

            lbMatchingWrappers.AutoSize = true;
            lbMatchingWrappers.Location = new Point(12, 117);
            lbMatchingWrappers.Name = StringTable.ConfigPathLabelName();
            lbMatchingWrappers.Size = new Size(118, 13);
            lbMatchingWrappers.TabIndex = 1;
            lbMatchingWrappers.Text = StringTable.ConfigPathLabelText();

            lbInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lbInfo.BackColor = SystemColors.Info;
            lbInfo.BorderStyle = BorderStyle.FixedSingle;
            lbInfo.Location = new Point(12, 9);
            lbInfo.Name = StringTable.InfoLabelName();
            lbInfo.Padding = new Padding(3, 0, 0, 0);
            lbInfo.Size = new Size(497, 95);
            lbInfo.TabIndex = 0;
            lbInfo.Text = resources.GetString(StringTable.InfoLabelTextKey());
            lbInfo.TextAlign = ContentAlignment.MiddleLeft;

            dgvWrappers.AllowUserToAddRows = false;
            dgvWrappers.AllowUserToDeleteRows = false;
            dgvWrappers.AllowUserToResizeRows = false;
            dgvWrappers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dgvWrappers.BackgroundColor = SystemColors.Control;
            dgvWrappers.CellBorderStyle = DataGridViewCellBorderStyle.None;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font(StringTable.GridFontName(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.False;
            dgvWrappers.ColumnHeadersDefaultCellStyle = headerStyle;
            dgvWrappers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Control;
            cellStyle.Font = new Font(StringTable.GridFontName(), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            dgvWrappers.DefaultCellStyle = cellStyle;
            dgvWrappers.Location = new Point(15, 191);
            dgvWrappers.MultiSelect = false;
            dgvWrappers.Name = StringTable.WrappersGridName();
            dgvWrappers.RowHeadersVisible = false;
            dgvWrappers.RowTemplate.Height = 20;
            dgvWrappers.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvWrappers.Size = new Size(494, 184);
            dgvWrappers.StandardTab = true;
            dgvWrappers.TabIndex = 9;

            lbDestination.AutoSize = true;
            lbDestination.Location = new Point(12, 168);
            lbDestination.Name = StringTable.DestinationLabelName();
            lbDestination.Size = new Size(117, 13);
            lbDestination.TabIndex = 6;
            lbDestination.Text = StringTable.DestinationLabelText();

            lbCfg.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbCfg.AutoSize = true;
            lbCfg.Location = new Point(12, 388);
            lbCfg.Name = StringTable.FolderChoiceLabelName();
            lbCfg.Size = new Size(63, 13);
            lbCfg.TabIndex = 10;
            lbCfg.Text = StringTable.FolderChoiceLabelText();

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(521, 414);
            Controls.Add(lbCfg);
            Controls.Add(cbCurr);
            Controls.Add(cbDefrest);
            Controls.Add(tbResultConfig);
            Controls.Add(btBrowseResultConfig);
            Controls.Add(lbDestination);
            Controls.Add(dgvWrappers);
            Controls.Add(lbConfigurationFile);
            Controls.Add(btRestore);
            Controls.Add(tbConfigPath);
            Controls.Add(btConfigPath);
            Controls.Add(lbMatchingWrappers);
            Controls.Add(lbInfo);
            Controls.Add(btOK);
            Controls.Add(btCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(537, 400);
            Name = StringTable.RestoreDialogName();
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.RestoreDialogTitle();
            Load += Form_Load;
            ((ISupportInitialize)dgvWrappers).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
